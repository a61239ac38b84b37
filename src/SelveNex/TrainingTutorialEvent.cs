using UnityEngine;

namespace Sellaren.SelveNex
{
    public class TrainingTutorialEvent : TriggerEvent
    {
        protected override void Start()
        {
            base.Start();

            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            // When progress is not loaded yet, the check is deferred to OnLoadComplete.
            if(playerProgress.isLoaded)
            {
                if(playerProgress.HasFinishedTutorial(Tutorial.Type.Notebook))
                {
                    // Deactivate being able to create new battle training dummies.
                    DeactivateQuestLinkParentAfterBattle();
                }
            }
            else
            {
                playerProgress.OnLoadComplete += OnProgressLoaded;
            }
        }

        private void OnProgressLoaded()
        {
            // Deregister this function from being called again.
            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            // Unsubscribes before the check so the handler runs only once.
            playerProgress.OnLoadComplete -= OnProgressLoaded;

            if (playerProgress.HasFinishedTutorial(Tutorial.Type.Notebook))
            {
                // Deactivate being able to create new battle training dummies.
                DeactivateQuestLinkParentAfterBattle();
            }
        }
        
        /// <summary>
        /// Deactivate the parent after the training dummy battle is complete, so that no extra
        /// dummies can be spawned.
        /// </summary>
        private void DeactivateQuestLinkParentAfterBattle()
        {
            // Deactivates the whole parent, this trigger included.
            if (transform != null && transform.parent != null && transform.parent.gameObject != null)
            {
                transform.parent.gameObject.SetActive(false);
            }
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            // Opens the hero training tutorial on the pause menu container without creating the
            // menu if it does not exist; logs an error and returns if it is missing.
            PauseMenuContainer container = Singleton<MenuManager>.Instance.GetMenu(typeof(PauseMenuContainer), false) as PauseMenuContainer;
            if (container == null)
            {
                Debug.LogError("TrainingTutorialEvent: Pause menu null.");
                return;
            }

            container.OnHeroTrainingTutorialStarted();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the load handler in case loading never finished.
            if(Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress != null)
            {
                SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnProgressLoaded;
            }
        }
    }
}
