/*
 * Announces a region when a boat enters this collider and marks the region explored the first
 * time. Each entry fires a region-explored UI event. If unlocksArea is set and the island was not
 * explored before, the entry also records it and fires an unlock event.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;

    [RequireComponent(typeof(Collider))]
    public class GameRegionExploredTrigger : MonoBehaviour
    {
        [SerializeField]
        GameRegionBannerEntry exploredRegion;
        
        [SerializeField]
        bool unlocksArea = true;

        SelveNexGame atGame;
        UIEventBus uiEventBus;
        bool m_checkTriggers = true;

        protected void Start()
        {
            atGame = SelveNexGame.ATInstance;
            uiEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_checkTriggers = true;
        }

        void OnTriggerEnter(Collider collider)
        {
            // m_checkTriggers stops repeated announcements while the boat stays inside. It is
            // reset whenever a boat leaves, so each fresh entry announces again.
            if (m_checkTriggers && collider.gameObject.GetComponent<Boat>() != null)
            {
                m_checkTriggers = false;
                uiEventBus.FireEvent(new ATUIEvent.GameRegionExploredEvent(exploredRegion));

                if (unlocksArea
                && !atGame.playerProgress.WasIslandExplored(exploredRegion.regionType))
                {
                    atGame.playerProgress.ExploredIsland(exploredRegion.regionType);
                    uiEventBus.FireEvent(new ATUIEvent.GameRegionUnlockedEvent(exploredRegion.regionType));
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.GetComponent<Boat>() != null)
            {
                m_checkTriggers = true;
            }
        }
    }
}
