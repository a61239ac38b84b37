/*
 * Builds one legend row per entry of the serialized order list when Init runs. Each row takes the
 * name and, for most types, the sprite from the marker definition the marker panel returns for
 * that type. Rows flagged as always present show at once. The others stay hidden until the marker
 * panel raises OnMarkerRegister for their type. Show, Hide and ToggleExpanded only set animator
 * bools through the wrapper that Init fetches, so Init must come first. OnDestroy removes the
 * registration handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	// To set the order of the legend, we need to get a MapObjectMarkerDef of a specific type and type the localizable we get back,
	// please make sure everytime we add a new marker type to the list, we add the marker type to the m_markerOrder list here
	[System.Serializable]
	public class MapLegentIconOrder
    {
        public ObjectMarkerType type;
        /// <summary>
        /// When false, the row is created hidden and appears only after a marker of this type
        /// registers.
        /// </summary>
        public bool isAlwaysPresent;
    }

    public class MapLegendPanel : UnscaledUpdateObject
    {
		[SerializeField]
		private List<MapLegentIconOrder> m_markerOrder;

		[SerializeField]
        private MapLegendItem m_legendItemPrefab;

        [SerializeField]
        private Transform m_legendItemsHolder;

        [SerializeField]
        private Sprite m_finnIcon;

        [SerializeField]
        private Sprite m_jakeIcon;

        [SerializeField]
        private Sprite m_marcelineIcon;

        [SerializeField]
        private Sprite m_BMOIcon;

        [SerializeField]
        private Sprite m_boatIcon;

        [SerializeField]
        private Animator m_legendButtonAnimator = null;

        private int m_animVisibleId = Animator.StringToHash("Visible");
        private int m_animSelectedId = Animator.StringToHash("Selected");
        private int m_animExpandedId = Animator.StringToHash("Expanded");
        private int m_animAnimatingId = Animator.StringToHash("AnimatingCollapse");

        private AnimatorWrapper m_animator;

        private bool m_expanded;
        private MapObjectMarkerPanel m_mapMarkerPanel;
        /// <summary>
        /// Keyed by marker type. A type listed twice gets two rows, but only the later one is
        /// stored here and revealed on registration.
        /// </summary>
        private Dictionary<ObjectMarkerType, MapLegendItem> m_markerLegendIcons = new Dictionary<ObjectMarkerType, MapLegendItem>();

		public void Init(MapObjectMarkerPanel mapMarkerPanel)
		{
			m_mapMarkerPanel = mapMarkerPanel;
            m_mapMarkerPanel.OnMarkerRegister += OnMarkerRegister;

			m_animator = GetComponent<AnimatorWrapper>();

            for (int i = 0; i < m_markerOrder.Count; ++i)
            {
                // Each listed type needs a definition on the marker panel. The switch below reads
                // from it at once.
                MapObjectMarkerDef markerDef = m_mapMarkerPanel.GetMarkerDefByType(m_markerOrder[i].type);

                MapLegendItem legendItem = Instantiate(m_legendItemPrefab);
                // Passing false keeps the prefab's local layout under the holder. Putting each row
                // last makes the on-screen order follow the list order.
                legendItem.transform.SetParent(m_legendItemsHolder, false);
                legendItem.transform.SetAsLastSibling();

                // Five marker types use sprites assigned on this panel. Every other type falls
                // through to the sprite from its own definition.
                switch (markerDef.markerType)
                {
                    case ObjectMarkerType.BMO:
                        legendItem.iconImage.sprite = m_BMOIcon;
                        break;

                    case ObjectMarkerType.Boat:
                        legendItem.iconImage.sprite = m_boatIcon;
                        break;

                    case ObjectMarkerType.Finn:
                        legendItem.iconImage.sprite = m_finnIcon;
                        break;

                    case ObjectMarkerType.Jake:
                        legendItem.iconImage.sprite = m_jakeIcon;
                        break;

                    case ObjectMarkerType.Marceline:
                        legendItem.iconImage.sprite = m_marcelineIcon;
                        break;

                    default:
                        legendItem.iconImage.sprite = markerDef.iconSprite;
                        break;
                }

                legendItem.iconName.SetID(markerDef.iconName);
                legendItem.SetActive(m_markerOrder[i].isAlwaysPresent);
                m_markerLegendIcons[markerDef.markerType] = legendItem;
            }
        }

        protected override void OnDestroy()
        {
            m_animator = null;

            if (m_mapMarkerPanel != null)
            {
                m_mapMarkerPanel.OnMarkerRegister -= OnMarkerRegister;
            }
        }

        public void Show()
        {
            m_expanded = false;

            // Show and Hide both reset the tracked expanded state. The next ToggleExpanded
            // therefore always asks for the expanded state.
            m_animator.SetBool(m_animVisibleId, true);
        }

        public void Hide()
        {
            m_expanded = false;

            m_animator.SetBool(m_animVisibleId, false);
        }

        public void ToggleExpanded()
        {
            // Toggles are ignored while the collapse animation flag is set, so m_expanded cannot
            // flip mid-animation.
            if (!m_animator.GetBool(m_animAnimatingId))
            {
                m_expanded = !m_expanded;

                m_animator.SetBool(m_animExpandedId, m_expanded);

                // The legend button gets its Selected trigger only when the toggle is accepted.
                m_legendButtonAnimator.SetTrigger(m_animSelectedId);
            }
        }

        private void OnMarkerRegister(MapObjectMarkerDef marker)
        {
            // Types without a legend row are ignored. Rows shown here are never hidden again by
            // this class.
            if (m_markerLegendIcons.ContainsKey(marker.markerType))
            {
                m_markerLegendIcons[marker.markerType].SetActive(true);
            }
        }

    }
}
