using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// An achievement reached by progress that triggers add up, e.g. one per trigger until the
    /// goal is met. Progress lasts for the session.
    /// </summary>
    public class AchievementTriggered : ScriptableObject
    {
        #region Variables

        [SerializeField]
        private float m_goal = 1f;

        [NonSerialized]
        private float m_progress = 0f;

        [NonSerialized]
        private bool m_achieved = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Progress past the goal still counts, but the achievement is reached only once.
        /// </summary>
        public void AddProgress(float amount)
        {
            m_progress += amount;

            if (!m_achieved && m_progress >= m_goal)
            {
                m_achieved = true;
                Debug.Log("Achievement reached: " + name);
            }
        }

        #endregion
    }
}
