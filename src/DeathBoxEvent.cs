/*
 * Kills or despawns the Pawn owning the collider that triggered it, depending on m_deSpawn.
 */
using System;
using UnityEngine;

namespace Sellaren
{
    [RequireComponent(typeof(EventTrigger))]
    public class DeathBoxEvent : TriggerEvent
    {
        [Tooltip("Despawn instead of dying")]
        [SerializeField]
        private bool m_deSpawn;
        [SerializeField]
        [MinMaxLimit(0f, 5f)]
        private MinMax m_deSpawnDelay = new MinMax(0f, 2f);

        public override void Trigger(Collider collider, GameObject sender)
        {
            // Searching upward from the collider's object lets colliders on child objects still
            // find their Pawn; with no Pawn nothing happens.
            var pawn = collider.gameObject.GetComponentInParent<Pawn>();
            if (m_deSpawn)
            {
                // Pawns already despawning are skipped, so no second delayed despawn starts; the
                // delay is random between m_deSpawnDelay's min and max.
                if (pawn != null && !pawn.isDeSpawning)
                {
                    StartCoroutine(pawn.DelayedDeSpawn(Singleton<Game>.Instance.random.Range(m_deSpawnDelay.min, m_deSpawnDelay.max)));
                }
            }
            else
            {
                if (pawn != null)
                {
                    pawn.Hurt(1000f, true, null, -1, false, false, false, false);
                }
            }
        }
    }
}
