/*
 * Starts a battle on trigger, either through a squad placed in the world or through the game's
 * StartBattle with serialized battle info. For the battle-info path, Awake resolves the music
 * event name to an ID.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartBattleEvent : TriggerEvent
    {
        [Tooltip("Set this if you want to start combat using a squad placed in the world")]
        [SerializeField]
        private bool m_useSquad = false;
        [SerializeField]
        private bool m_startAmbushed = false;
        [SerializeField]
        private CombatSquad m_squad = null;
        [SerializeField]
        private BattleInfo m_battleInfo;

        protected override void Awake()
        {
            base.Awake();

            // Only the battle-info path uses the ID; it is reset to 0 and stays 0 when no music
            // name is set.
            if (!m_useSquad)
            {
                // Build music ID to use with Fabric APIs
                m_battleInfo.battleMusicId = 0;

                if (!string.IsNullOrEmpty(m_battleInfo.battleMusic))
                {
                    m_battleInfo.battleMusicId =
                        Fabric.EventManager.GetIDFromEventName(m_battleInfo.battleMusic);
                }
            }
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            Debug.Log("Trigger battle! sender: " + sender.name);

            // m_startAmbushed applies only to the squad path; the battle-info path always passes
            // false to StartBattle.
            if (m_useSquad)
            {
                m_squad.BeginBattle(m_startAmbushed);
            }
            else
            {
                SelveNexGame.ATInstance.StartBattle(m_battleInfo, false);
            }
        }
    }
}
