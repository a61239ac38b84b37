/*
 * Runs a single sea monster that emerges near the player's boat, turns to face it, takes a limited
 * number of hits and then submerges. The State field drives the cycle: Appear moves Hidden to
 * Emerging, FinishEmerge moves to Idle, Disappear moves Idle to Submerging, and FinishSubmerge
 * returns to Hidden. In Idle, DoUpdate submerges the monster when it has been up too long or the
 * boat is too far or too close. Damage is saved to playerProgress after every hit, so health
 * carries over between appearances and sessions. Music moves from its start to a loop component to
 * an end component and then stops as the states change.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class Kraken : Singleton<Kraken>
    {
        private enum State
        {
            Hidden,
            Emerging,
            Idle,
            Submerging,
        }

        [SerializeField]
        private float m_emergeForce = 50.0f;
        [SerializeField]
        private float m_maxDespawnDistanceFromPlayer = 200.0f;
        /// <summary>
        /// Squared distances are compared against sqrMagnitude, which avoids a square root every
        /// frame.
        /// </summary>
        private float m_maxDespawnDistanceFromPlayerSqr;
        [SerializeField]
        private float m_minDespawnDistanceFromPlayer;
        private float m_minDespawnDistanceFromPlayerSqr;
        [SerializeField]
        private float m_turnSpeed = 45.0f;
        [SerializeField]
        private Boat m_playerBoat;
        [SerializeField]
        private KrakenHealthBar m_healthBar;
        [SerializeField]
        private float m_maxAppearTime = 10.0f;
        private float m_maxAppearTimer;
        [SerializeField]
        private float m_maxHealth = 1000.0f;
        private float m_currentHealth;
        [SerializeField]
        private float m_damagePerHit = 100.0f;
        private int m_numberOfHitsTaken;
        [SerializeField]
        private int m_maxNumHitsTakenBeforeSubmerge = 3;
        [SerializeField]
        private TriggerEvent m_onDeathEvent;

        [SerializeField]
        private string m_sndKrakenMusicEvent;
        private int m_sndKrakenMusicEventID;
        [SerializeField]
        private string m_sndKrakenMusicLoopComponent;
        [SerializeField]
        private string m_sndKrakenMusicEndComponent;

        /// <summary>
        /// Cleared after each hit and set again by FinishHit or FinishEmerge, so one hit counts per
        /// reaction animation.
        /// </summary>
        private bool m_canTakeDamage;
        private Vector3 m_emergePoint;
        private Kraken.State m_state;
        private Rigidbody m_rigidbody;
        private Animator m_animator;
        private int m_animHitID = Animator.StringToHash("Hit");
        private int m_animHitAndSubmergeID = Animator.StringToHash("HitAndSubmerge");
        private int m_animSubmergeID = Animator.StringToHash("Submerge");
        private const float m_colliderRadius = 9f;
        private Collider[] m_colliderBuffer = new Collider[5];
        private int m_playerLayerMask;
        private QuestObjective m_questObjective;

        public float MaxHealth
        {
            get { return m_maxHealth; }
        }

        public float CurrentHealth
        {
            get { return m_currentHealth; }
        }

        public bool IsAlive
        {
            get { return m_currentHealth > 0; }
        }

        protected override void Awake()
        {
            base.Awake();

            m_rigidbody = GetComponent<Rigidbody>();
            m_animator = GetComponent<Animator>();
            m_playerLayerMask = 1 << LayerMask.NameToLayer("Player");

            m_sndKrakenMusicEventID = Fabric.EventManager.GetIDFromEventName(m_sndKrakenMusicEvent);

            m_maxDespawnDistanceFromPlayerSqr = m_maxDespawnDistanceFromPlayer * m_maxDespawnDistanceFromPlayer;
            m_minDespawnDistanceFromPlayerSqr = m_minDespawnDistanceFromPlayer * m_minDespawnDistanceFromPlayer;

            m_currentHealth = m_maxHealth;
            // The bar is set up here with full health; LoadProgress corrects it once the saved
            // damage is known.
            m_healthBar.Setup(this);
            m_questObjective = GetComponent<QuestObjective>();
            // The object starts inactive and stays hidden until Appear activates it.
            gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();

            // If progress is still loading, the handler subscribes and then unsubscribes itself on
            // first call, so the saved health is applied exactly once.
            if(!SelveNexGame.ATInstance.playerProgress.isLoaded)
            {
                SelveNexGame.ATInstance.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
            }
            else
            {
                LoadProgress();
            }
        }

        private void OnPlayerProgressLoaded()
        {
            SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
            LoadProgress();
        }

        private void LoadProgress()
        {
            // For example, max 1000 with 300 health lost saved gives 700.
            m_currentHealth = m_maxHealth - SelveNexGame.ATInstance.playerProgress.krakenHealthLost;
            m_healthBar.SetupHealth();
        }

        private void OnAnimatorMove()
        {
            if(m_rigidbody != null)
            {
                // Root-motion movement from the animation is applied through the rigidbody, so the
                // rigidbody's constraints still limit it.
                m_rigidbody.MovePosition(m_rigidbody.position + m_animator.deltaPosition);
            }
        }

        public void Appear(Vector3 appearPoint)
        {
            // Start is deferred while the object is inactive, so read saved health here first.
            if(m_state == State.Hidden && SelveNexGame.ATInstance.playerProgress.isLoaded)
            {
                LoadProgress();
            }

            // A dead monster never reappears, and a call while it is already up is ignored.
            if(m_state != State.Hidden || !IsAlive)
            {
                return;
            }

            m_emergePoint = appearPoint;
            transform.position = appearPoint;
            if(m_playerBoat != null)
            {
                transform.LookAt(m_playerBoat.transform);
                // Only the yaw is kept, so the monster stays upright even if the boat is higher or
                // lower.
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }
            // All movement and rotation is frozen while it emerges; Hit later loosens this to
            // allow horizontal movement only.
            m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            gameObject.SetActive(true);

            if (m_questObjective)
            {
                Singleton<InGameUI>.Instance.ExplorationHUD.Compass.RegisterQuest(m_questObjective);
            }

            m_state = State.Emerging;
            m_numberOfHitsTaken = 0;
            Singleton<MusicSystemController>.Instance.PlayMusicEvent(m_sndKrakenMusicEventID);
        }

        private void CheckForPlayer()
        {
            if(m_playerBoat == null)
            {
                return;
            }

            int numColliders = Physics.OverlapSphereNonAlloc(m_emergePoint, 9f, m_colliderBuffer, m_playerLayerMask);
            if(numColliders != 0)
            {
                Vector3 pos = transform.position;
                pos.y = 0;
                Vector3 boatPos = m_playerBoat.transform.position;
                boatPos.y = 0;

                // Heights are zeroed, so the boat is pushed horizontally away from the monster. If
                // the two share the same horizontal position, normalized returns zero and no force
                // is applied.
                Vector3 dir = (boatPos - pos).normalized;
                m_playerBoat.ApplyForce(dir * m_emergeForce);
            }
        }

        public override void DoUpdate()
        {
            if(m_playerBoat != null)
            {
                TurnToFaceBoat();
            }

            switch (m_state)
            {
                case State.Hidden:
                    break;
                case State.Emerging:
                    break;
                case State.Idle:
                    // The timer is reset in FinishEmerge, so it counts only Idle time. With the
                    // defaults, the monster submerges after 10 seconds or when the boat is 200 or
                    // more units away (squared 40000). With min distance left at 0, the close
                    // check fires only at exactly zero distance.
                    m_maxAppearTimer += UpdateManager.deltaTime;
                    if(m_maxAppearTimer >= m_maxAppearTime)
                    {
                        Disappear(false);
                    }
                    else if(m_playerBoat != null)
                    {
                        float distFromPlayerSqr = (m_playerBoat.transform.position - transform.position).sqrMagnitude;
                        if (distFromPlayerSqr >= m_maxDespawnDistanceFromPlayerSqr || distFromPlayerSqr <= m_minDespawnDistanceFromPlayerSqr)
                        {
                            Disappear(false);
                        }
                    }
                    break;
                case State.Submerging:
                    break;
            }
        }

        private void TurnToFaceBoat()
        {
            Vector3 dir = m_playerBoat.transform.position;
            dir.y = transform.position.y;
            dir = dir - transform.position;
            // The boat's height is flattened to the monster's, so only yaw changes. Turning stops
            // within one degree and is limited to turnSpeed times deltaTime per frame, for example
            // 45 × 0.02 = 0.9 degrees. A zero direction gives angle 0 and skips LookRotation.
            if(Vector3.Angle(transform.forward, dir) > 1.0f)
            {
                Quaternion targetRot = Quaternion.LookRotation(dir);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, m_turnSpeed * UpdateManager.deltaTime);
            }
        }

        public void Disappear(bool beenHit)
        {
            // The compass marker is removed before the state check, so it is removed even when the
            // call does not submerge the monster.
            if (m_questObjective)
            {
                Singleton<InGameUI>.Instance.ExplorationHUD.Compass.DeRegisterQuest(m_questObjective);
            }

            if (m_state != State.Idle)
            {
                return;
            }

            m_animator.SetTrigger(beenHit ? m_animHitAndSubmergeID : m_animSubmergeID);
            m_state = State.Submerging;
            Singleton<MusicSystemController>.Instance.SwitchMusicComponent(m_sndKrakenMusicEventID, m_sndKrakenMusicEndComponent);
        }

        public void Hit()
        {
            if(m_state != State.Idle || !m_canTakeDamage)
            {
                return;
            }

            m_numberOfHitsTaken++;
            m_currentHealth -= m_damagePerHit;
            m_healthBar.OnHit();
            m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            // With the defaults (1000 health, 100 per hit, 3 hits per appearance), each appearance
            // ends after three hits, and the tenth hit overall kills it. Either way, the
            // hit-and-submerge animation plays instead of the plain hit.
            if(!IsAlive || m_numberOfHitsTaken >= m_maxNumHitsTakenBeforeSubmerge)
            {
                Disappear(true);
            }
            else
            {
                m_animator.SetTrigger(m_animHitID);
            }

            // Damage is stored as health lost and saved right away, so LoadProgress can rebuild
            // the current health.
            SelveNexGame.ATInstance.playerProgress.krakenHealthLost = m_maxHealth - m_currentHealth;
            SelveNexGame.ATInstance.playerProgress.Save();
            m_canTakeDamage = false;
        }

        private void FinishEmerge()
        {
            m_maxAppearTimer = 0;
            m_state = State.Idle;
            m_canTakeDamage = true;
            Singleton<MusicSystemController>.Instance.SwitchMusicComponent(m_sndKrakenMusicEventID, m_sndKrakenMusicLoopComponent);
        }

        private void FinishSubmerge()
        {
            gameObject.SetActive(false);
            m_state = State.Hidden;
            Singleton<MusicSystemController>.Instance.StopMusicEvent(m_sndKrakenMusicEventID);

            // The death event fires only once the dead monster has fully submerged.
            if(!IsAlive && m_onDeathEvent != null)
            {
                m_onDeathEvent.Trigger(null, gameObject);
            }
        }

        private void FinishHit()
        {
            m_canTakeDamage = true;
        }
    }
}
