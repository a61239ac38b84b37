/*
 * A pressure button that counts the players standing in its trigger volume. Colliders without the
 * Player tag are ignored. Only the first player to enter plays the down animation, raises
 * OnPressed and runs the enter events. Only the last player to leave plays the up animation,
 * raises OnReleased and runs the exit events. Players entering or leaving in between only change
 * the count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PuzzleButtonEventTrigger : ATEventTrigger
    {
        [SerializeField]
        private QuickAnimationEvent m_buttonDownAnimation;
        [SerializeField]
        private QuickAnimationEvent m_buttonUpAnimation;
        private int m_numPlayersPressingMe;
        private List<GameObject> m_pressers = new List<GameObject>();

        internal delegate void ButtonInteraction();
        internal event ButtonInteraction OnPressed;
        internal event ButtonInteraction OnReleased;

        protected override void OnTriggerEnter(Collider collider)
        {
            if (!collider.CompareTag("Player"))
            {
                return;
            }
            // only the first player pressing the button fires the events
            if (m_numPlayersPressingMe == 0)
            {
                Debug.Log("trigger enter -> puzzle button");

                m_buttonDownAnimation.Trigger(collider, gameObject);

                if (OnPressed != null)
                    OnPressed();

                m_pressers.Add(collider.gameObject);
                TryToTriggerEnterEvents(collider);
            }

            // The count is raised after the zero check: with two players entering, the first sees
            // 0 and fires everything, and the second sees 1 and only increments.
            m_numPlayersPressingMe++;
        }

        protected override void OnTriggerExit(Collider collider)
        {
            if (!collider.CompareTag("Player"))
            {
                return;
            }

            m_numPlayersPressingMe--;

            // the last player has stepped off the button - trigger release event (e.g. step-gate to close..).
            if (m_numPlayersPressingMe == 0)
            {
                TryToTriggerExitEvents(collider);
                Debug.Log("trigger exit -> puzzle button");

                m_buttonUpAnimation.Trigger(collider, gameObject);

                if (OnReleased != null)
                    OnReleased();

                m_pressers.Remove(collider.gameObject);
            }

        }

    }
}
