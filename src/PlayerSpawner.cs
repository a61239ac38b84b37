/*
 * Spawns the player through Game, either when triggered or after the delay started by
 * AllowPlayerSpawn, then plays the spawn effects at the pawn's position and raises OnSpawn. It
 * registers itself with Game in Awake and unregisters in OnDestroy.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren
{
    public class PlayerSpawner : Spawner
    {
        public float delay = 1;

        [SerializeField]
        private float m_spawnBeamVFXHeightOffset = 20f;
        
        public delegate void SpawnHandler(Pawn pawn);
        public event SpawnHandler OnSpawn;

        protected override void Awake()
        {
            base.Awake();
           
			Game.Instance.RegisterSpawner(this);
        }

        public void AllowPlayerSpawn()
        {
            // A negative delay turns off this timed spawn.
            if (delay >= 0)
            {
                StartCoroutine(StartSpawnCountdown(delay));
            }
        }
        
        IEnumerator StartSpawnCountdown(float delay)
        {
            yield return new WaitForSeconds(delay);
            Spawn();
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            Spawn();
        }

        public void Spawn()
        {
            var pawn = Game.Instance.SpawnPlayer(this);
			// When SpawnPlayer returns null, no effects play and OnSpawn is not raised.
			if(pawn != null)
			{
				ActivateVFX(pawn.transform.position);

                if (OnSpawn != null)
                    OnSpawn(pawn);
			}
        }

        protected override void CreateSpawnBeamVFX(Vector3 spawnPosition)
        {
            // Lifts the beam effect m_spawnBeamVFXHeightOffset units above the spawn point, 20 by
            // default.
            base.CreateSpawnBeamVFX(spawnPosition + Vector3.up * m_spawnBeamVFXHeightOffset);
        }

        protected override void OnDestroy()
        {
            Game.Instance.UnregisterSpawner(this);

           base.OnDestroy();
        }
    }
}
