/*
 * Turns a trigger volume's enter and exit calls into open and close requests on StreamDirector,
 * using the volume's GameObject name as the group name. A request is suppressed when boat
 * activation is off and the trigger came from a boat with a captain or, on enter, from a player on
 * a boat. On enter it is also suppressed when the current game region is in the ignore list. A
 * flag picks the loading-screen variants.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren {
    public class StreamVolume : MonoBehaviour {
        private StreamDirector m_streamDirector;
        [SerializeField]
        private bool m_showLoadingScreen = false;
        [SerializeField]
        private bool m_allowActivationOnBoat = true;
        [SerializeField]
        [Tooltip("If the user is in one of these regions, the streaming volume won't be loaded.")]
        private GameRegion[] m_ignoreInRegions = new GameRegion[0];

        public void Awake() {
            m_streamDirector = Singleton<StreamDirector>.Instance;
        }

        /// <summary>
        /// Entry asks to open the group even if it is already resident. OpenScene then cancels any
        /// pending close instead of queueing a new load.
        /// </summary>
        internal void EnterVolume(Collider collider) {
            //If we don't allow activation on the boat, ensure this collider isn't the boat
            Boat boat = collider.GetComponent<Boat>();
            bool triggerOnBoat = (boat != null && boat.captain != null);

            if (!triggerOnBoat) {
                ATPlayerPawn player = collider.GetComponent<ATPlayerPawn>();
                triggerOnBoat = (player != null && player.IsOnABoat());
            }

            if (m_allowActivationOnBoat || !triggerOnBoat) {                
                if (CanActivateInRegion(SelveNexGame.ATInstance.gameRegion)) {
                    if (m_showLoadingScreen) {
                        StartCoroutine(m_streamDirector.OpenSceneWithLoadingScreen(this.gameObject.name));
                    } else {
                        m_streamDirector.OpenScene(this.gameObject.name);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan; an empty list allows every region.
        /// </summary>
        private bool CanActivateInRegion(GameRegion region) {
            int ignoreRegionsCount = m_ignoreInRegions.Length;
            for (int i = 0; i < ignoreRegionsCount; ++i) {
                if (m_ignoreInRegions[i] == region) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Exit closes only a group that is already resident and ignores the region list. The boat
        /// check here looks only at a Boat component on the collider.
        /// </summary>
        internal void ExitVolume(Collider collider) {
            //If we don't allow activation on the boat, ensure this collider isn't the boat
            Boat boat = collider.GetComponent<Boat>();
            bool triggerOnBoat = (boat != null && boat.captain != null);
            if (m_allowActivationOnBoat || !triggerOnBoat) {
                if (m_streamDirector.IsLoaded(this.gameObject.name)) {
                    if (m_showLoadingScreen) {
                        StartCoroutine(m_streamDirector.CloseSceneWithLoadingScreen(this.gameObject.name));
                    } else {
                        m_streamDirector.CloseScene(this.gameObject.name);
                    }
                }
            }
        }

    }


}
