/*
 * Drives the animator of a clickable map island, covering whether it is drawn small and whether it
 * shows as discovered. Pointer enter and exit report selection through
 * FireSelectionStateChangedEvent with true and false. InitButtonAnims marks islands that player
 * progress already lists as explored as discovered with nothing left to play, so StartAnim on
 * enable only sets the Discovered bool. OnDiscover instead fires the Discover trigger once. If the
 * animator is not ready, the trigger waits for the next OnEnable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class MapIslandButton : FrontendMenuOption, IATPointerEventsReceiver, IPointerEnterHandler, IPointerExitHandler
    {
        private GameRegion m_islandType;
        private bool m_isSmall;
        private BoxCollider2D m_collider;
        /// <summary>
        /// Discovered while m_animationPlayed is still false means the Discover trigger is still
        /// owed and StartAnim will fire it.
        /// </summary>
        private bool m_wasDiscovered;
        private bool m_animationPlayed;

        private int m_animDiscoveredID = Animator.StringToHash("Discovered");
        private int m_animDiscoverTriggerID = Animator.StringToHash("Discover");
        private int m_animSmallID = Animator.StringToHash("Small");

        public GameRegion IslandType
        {
            get
            {
                return m_islandType;
            }

            set
            {
                m_islandType = value;
            }
        }

        public bool WasDiscovered
        {
            get
            {
                return m_wasDiscovered;
            }

            set
            {
                // Writes both flags, so setting true shows the island as already discovered with
                // no pending trigger, and setting false clears both.
                m_wasDiscovered = m_animationPlayed = value;
            }
        }

        GameObject IATPointerEventsReceiver.gameObject
        {
            get
            {
                return gameObject;
            }
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            FireSelectionStateChangedEvent(true);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            FireSelectionStateChangedEvent(false);
        }


        protected override void Awake()
        {
            base.Awake();
            m_collider = GetComponent<BoxCollider2D>();
        }

        public void InitButtonAnims()
        {
            // Call this before the button is enabled. Otherwise StartAnim has already run with the
            // old flags.
            SelveNexGame game = SelveNexGame.ATInstance;
            if (game.playerProgress.WasIslandExplored(m_islandType))
            {
                m_wasDiscovered = true;
                m_animationPlayed = true;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            StartAnim();
        }

        void StartAnim()
        {
            // When the animator is not initialized or the object is inactive, nothing is applied
            // here. The stored flags are reapplied on the next OnEnable.
            if (m_animator.isInitialized && gameObject.activeInHierarchy)
            {
                m_animator.SetBool(m_animSmallID, m_isSmall);

                if (m_wasDiscovered)
                {
                    // The island was found while the trigger could not fire, so it is played now
                    // rather than jumping straight to the Discovered state.
                    if (!m_animationPlayed)
                    {
                        PlayDiscoverAnimation();
                    }
                    else
                    {
                        m_animator.SetBool(m_animDiscoveredID, m_wasDiscovered);
                    }
                }
            }
        }

        public void SetIslandIsSmall(bool isSmall)
        {
            // Stored even when the animator is not ready, so StartAnim can apply it later.
            m_isSmall = isSmall;

            if (m_animator.isInitialized && gameObject.activeInHierarchy)
            {
                m_animator.SetBool(m_animSmallID, m_isSmall);
            }
        }

        public void SetColliderBounds(float width, float height)
        {
            m_collider.size = new Vector2(width, height);
        }

        public void OnDiscover()
        {
            m_wasDiscovered = true;
            PlayDiscoverAnimation();
        }

        private void PlayDiscoverAnimation()
        {
            if (m_animator.isInitialized && gameObject.activeInHierarchy)
            {
                // Set only when the trigger really fires, so a discovery made while inactive is
                // replayed on the next enable.
                m_animationPlayed = true;
                m_animator.SetTrigger(m_animDiscoverTriggerID);
            }
        }

        public void RefreshCollider()
        {
            // The collider comes from Awake and is null before it runs. The check then skips the
            // off and on toggle.
            if (m_collider)
            {
                m_collider.enabled = false;
                m_collider.enabled = true;
            }
        }
    }
}
