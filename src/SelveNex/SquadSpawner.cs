/*
 * Fills the required CombatSquad with randomly chosen enemies once player progress has loaded. The
 * last squad level whose quest is completed decides how many enemies spawn and which variants they
 * may use. SpawnEnemies instantiates the prefabs, places each one on a distinct spawn location and
 * hands it to CombatSquad.AddToSquad.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex {
	[RequireComponent(typeof(CombatSquad))]
	public class SquadSpawner : MonoBehaviour {
		[System.Serializable]
		private class EnemyLevel {
			public ATAIPawn pawnRef;
			public string[] enemyVariants = new string[] {};
		}
		[System.Serializable]
		private class SquadLevel {
			[FormerlySerializedAs("activeOnQuest")]
			public Quest activeAfterQuest;
			public int numberOfEnemies;
			public EnemyLevel[] enemyLevels = new EnemyLevel[] {};
		}
		[SerializeField]
		private ATAIPawn[] m_prefabsToSpawn;
		[SerializeField]
		private SquadLevel[] m_squadLevels;
		[SerializeField]
		private Transform[] m_spawnLocations;
		[SerializeField]
		private bool m_isAmbush;

		// Private Variables

		private CombatSquad m_squad;

		private void Awake() {
			m_squad = GetComponent<CombatSquad>();
		}

		private void Start() {
			PlayerProgress progress = SelveNexGame.ATInstance.playerProgress;
			// Spawning depends on the quest log, so it waits for the load event when progress is
			// not ready yet.
			if(!progress.isLoaded) {
				progress.OnLoadComplete += OnLoadComplete;
				return;
			}
			SetupSpawner();
		}

		void OnLoadComplete() {
			SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnLoadComplete;
			SetupSpawner();
		}

		void SetupSpawner() {
			QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
			int squadLevelToSpawn = -1;
			int numberOfSquadLevels = m_squadLevels.Length;
			// Later levels overwrite earlier ones. For example, if the quests of levels 0 and 2
			// are completed, level 2 is spawned.
			for(int i = 0; i < numberOfSquadLevels; i++) {
				if(questLog.HasCompletedQuest(m_squadLevels[i].activeAfterQuest)) {
					squadLevelToSpawn = i;
				}
			}
			// If no level's quest is completed, no enemies spawn.
			if(squadLevelToSpawn < 0) {
				return;
			}
			SpawnEnemies(squadLevelToSpawn);
		}

		private void SpawnEnemies(int level) {
			int numToSpawn = m_squadLevels[level].numberOfEnemies;
			int numUniquePawns = m_prefabsToSpawn.Length;
			int numSpawnLocations = m_spawnLocations.Length;
			// The locations are copied so they can be removed as they are used without touching
			// the serialized array.
			List<Transform> availableSpawnLocations = new List<Transform>(m_spawnLocations.Length);
			for(int i = 0, l = numSpawnLocations; i < l; i++) {
				availableSpawnLocations.Add(m_spawnLocations[i]);
			}
			Random rng = Singleton<Game>.Instance.random;
			int spawnIndex;
			for(int i = 0; i < numToSpawn; i++) {
				spawnIndex = rng.Range(0, numUniquePawns);
				ATAIPawn pawn = Instantiate(m_prefabsToSpawn[spawnIndex]);
				pawn.transform.parent = this.transform;
				PawnCustomization pawnVariance = pawn.GetComponent<PawnCustomization>();
				if(pawnVariance != null) {
					// The prefab index also selects the entry in enemyLevels, so enemyLevels must
					// line up with m_prefabsToSpawn.
					int randomVariation = rng.Range(0, m_squadLevels[level].enemyLevels[spawnIndex].enemyVariants.Length);
					string variant = m_squadLevels[level].enemyLevels[spawnIndex].enemyVariants[randomVariation];
					pawnVariance.SetID(variant);
					pawn.SetPawnInfoID(variant);
				}
				spawnIndex = rng.Range(0, availableSpawnLocations.Count);
				pawn.transform.position = availableSpawnLocations[spawnIndex].position;
				pawn.transform.rotation = availableSpawnLocations[spawnIndex].rotation;
				pawn.SetSpawnPositionAndRotation(availableSpawnLocations[spawnIndex]);
				// Ambush pawns stay at their spawn point rather than wandering, but they can still
				// chase.
				pawn.canWander = !m_isAmbush;
				pawn.canChase = true;
				m_squad.AddToSquad(pawn);
				// Each location is removed once used, so no two pawns share one, and
				// numberOfEnemies must not exceed the number of spawn locations.
				availableSpawnLocations.RemoveAt(spawnIndex);
			}
		}
	}
}
