using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// This calss controls the saving/loading of the child objects of a SaveGameObjectState (and the SaveGameObjectState itself).
    /// This is specially helpful when we want to behave a parent object a bit differently based on whether a child of it (a pickup) is picked or not.
    /// Using this class we enable this parent to check the id of the guid of its child in the save file, even though that child is not picked.
    /// Also, we can revert back the representation of its pickable children to not picked up state if the pickable children is dropped after a checkpoint load
    /// (this is particularly helpful when we prevent the child object disabled when the parent object checks to load them from the game state).
    /// </summary>
    public class PickupSaveStateController : MonoBehaviour
    {
        public class PickupEntry
        {
            public Pickup pickup;
            public SaveGameObjectState saveGameObjectState;

            /// <summary>
            /// Remembered so putting the pickup down can restore the parent's original save mode.
            /// </summary>
            public bool originalSaveOnlyStateFlag;
        }

        private List<PickupEntry> m_pickupsEntries;

        public bool includeChildren;   //calling GetComponents more specifically

        private void Awake()
        {
            m_pickupsEntries = new List<PickupEntry>();

            // includeChildren chooses between states on this object only and those on its whole
            // hierarchy.
            SaveGameObjectState[] gameobjectStates = includeChildren ? GetComponentsInChildren<SaveGameObjectState>() : GetComponents<SaveGameObjectState>();

            for (int i = gameobjectStates.Length, p = 0; p < i; p++)
            {
                SaveGameObjectState gameObjectState = gameobjectStates[p];

                List<GameObject> savedObjects = gameObjectState.ChildsState;   //getting saved childs

                for (int a = savedObjects.Count, j = 0; j < a; j++)
                {
                    Pickup pickup = savedObjects[j].GetComponent<Pickup>();

                    if (pickup == null) continue;

                    PickupEntry entry = new PickupEntry();
                    entry.pickup = pickup;
                    entry.saveGameObjectState = gameObjectState;
                    entry.originalSaveOnlyStateFlag = gameObjectState.SaveOnlyObjectState;

                    // Subscribes once per saved child that holds a Pickup; children without one
                    // are skipped.
                    pickup.OnBeforePickup += HandleOnBeforePickup;
                    pickup.OnPutdown += HandleOnPutdown;

                    m_pickupsEntries.Add(entry);
                }
            }
        }

        private void HandleOnPutdown(Pickup pickup)
        {
            PickupEntry pickupEntry = FindEntryFromPickup(pickup);

            if (pickupEntry == null) return;

            //put down the pickup and reset its state to the original state of it behavior
            pickupEntry.saveGameObjectState.SaveOnlyObjectState = pickupEntry.originalSaveOnlyStateFlag;
        }

        private void HandleOnBeforePickup(Pickup pickup)
        {
            // Pickups not found in the entries built in Awake are ignored.
            PickupEntry pickupEntry = FindEntryFromPickup(pickup);

            if (pickupEntry == null) return;

            //pick up the pickup and set its state to the pickable state of it behavior before picking up
            pickupEntry.saveGameObjectState.SaveOnlyObjectState = true;
        }

        private PickupEntry FindEntryFromPickup(Pickup pickup)
        {
            for (int j = m_pickupsEntries.Count, k = 0; k < j; k++)
            {
                // The null check skips entries whose pickup was destroyed.
                if (m_pickupsEntries[k].pickup != null && m_pickupsEntries[k].pickup == pickup)
                {
                    return m_pickupsEntries[k];
                }
            }

            return null;
        }
    }
}
