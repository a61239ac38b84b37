/*
 * Shows a region discovery banner. Start registers for the region-explored UI event and hides the
 * object. Each event that arrives after the world has loaded for the first time looks up the
 * region, sets the localized name and both banner sprites, activates the object, listens to the
 * animator's Active parameter and sets Visible. When Active turns false, the listener is removed
 * and the object is hidden again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(AnimatorWrapper))]
    public class HUDDiscoveryBanner : MonoBehaviour, IUIEventHandler
    {
        [SerializeField]
        private Localizable m_localizable = null;
        [SerializeField]
        private Image m_bannerLeft = null;
        [SerializeField]
        private Image m_bannerRight = null;

        private UIEventBus m_uiEventBus = null;
        private AnimatorWrapper m_animator = null;
        private int m_animHashVisible = Animator.StringToHash("Visible");
        private int m_animHashActive = Animator.StringToHash("Active");

        protected void Awake()
        {
            m_animator = GetComponent<AnimatorWrapper>();
        }

        protected void Start()
        {
            m_uiEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_uiEventBus.RegisterHandler<ATUIEvent.GameRegionExploredEvent>(this);

            // Registration happens before hiding; the handler later reactivates the object through
            // the event bus.
            gameObject.SetActive(false);
        }

        protected void OnDestroy()
        {
            if (m_uiEventBus != null)
            {
                m_uiEventBus.UnregisterHandler<ATUIEvent.GameRegionExploredEvent>(this);
                // Clearing the reference makes any later OnDestroy path skip the unregister.
                m_uiEventBus = null;
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            // The cast throws InvalidCastException for any event that is not an ATUIEvent.
            var atUIEvent = (ATUIEvent)(uiEvent);
            switch (atUIEvent.eventType)
            {
                case ATUIEventType.GameRegionExplored:
                {
                    // Region events raised before the world has loaded for the first time are
                    // dropped and show no banner.
                    if (SelveNexGame.ATInstance.worldLoadedFirstTime)
                    {
                        var exploredEv = (ATUIEvent.GameRegionExploredEvent)(uiEvent);
                        GameRegionBannerEntry bannerEntry = exploredEv.regionBanner;

                        GameRegionEntry regionEntry = SelveNexGame.ATInstance.gameRegionDatabase.GetFromType(bannerEntry.regionType);
                        if (regionEntry == null)
                        {
                            // A missing region logs an error and leaves the banner hidden.
                            Debug.LogError("GameRegion entry not found: " + bannerEntry.regionType.ToString());
                        }
                        else
                        {
                            m_localizable.Translate(regionEntry.regionName);
                            m_bannerLeft.sprite = bannerEntry.bannerLeft;
                            m_bannerRight.sprite = bannerEntry.bannerRight;

                            gameObject.SetActive(true);
                            // The listener is attached before Visible is set, so the later change
                            // of Active is observed.
                            m_animator.AddParameterListener(m_animHashActive, OnActiveParamChanged);
                            m_animator.SetBool(m_animHashVisible, true);
                        }
                    }
                    break;
                }
                default:
                    break;
            }
        }

        private void OnActiveParamChanged(int paramHash)
        {
            // Only the Active bool falling to false ends the banner; any other parameter change or
            // a true value is ignored.
            if (paramHash == m_animHashActive && !m_animator.GetBool(m_animHashActive))
            {
                m_animator.RemoveParameterListener(m_animHashActive, OnActiveParamChanged);
                gameObject.SetActive(false);
            }
        }
    }
} // namespace Sellaren.SelveNex
