/*
 * Floating sea loot that a boat collects. A trigger collider named "CatchSphereDetector" under a
 * Boat registers or unregisters this loot with the boat. Catch pays one reward (a side-quest
 * objective step, an item, or dosh, in that priority), then returns the object to its parent
 * area's pool or just deactivates it, and reports the achievement.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SeaLoot : MonoBehaviour
    {
        [SerializeField]
        private ItemReward m_ItemReward;

        [SerializeField]
        private int m_DoshReward = 10;

        [SerializeField]
        private bool m_SideQuestObject = false;

        [SerializeField]
        private Sellaren.Objective m_SideQuestObjective = null;

        [UnityEngine.Serialization.FormerlySerializedAs("m_parentArea")]
        [HideInInspector]
        public SeaLootArea parentArea;

        [UnityEngine.Serialization.FormerlySerializedAs("m_parentArea")]
        [HideInInspector]
        public LootPool.ObjectType poolType = LootPool.ObjectType.None;

        /// <summary>
        /// Zeroing the item amount makes Catch pay dosh instead of an item.
        /// </summary>
        public void SetRewards(int dosh)
        {
            m_DoshReward = dosh;
            m_ItemReward.amount = 0;
        }

        public void SetRewards(int dosh, ATItemsManager.ItemsList item)
        {
            m_DoshReward = dosh;
            m_ItemReward.type = item;
            // An item amount of 1 makes Catch give the item, and the dosh value is not paid.
            m_ItemReward.amount = 1;
        }

        /// <summary>
        /// Clears all other rewards, so catching this object only advances m_SideQuestObjective.
        /// </summary>
        public void SetSideQuestObject()
        {
            this.m_SideQuestObject = true;
            this.m_DoshReward = 0;
            this.m_ItemReward.type = ATItemsManager.ItemsList.None;
            this.m_ItemReward.amount = 0;
        }


        public void Catch()
        {
            SelveNexGame selveNexGame = SelveNexGame.ATInstance;

            // A side-quest object without an objective falls through to the item or dosh branches.
            if(this.m_SideQuestObject && this.m_SideQuestObjective != null)
            {
                selveNexGame.playerProgress.questLog.UpdateObjective(this.m_SideQuestObjective, 1);
            }
            else if(this.m_ItemReward.amount > 0)
            {
                selveNexGame.playerProgress.RewardItem(this.m_ItemReward);
            }
            else
            {
                selveNexGame.playerProgress.RewardOnlyDosh(m_DoshReward, true);
            }

            if(parentArea != null)
            {
                // The pool type is passed as an int so the area can return the object to the right
                // pool.
                parentArea.DestroyLootPrefab(this, (int)poolType);
            }
            else
            {
                gameObject.SetActive(false);
            }

            // Achievements
            Singleton<AchievementManager>.Instance.CallSeaLootCollected();
        }

        private void OnTriggerEnter(Collider collider)
        {
            GameObject gameObject = collider.gameObject;
            // Matched by GameObject name, so any other collider is ignored.
            if(gameObject.name == "CatchSphereDetector")
            {
                Boat boat = gameObject.GetComponentInParent<Boat>();
                if(boat)
                {
                    boat.AddLootForJake(this);
                }
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            GameObject gameObject = collider.gameObject;
            if(gameObject.name == "CatchSphereDetector")
            {
                Boat boat = gameObject.GetComponentInParent<Boat>();
                if(boat)
                {
                    boat.RemoveLootForJake(this);
                }
            }
        }
    }
}
