/*
 * Keeps a list of AI pawns and creates new pawns from a habitat population's prefab. Pawns are
 * added and removed through Register and Unregister, and totalPawns reports that list's size.
 * Spawn packs its arguments into a SpawnEntry, and DoSpawn then instantiates the prefab under the
 * given parent. DoSpawn gives AIPawn instances their habitat, enables the NavMeshAgent, and
 * finally reports the pawn to the habitat.
 */
using UnityEngine;
using UnityEngine.AI;

using System.Collections.Generic;

using Sellaren.SelveNex;

namespace Sellaren {
    namespace SelveNex {
        public class PawnManager {
            // Exports
            internal int activePawns;
            /// <summary>
            /// Counts only what Register and Unregister have changed, so it follows those calls
            /// rather than the instantiations done here.
            /// </summary>
            internal int totalPawns { get { return m_pawns.Count; } }

            // Fields
            struct SpawnEntry {
                public Habitat.Population population;
                public Vector3 position;
                public Quaternion rotation;
                public Transform transform;
                public Habitat habitat;
                public SpawnEntry(Habitat.Population population, Vector3 position, Quaternion rotation, Transform transform, Habitat habitat) {
                    this.population = population;
                    this.position = position;
                    this.rotation = rotation;
                    this.transform = transform;
                    this.habitat = habitat;
                }
            }

            /// <summary>
            /// The capacity of 100 only presizes the list, and more pawns can still register.
            /// </summary>
            List<ATAIPawn> m_pawns = new List<ATAIPawn>(100);

            public PawnManager() {
            }

            internal void Update() {

            }

            internal void Register(ATAIPawn pawn) {
                // Duplicates are not checked, so registering the same pawn twice adds two entries,
                // and one Unregister removes only the first of them.
                m_pawns.Add(pawn);
            }

            internal void Unregister(ATAIPawn pawn) {
                m_pawns.Remove(pawn);
            }

            internal void Spawn(Habitat.Population population, Vector3 position, Quaternion rotation, Transform transform, Habitat habitat) {
                DoSpawn(new SpawnEntry(population, position, rotation, transform, habitat));
            }

            void DoSpawn(SpawnEntry spawnEntry) {
                // The new pawn is placed at the entry's position and rotation as a child of the
                // entry's transform.
                Pawn pawn = GameObject.Instantiate(spawnEntry.population.prefab, spawnEntry.position, spawnEntry.rotation, spawnEntry.transform);
                // Only AIPawn instances get a habitat reference, and other Pawn types skip this
                // step.
                if (pawn is AIPawn) {
                    (pawn as AIPawn).habitat = spawnEntry.habitat;
                }

                // The prefab must carry a NavMeshAgent, because the result is used without a null
                // check.
                NavMeshAgent agent = pawn.GetComponent<NavMeshAgent>();
                agent.enabled = true;

                // The habitat is told last, so it receives a pawn that already has its habitat set
                // and its agent enabled.
                spawnEntry.habitat.OnPawnSpawn(pawn, spawnEntry.population);
            }
        }
    }
}
