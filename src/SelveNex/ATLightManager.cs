/*
 * Adapts the base light manager to follow the current party leader. Awake subscribes to the
 * party's leader-switch event, and each switch stores the new pawn and restarts the point-light
 * update. The player position reads as Vector3.zero until the first switch, and OnDestroy
 * unsubscribes only while a Game instance still exists.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ATLightManager : LightManager
    {
        private Pawn m_player;

        //
        // Properties
        //
        new public ATLightManager ATInstance { get { return Singleton<LightManager>.Instance as ATLightManager; } }

        //
        // MonoBehaviour
        //
        protected override void Awake()
        {
            base.Awake ();
            SelveNexGame.ATInstance.party.OnLeaderSwitch += this.HandleLeaderSwitch;
        }

        //
        // LightManager
        //
        protected override Vector3 GetPlayerPosition ()
        {
            // Returns zero until a leader has been reported.
            return m_player != null ? m_player.transform.position : Vector3.zero;
        }

        //
        // Methods
        //
        private void HandleLeaderSwitch(Pawn pawn)
        {
            m_player = pawn;
            RestartPointLightsUpdate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy ();
            if (Singleton<Game>.HasInstance)
			{
                SelveNexGame.ATInstance.party.OnLeaderSwitch -= this.HandleLeaderSwitch;
			}
		}
    }
}
