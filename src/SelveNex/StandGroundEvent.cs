/*
 * Shows or hides a wait-here prompt when the party leader triggers it, depending on show.
 * Accepting the prompt makes the leader's controller stand ground, unless the leader is on a
 * scooter at that moment.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [HelpURL("http://wiki.example/mediawiki/SelveNex/WikiDocs/SelveNex/Triggers/Events/StandGroundEvent")]
    public class StandGroundEvent : TriggerEvent
    {
        /// <summary>
        /// When false, triggering hides the prompt instead of showing it.
        /// </summary>
        public bool show = false;

        private ATPlayerPawn m_triggerPawn; // Pawn that triggered this event
        private string text = "TID_InputAction_Wait_Here";

        public override void Trigger(Collider collider, GameObject sender)
        {
            ATPlayerPawn pawn = collider.GetComponent<ATPlayerPawn>();
            if (pawn != null && pawn.IsLeader)
            {
                // Stored so that the accept callback later acts on this pawn.
                m_triggerPawn = pawn;

                if (show)
                {
                    // Filter players on a scooter.
                    if (!pawn.IsOnScooter())
                    {
                        ShowPrompt();
                    }
                }
                else
                {
                    HidePrompt();
                }
            }
        }

        private void ShowPrompt()
        {
            Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(text, Prompt.Button.Action, HandleAcceptPrompt);
        }

        private void HidePrompt()
        {
            Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt();
        }

        private void HandleAcceptPrompt()
        {
            HidePrompt();
            // The scooter check is repeated at accept time, since the pawn may have mounted one
            // after the prompt appeared. The controller must be an ATPlayerController for this
            // call to work.
            if (!m_triggerPawn.IsOnScooter())
            {
                (m_triggerPawn.GetController() as ATPlayerController).StandGround();
            }
        }
    }
}
