/*
 * Two-turn swipe. When the owner's battle state machine isn't flagged as charging, the turn only
 * charges: it uses the charge delay, shows a Charging pop-up and uses the special charging camera.
 * When the flag is set, it is cleared and the swipe runs with the normal execute delay and camera.
 */
using UnityEngine;
using System.Collections;
using Cinemachine;

namespace Sellaren
{
    namespace SelveNex
    {
        public class BananaGuardAngrySwipe : SpeedyAbility
        {
            [SerializeField] CinemachineVirtualCamera m_chargingCamera;
            [SerializeField] protected Vector2 m_chargeDelay;

            public override CinemachineVirtualCamera abilityCamera
            {
                get
                {
                    // The charging flag is read at each call, so the camera matches the current
                    // turn: the charging camera on the charge turn, m_camera on the release.
                    return ability.owner.bsm.isCharging ? m_camera : m_chargingCamera;
                }
            }

            public override void ExecuteAction(EndActionCallBack endAction)
            {
                // Set before the base call so the base ExecuteAction sees the special camera
                // request.
                if (ability.owner.bsm.isCharging == false)
                {
                    m_useSpecialCamera = true;
                }

                base.ExecuteAction(endAction);
            }

            protected override IEnumerator Execute()
            {
                m_needsCharging = false;

                BattleStateMachine bsm = ability.owner.bsm;

                if (bsm.isCharging == true)
                {
                    bsm.isCharging = false;

                    m_actionDelay = m_executeActionDelay;
                }
                else
                {
                    m_actionDelay = m_chargeDelay;
                    m_needsCharging = true;

                    Singleton<CombatPopUpManager>.Instance.ShowPopUp(ability.owner, GenericPopUpType.Charging, 0);
                }

                yield return base.Execute();
            }

            protected override IEnumerator EndAction()
            {
                yield return base.EndAction();

                // The charging camera is separate from m_camera, so it is hidden here after the
                // base ending.
                m_chargingCamera.gameObject.SetActive(false);
            }
        }
    }
}
