/*
 * Acts as a trigger volume that may summon the monster when the boat enters. On entry, a random
 * roll against the chance either does nothing or starts a countdown of random length. The
 * component's enabled flag is the countdown switch: Update runs only while it is on, and leaving
 * the trigger turns it off, which cancels the pending appearance. When the countdown ends, the
 * monster appears either at a fixed location or at a random clear point near the boat.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class KrakenSpawnArea : MonoBehaviour
    {
        [SerializeField]
        private Transform m_spawnAtLocation;
        [SerializeField]
        private MinMax m_spawnDistanceFromPlayer = new MinMax(15.0f, 20.0f);
        private int m_spawnLayerMask;
        private const float m_spawnWallDistanceCheck = 10.0f;
        private Collider[] m_colliderBuffer = new Collider[10];
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float m_percentageChanceToShowKraken = 0.5f;
        [SerializeField]
        private MinMax m_delayBeforeAppearing = new MinMax(5.0f, 10.0f);
        private float m_showTime;
        private float m_showTimer;
        private Collider m_collider;

        private void Awake()
        {
            gameObject.layer = LayerMask.NameToLayer("Trigger");
            m_spawnLayerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Destructible");
            m_collider = GetComponent<Collider>();
            if(m_collider != null)
            {
                m_collider.isTrigger = true;
            }
            // Disabled at start so Update does not count until the boat triggers it.
            enabled = false;
        }

        private void Update()
        {
            m_showTimer += UpdateManager.deltaTime;
            if(m_showTimer >= m_showTime)
            {
                ShowKraken();
                enabled = false;
            }
        }

        private void ShowKraken()
        {
            if(m_spawnAtLocation != null)
            {
                Singleton<Kraken>.Instance.Appear(m_spawnAtLocation.position);
                return;
            }

            int numAttempts = 0;
            Random rand = SelveNexGame.ATInstance.random;
            Vector3 boatPos = SelveNexGame.ATInstance.boat.transform.position;
            do
            {
                float distance = rand.Range(m_spawnDistanceFromPlayer);
                // insideUnitCircle returns a point inside the circle, not on its edge, so the
                // point can be closer than the drawn distance. For example, distance 18 with
                // sample (0.5, 0) lands 9 units away.
                Vector2 randomDir = rand.insideUnitCircle * distance;
                Vector3 spawnPoint = boatPos + new Vector3(randomDir.x, 0.0f, randomDir.y);
                // Points outside the area's axis-aligned bounds are rejected, which counts as a
                // failed attempt.
                if (m_collider != null && !m_collider.bounds.Contains(spawnPoint))
                {
                    numAttempts++;
                    continue;
                }

                // A point counts as clear when no Default or Destructible collider lies within 10
                // units.
                int numCollider = Physics.OverlapSphereNonAlloc(spawnPoint, m_spawnWallDistanceCheck, m_colliderBuffer, m_spawnLayerMask);
                if(numCollider == 0)
                {
                    Singleton<Kraken>.Instance.Appear(spawnPoint);
                    break;
                }
                else
                {
                    numAttempts++;
                }
            } while (numAttempts < 10);

            // If all ten attempts fail, the monster does not appear for this entry.
            enabled = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.CompareTag("Boat"))
            {
                float chance = SelveNexGame.ATInstance.random.Range(0.0f, 1.0f);
                // With the default 0.5, about half of the boat's entries start a countdown. A new
                // entry rerolls the delay and restarts the timer.
                if(chance <= m_percentageChanceToShowKraken)
                {
                    m_showTime = SelveNexGame.ATInstance.random.Range(m_delayBeforeAppearing);
                    m_showTimer = 0.0f;
                    enabled = true;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if(other.CompareTag("Boat"))
            {
                // Leaving before the delay ends stops Update, so the monster is never shown for
                // that visit.
                enabled = false;
            }
        }
    }
}
