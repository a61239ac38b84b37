/*
 * Base class for spawners. Awake builds a raycast mask that ignores the Trigger, DeathBox and
 * PlayerCollider layers, caches the transform and game object, can move the spawner onto the
 * ground below it, and resolves the spawn sound name to a Fabric event ID. ActivateVFX later runs
 * the overridable beam hook and posts that sound on this object.
 */
using UnityEngine;
using Fabric;
using UnityEngine.Serialization;

namespace Sellaren
{
    public abstract class Spawner : TriggerEvent
    {
        [System.NonSerialized] public Vector3 groundPosition;
        public bool snapToGround = true;
        [SerializeField] private float offsetFromGround = 0.25f;

        [SerializeField][FormerlySerializedAs("spawnSndEvnt")] private string m_sndSpawnEvent;
        private int m_sndSpawnEventHash = 0;

        /// <summary>
        /// Filled in Awake, so both are null until base Awake has run.
        /// </summary>
        [System.NonSerialized] public Transform cachedTransform;
        [System.NonSerialized] public GameObject cachedGameObject;

        private int m_layerMask;

        protected override void Awake()
        {
            base.Awake();

            // Inverting the three layer bits lets the rays hit every other layer.
            m_layerMask = ~(1 << LayerMask.NameToLayer("Trigger") | 
                            1 << LayerMask.NameToLayer("DeathBox") | 
                            1 << LayerMask.NameToLayer("PlayerCollider"));

            cachedTransform = GetComponent<Transform>();
            cachedGameObject = gameObject;

            // The hit is checked first so the spawner only moves when ground lies within 50 units
            // below; otherwise GetGroundPosition would return the world origin.
            if (snapToGround && Physics.Raycast(cachedTransform.position + Vector3.up, Vector3.down, 50f, m_layerMask))
                cachedTransform.position = GetGroundPosition() + (Vector3.up * offsetFromGround);

            m_sndSpawnEventHash = Fabric.EventManager.GetIDFromEventName(m_sndSpawnEvent);
        }

        protected Vector3 GetGroundPosition()
        {
            var hit = new RaycastHit();
            // The ray starts 1 unit above the spawner and reaches 50 units down; with no hit it
            // returns the world origin.
            if (Physics.Raycast(cachedTransform.position + Vector3.up, Vector3.down, out hit, 50f, m_layerMask))
            {
                return hit.point;
            }

            return Vector3.zero;
        }

        protected virtual void CreateSpawnBeamVFX(Vector3 spawnPosition) { }

        internal void ActivateVFX(Vector3 spawnPos)
        {
            CreateSpawnBeamVFX(spawnPos);

            // A zero ID skips posting the sound.
            if(m_sndSpawnEventHash != 0)
                Fabric.EventManager.Instance.PostEvent(m_sndSpawnEventHash, EventAction.PlaySound, null, cachedGameObject);
        }
    }
}
