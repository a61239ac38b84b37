/*
 * Spawns pooled loot at random spots around this object when something tagged "Boat" enters its
 * trigger, and refills it according to how long the boat has been away. Start sets up the shared
 * pool and the seeded generator only when the LootPool singleton exists, and both trigger handlers
 * do nothing otherwise. OnTriggerEnter works out how many pieces to add and passes the count to
 * SpawnLoot. SpawnLoot picks regular or side-quest spawning, and every spawned piece is recorded
 * in m_MyLoot. DestroyLootPrefab later removes a piece and returns it to the pool, and OnDestroy
 * returns whatever is left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SeaLootArea : MonoBehaviour
    {
        [SerializeField] private SphereCollider m_SpawnArea;
        private LootPool m_lootPool;
        /// <summary>
        /// Loot taken from the pool by this area and not yet handed back; its count is subtracted
        /// from each refill target, so a refill only tops the area up.
        /// </summary>
        private List<SeaLoot> m_MyLoot = new List<SeaLoot>();
        private int m_numTypesPool;

        [SerializeField] private int m_NumberOfLootToSpawn;
        [SerializeField] private int m_ProbabilityOfItem;
        [SerializeField] private ATItemsManager.ItemsList[] m_ItemsToReward;
        [SerializeField] private int m_MinDoshReward;
        [SerializeField] private int m_MaxDoshReward;
        [SerializeField] private bool m_SideQuestFishArea;

        //time left area
        private float m_LastTimeLeft;

        //time between triggers before new respawn being started, 
        [SerializeField] private float m_TimeToFullRespawn;
        [SerializeField] private float m_MinTimeToRespawn;

        private bool m_boatInArea;
        private Random m_rand;
        private bool m_neverRespawn;

        private void Start()
        {
            if (Singleton<LootPool>.HasInstance)
            {
                // Starting one full respawn period in the past means the first entry at any time
                // of zero or later gives a multiplier of 1, so the full count spawns.
                m_LastTimeLeft = -m_TimeToFullRespawn;
                // Two fewer than the enum's member count; this is the upper bound for the random
                // regular type picked in SpawnLoot.
                m_numTypesPool = System.Enum.GetNames(typeof(LootPool.ObjectType)).Length - 2;
                int seed = (int)UpdateManager.time;
                m_rand = new Random(seed);
                m_neverRespawn = false;
                m_lootPool = Singleton<LootPool>.Instance;
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < m_MyLoot.Count; ++i)
            {
                SeaLoot currentLoot = m_MyLoot[i];
                if (currentLoot != null)
                {
                    // Each piece goes back under the type recorded when it was spawned.
                    m_lootPool.ReturnToPool((int)currentLoot.poolType, currentLoot);
                }
            }

            m_MyLoot.Clear();
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (Singleton<LootPool>.HasInstance)
            {
                GameObject gObj = collider.gameObject;
                // m_boatInArea ignores further entries until an exit clears it, and m_neverRespawn
                // blocks every entry after a one-shot spawn.
                if (!m_neverRespawn && !m_boatInArea && gObj.CompareTag("Boat"))
                {
                    // A negative respawn time makes the area one-shot: it fills once to the full
                    // count and never refills.
                    if (m_TimeToFullRespawn < 0.0f)
                    {
                        m_neverRespawn = true;
                        SpawnLoot(m_NumberOfLootToSpawn - m_MyLoot.Count);
                    }
                    else
                    {
                        float timeInterval = UpdateManager.time - m_LastTimeLeft;
                        if (timeInterval > m_MinTimeToRespawn)
                        {
                            // Refill scales with time away. For example, with 10 pieces, a 60
                            // second full respawn, 30 seconds away and 2 pieces still out, the
                            // multiplier is 0.5, the target is 5 and 3 spawn.
                            float fNumLootMultiplier = Mathf.Min(timeInterval / m_TimeToFullRespawn, 1.0f);
                            int numLootToSpawn = (int)(m_NumberOfLootToSpawn * fNumLootMultiplier) - m_MyLoot.Count;
                            if (numLootToSpawn > 0)
                            {
                                SpawnLoot(numLootToSpawn);
                            }
                        }
                    }

                    m_boatInArea = true;
                }
            }
        }
        
        private void OnTriggerExit(Collider collider)
        {
            if (Singleton<LootPool>.HasInstance)
            {
                GameObject gObj = collider.gameObject;
                if (m_boatInArea && gObj.CompareTag("Boat"))
                {
                    // This leave time is what the next entry measures its refill interval from.
                    m_LastTimeLeft = UpdateManager.time;
                    m_boatInArea = false;
                }
            }
        }

        private void SpawnLoot(int numLootToSpawn)
        {
            for (int i = 0; i < numLootToSpawn; ++i)
            {
                if (m_SideQuestFishArea)
                {
                    SpawnSideQuestPrefab();
                }
                else
                {
                    int type = m_rand.Range(0, m_numTypesPool);
                    SpawnLootPrefab(type);
                }
            }
        }

        private void SpawnLootPrefab(int typeOfPrefab)
        {
            // Picks a point in a horizontal circle of the collider's radius and sinks it 1 to 2
            // units below this object.
            Vector2 randomPosInCircleArea = m_rand.insideUnitCircle * m_SpawnArea.radius;
            Vector3 spawnPos = transform.position;
            spawnPos.x += randomPosInCircleArea.x;
            spawnPos.z += randomPosInCircleArea.y;
            spawnPos.y -= m_rand.Range(1.0f, 2.0f);

            SeaLoot loot = m_lootPool.GetFromPool(typeOfPrefab, spawnPos, true);
            if (loot)
            {
                // m_ProbabilityOfItem is compared as a percentage against the random value times
                // 100. When it fails, or no items are listed, a dosh amount between the min and
                // max is set instead.
                if (m_ItemsToReward.Length > 0 && m_rand.value * 100 < m_ProbabilityOfItem)
                {
                    loot.SetRewards(0, m_ItemsToReward[m_rand.Range(0, m_ItemsToReward.Length)]);
                }
                else
                {
                    loot.SetRewards(m_rand.Range(m_MinDoshReward, m_MaxDoshReward));
                }
    
                // The recorded type lets OnDestroy return the piece to the matching pool.
                loot.poolType = (LootPool.ObjectType)typeOfPrefab;
                loot.parentArea = this;
                FloatingObject FP = loot.gameObject.GetComponent<FloatingObject>();
                if (FP != null)
                {
                    FP.initialized = true;
                }

                m_MyLoot.Add(loot);
            }
        }

        private void SpawnSideQuestPrefab()
        {
            Vector2 randomPosInCircleArea = m_rand.insideUnitCircle * m_SpawnArea.radius;
            Vector3 spawnPos = transform.position;
            spawnPos.x += randomPosInCircleArea.x;
            spawnPos.z += randomPosInCircleArea.y;
            // Side-quest loot sits at a fixed 3 units below the area instead of a random depth.
            spawnPos.y -= 3.0f;
            SeaLoot loot = m_lootPool.GetSideQuestFromPool(spawnPos, true);
            if (loot)
            {
                // Recorded as Fish, so OnDestroy returns side-quest loot under that pool type.
                loot.poolType = LootPool.ObjectType.Fish;
                loot.SetSideQuestObject();
                loot.parentArea = this;
                FloatingObject FP = loot.gameObject.GetComponent<FloatingObject>();
                if (FP != null)
                {
                    FP.initialized = true;
                }

                m_MyLoot.Add(loot);
            }
        }

        public void DestroyLootPrefab(SeaLoot loot, int key)
        {
            // Removing the piece before returning it keeps it out of later refill counts and out
            // of the OnDestroy loop; key selects which pool receives it.
            m_MyLoot.Remove(loot);
            m_lootPool.ReturnToPool(key, loot);
        }
    }
}
