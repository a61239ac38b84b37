/*
 * Runs the new-game intro as a slide show. On enable it deactivates itself unless player progress
 * marks a new game. Shortly after start it tells the party that the initial cutscene has begun,
 * and each confirm press reveals the next panel. After the last panel it ends the cutscene, fires
 * the boat tutorial and deactivates itself.
 */
namespace Sellaren.SelveNex
{
    using System.Collections.Generic;
    using UnityEngine;
    using System.Collections;

    public class AlphaIntroCutsceneHandler : BaseObject
    {
        [SerializeField] protected List<GameObject> cutscenePanels;
        [SerializeField] protected TutorialEvent boatTutorial;

        /// <summary>
        /// Index of the latest revealed panel. It starts at 0, so panel 0 is expected to be active
        /// already and the first confirm reveals panel 1.
        /// </summary>
        private int currentSlide = 0;

        protected override void Start()
        {
            base.Start();

            StartCoroutine(DelayedStopControls());
        }

        IEnumerator DelayedStopControls()
        {
            yield return new WaitForSeconds(0.2f);
            
            var game = SelveNexGame.ATInstance;
            game.party.StartInitialCutscene();
        }

        void Update()
        {
            var game = SelveNexGame.ATInstance;
            if (game.atInputManager.confirmWasPressed)
            {
                currentSlide++;
                // With three panels, the third confirm raises currentSlide to 3, which fails this
                // check and ends the cutscene.
                if (currentSlide < cutscenePanels.Count)
                {
                    cutscenePanels[currentSlide].SetActive(true);
                }
                else
                {
                    game.party.EndInitialCutscene();
                    boatTutorial.Trigger(null, null);
                    gameObject.SetActive(false);
                }
            }
        }

        protected override void OnEnable()
        {
            var progress = SelveNexGame.ATInstance.playerProgress;
            if (progress.newGame)
            {
                base.OnEnable();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
