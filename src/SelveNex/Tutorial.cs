/*
 * Tracks the tutorial prompts currently on screen, keyed by the integer value of their tutorial
 * type. ShowTutorial records and shows a prompt unless that type is already tracked or its event
 * reports completion. Trigger completes a tracked type and forgets it. CompleteTutorial either
 * hands the dialog to the event for delayed completion while show time remains, or closes the
 * dialog and marks the event completed. HideTutorials completes every tracked type and then
 * empties the map.
 */
namespace Sellaren.SelveNex
{
    using System.Collections.Generic;

    public class Tutorial
    {
        [System.Serializable]
        public enum Type
        {
            BoatAcceleration,
            BoatSteering,
            FireCannon,
            MapNavigation,
            CollectItemsFromWater,

            Move,
            Jump,
            Damage,
            Pickup,
            Putdown,
            Interact,
            PushPull,
            JakeScooter,

            JakeLift,
            MarcelineInvisibility,
            Jump2,
            TreasureChest,
            Notebook,
            Training,
            Pickup2,
            Pickup3,
            BMONavigationApp,
            NMELevels,
            BMOTorch,
            KnockedOut,
            FinnUltimate,
            JakeUltimate,
            MarcelineUltimate,
            BmoUltimate,
            PushPull2,
            Passenger,
            FinnLookout,
            None
        }

        private struct DialogEvent
        {
            public Dialog dialog;
            public TutorialEvent tutorialEvent;

            public DialogEvent(Dialog dialog, TutorialEvent tutorialEvent)
            {
                this.dialog = dialog;
                this.tutorialEvent = tutorialEvent;
            }
        }

        /// <summary>
        /// At most one prompt per type, because ShowTutorial returns early for a key that is
        /// already present.
        /// </summary>
        private Dictionary<int, DialogEvent> m_tutorialPrompts = new Dictionary<int, DialogEvent>();

        public void Trigger(Type type)
        {
            if (m_tutorialPrompts.ContainsKey((int)type))
            {
                // Completion runs before the removal because CompleteTutorial looks the entry up
                // by key; removing it first would make that call do nothing.
                CompleteTutorial(type);

                m_tutorialPrompts.Remove((int)type);
            }
        }

        public void ShowTutorial(TutorialEvent tutorialEvent, float timeout = -1)
        {
            if (m_tutorialPrompts.ContainsKey((int)tutorialEvent.tutorialType))
            {
                return;
            }

            // A type whose event is already complete is neither shown nor tracked, so a later
            // Trigger for it does nothing.
            if (tutorialEvent.IsCompleted() == true)
            {
                return;
            }

            m_tutorialPrompts.Add((int)tutorialEvent.tutorialType, new DialogEvent(tutorialEvent.tutorialDialog, tutorialEvent));
            tutorialEvent.tutorialDialog.Show();
        }

        public void HideTutorials()
        {
            // CompleteTutorial may remove entries from the dictionary, so iterate over a copy of
            // the keys here and then clear it afterwards.
            foreach (var item in new List<int>(m_tutorialPrompts.Keys))
            {
                CompleteTutorial((Type)item);
            }

            m_tutorialPrompts.Clear();
        }

        internal void CompleteTutorial(Type type)
        {
            if (m_tutorialPrompts.ContainsKey((int) type))
            {
                var tutorialEvent = m_tutorialPrompts[(int) type].tutorialEvent;

                // An entry whose event tests false is left untouched.
                if (tutorialEvent)
                {
                    // While show time remains, the event receives the dialog and handles closing
                    // it itself through CompleteDelayed. Otherwise the dialog is closed at once,
                    // if it is present and showing.
                    if (tutorialEvent.GetRemainingShowTime() > 0)
                    {
                        tutorialEvent.CompleteDelayed(m_tutorialPrompts[(int)type].dialog);
                    }
                    else
                    {
                        if (m_tutorialPrompts[(int)type].dialog != null)
                        {
                            if (m_tutorialPrompts[(int)type].dialog.showing)
                            {
                                m_tutorialPrompts[(int)type].dialog.Close();
                            }
                        }

                        tutorialEvent.Completed();
                    }
                }
            }
        }
    }
}
