/*
 * When triggered, hands the assigned cutscene to the game's StartCutscene; the collider and the
 * sender are not used.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [HelpURL("http://wiki.example/mediawiki/SelveNex/WikiDocs/SelveNex/Triggers/Events/StartCutsceneEvent")]
    public class StartCutsceneEvent : TriggerEvent
    {
        // Cutscene to start when trigger event is fired.
        [SerializeField]
        private Cutscene m_cutscene;

        public override void Trigger(Collider collider, GameObject sender)
        {
            SelveNexGame.ATInstance.StartCutscene(m_cutscene);
        }
    }
}
