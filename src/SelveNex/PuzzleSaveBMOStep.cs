/*
 * One step of the crank puzzle, tying a button to a grabbable handle. Pressing the button enables
 * grabbing. Releasing it disables grabbing, but if the handle had already reached its end
 * position, it first plays the cancel animations and raises OnAborted. Trigger raises OnCompleted,
 * and OnPuzzleComplete unsubscribes from the button so later presses no longer affect the handle.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PuzzleSaveBMOStep : TriggerEvent
    {
        [SerializeField]
        private PuzzleButtonEventTrigger m_button;
        [SerializeField]
        private SaveBMOHandleGrab m_handle;
        [Tooltip("Only executed when the cog was activated and player aborts (button is released)")]
        [SerializeField]
        private QuickAnimationEvent[] m_stepCancelledAnimations = new QuickAnimationEvent[0];

        internal delegate void PuzzleStepDelegate(PuzzleSaveBMOStep step);
        internal event PuzzleStepDelegate OnCompleted;
        internal event PuzzleStepDelegate OnAborted;

        protected override void Start()
        {
            base.Start();
            // These subscriptions are made in Start and removed only by OnPuzzleComplete.
            m_button.OnPressed += HandleButtonPressed;
            m_button.OnReleased += HandleButtonReleased;
        }

        // called after pressing the button - the handle becomes grabbable
        private void HandleButtonPressed()
        {
            m_handle.ActivateGrab();
        }

        private void HandleButtonReleased()
        {
            // if handle once reached the final position, play the cancelled animation after releasing button 
            if (m_handle.ReachedConstraint)
            {
                for (int i = 0, count = m_stepCancelledAnimations.Length; i < count; i++)
                {
                    m_stepCancelledAnimations[i].Trigger(null, gameObject);
                }

                if (OnAborted != null)
                {
                    OnAborted(this);
                }
            }

            // DeactivateGrab also clears ReachedConstraint, so it must run after the check above
            // or the abort would never be detected.
            m_handle.DeactivateGrab();
        }

        // remove triggers..
        public void OnPuzzleComplete()
        {
            m_button.OnPressed -= HandleButtonPressed;
            m_button.OnReleased -= HandleButtonReleased;
        }

        // notify listeners that this step is completed
        override public void Trigger(Collider collider, GameObject sender)
        {
            if(OnCompleted != null)
            {
                OnCompleted(this);
            }
        }
    }
}
