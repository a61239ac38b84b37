/*
 * A crank that accepts one push per activation. Activate marks it active, clears the pushed flag
 * and plays its animation. While it is active, the first collider to enter its trigger marks it
 * pushed and raises OnPushed.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PuzzleCrank : MonoBehaviour
    {
        [SerializeField]
        private QuickAnimationEvent m_activateAnimation;

        [SerializeField]
        private QuickAnimationEvent m_deActivateAnimation;

        internal delegate void CrankInteraction();
        internal event CrankInteraction OnPushed;

        internal void Activate()
        {
            Debug.Log("Activate Crank");
            activated = true;
            pushed = false;
            m_activateAnimation.Trigger(null, gameObject);
        }

        internal void DeActivate()
        {
            Debug.Log("DeActivate Crank");
            activated = false;
            m_deActivateAnimation.Trigger(null, gameObject);        
        }

        private void OnTriggerEnter(Collider collider)
        {
            // Any collider counts here, not just players. Later entries are ignored until Activate
            // clears pushed again, and nothing is marked while OnPushed has no listeners.
            if (activated && !pushed && OnPushed != null)
            {   
                pushed = true;
                OnPushed();
            }
        }

        [NonSerialized]
        internal bool activated = false;
        bool pushed = false;
    }
}
