/*
 * Runs an analyze action across three steps: starting the action sets the animator's Analyzing
 * flag, the animation's Start event hides the battle HUD and opens the analyze HUD, and the
 * analyze HUD's end event clears the flag and shows the battle HUD again.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BmoAnalyze : ActionExecutor {
        private int m_animAnalyzingID = Animator.StringToHash("Analyzing");
        
        public override void ExecuteAction(EndActionCallBack endAction) {
            base.ExecuteAction(endAction);
            m_action.owner.bsm.animator.SetBool(m_animAnalyzingID, true);
        }

        public void OnAnalyzeEnd() {
            Singleton<InGameUI>.Instance.AnalyzeHUD.OnAnalyzeEnd -= OnAnalyzeEnd;
            m_action.owner.bsm.animator.SetBool(m_animAnalyzingID, false);

            Singleton<InGameUI>.Instance.BattleHUD.HideHud(false);
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Start":
                    // OnAnalyzeEnd removes this subscription, so each run holds one handler;
                    // without that removal a later run would receive the end event twice.
                    Singleton<InGameUI>.Instance.AnalyzeHUD.OnAnalyzeEnd += OnAnalyzeEnd;
                    Singleton<InGameUI>.Instance.BattleHUD.HideHud(true);
                    Singleton<InGameUI>.Instance.AnalyzeHUD.Begin();
                    break;
                default: base.HandleAnimationEvent(key); break;
            }
        }
    }
}
