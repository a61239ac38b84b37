/*
 * Keeps one in-memory counter per reported deed for as long as the single instance lives, and each
 * call raises its counter by exactly one. Each call then passes the new count to LogCount, which
 * writes it to the Unity log only in debug builds, so release builds keep the counts without any
 * output.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Counts the deeds the game reports for achievements. There is no achievement service on
    /// this platform, so the counts stay here for the session.
    /// </summary>
    public class AchievementManager : Singleton<AchievementManager>
    {
        #region Variables

        /// <summary>
        /// Counters start at zero, and nothing in this class ever resets them. Because they are
        /// private, no other code can read them; each one changes only through its own Call method.
        /// </summary>
        private int m_chestsCollected = 0;
        private int m_waterRespawns = 0;
        private int m_itemsBought = 0;
        private int m_seaLootCollected = 0;
        private int m_lookoutsCollected = 0;

        #endregion

        #region Public Methods

        public void CallChestCollected()
        {
            m_chestsCollected++;
            LogCount("Chests collected", m_chestsCollected);
        }

        public void CallWaterRespawn()
        {
            m_waterRespawns++;
            LogCount("Water respawns", m_waterRespawns);
        }

        public void CallItemBought()
        {
            m_itemsBought++;
            LogCount("Items bought", m_itemsBought);
        }

        public void CallSeaLootCollected()
        {
            m_seaLootCollected++;
            LogCount("Sea loot collected", m_seaLootCollected);
        }

        public void CallLookoutCollected()
        {
            m_lookoutsCollected++;
            LogCount("Lookouts collected", m_lookoutsCollected);
        }

        #endregion

        #region Private Methods

        private void LogCount(string deed, int count)
        {
            // The check wraps the string concatenation as well as the log call, so release builds
            // skip building the message entirely.
            if (Debug.isDebugBuild)
            {
                Debug.Log("AchievementManager: " + deed + ": " + count);
            }
        }

        #endregion
    }
}
