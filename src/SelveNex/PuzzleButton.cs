using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Tracks each player object standing on it, so one player re-entering while already counted
    /// raises no second press.
    /// </summary>
    public class PuzzleButton : MonoBehaviour
    {
        [SerializeField]
        private QuickAnimationEvent m_buttonDownAnimation;
        [SerializeField]
        private QuickAnimationEvent m_buttonUpAnimation;

        private List<GameObject> m_pressers = new List<GameObject>();

        internal delegate void ButtonInteraction();
        internal event ButtonInteraction OnPressed;
        internal event ButtonInteraction OnReleased;

        // part of the monobehaviour class - called through unity engine whenever another 3D collider enters
        public void OnTriggerEnter(Collider collider)
        {
            if (!collider.CompareTag("Player"))
            {
                return;
            }

            // Each player object presses on its own: with two players on it, OnPressed fires twice
            // and OnReleased fires as each leaves.
            if (!m_pressers.Contains(collider.gameObject))
            {
                // was my person on the button BEFORE? no -> trigger enter anim 
                Debug.Log("trigger enter -> puzzle button");
                m_buttonDownAnimation.Trigger(collider, gameObject); 

                // inform potential listeners that my button was pressed 
                if (OnPressed != null)
                    OnPressed();
                // add the new collider 
                m_pressers.Add(collider.gameObject);
            }

        }

        public void OnTriggerExit(Collider collider)
        {
            if (!collider.CompareTag("Player"))
            {
                return;
            }

            // Only an exit matching an earlier enter releases, so an exit without an enter plays
            // no up animation.
            if (m_pressers.Contains(collider.gameObject))
            {
                // trigger exit anim
                Debug.Log("trigger exit -> puzzle button");
                m_buttonUpAnimation.Trigger(collider, gameObject);

                // inform potential listeners that my button was released
                if (OnReleased != null)
                    OnReleased();
                // remove the collider that has left this frame
                m_pressers.Remove(collider.gameObject);
            }
        }
    }
}
