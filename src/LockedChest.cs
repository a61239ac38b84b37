/*
 * Implements a breakable treasure chest as a small state machine (Disabled, Idle, Shaken, Opened)
 * run through ChangeState. InitLookout must be called before the chest can react: it caches the
 * Animator and moves the state from its default of Disabled to Idle. Hurt resolves which player
 * pawn dealt the hit and passes it to Attack. Marceline's hits lower the hit points, and any other
 * attacker only shakes the chest for a couple of seconds, which DoUpdate times out. When the hit
 * points reach zero, the chest removes its mini-map marker, opens, grants its rewards, saves
 * through its PirateLookout and saves player progress. LoadState restores the opened or closed
 * look from saved data.
 */
using UnityEngine;
using System;
using Sellaren.SelveNex;

namespace Sellaren
{
    public class LockedChest : BaseObject, IDestructible, ISavable
    {
        //
        // Fields
        //
        [UnityEngine.SerializeField]
        private bool m_isInSecondLevel;
        [SerializeField]
        private ParticleSystem m_rewardParticles;

        /// <summary>
        /// Serves as both the save key returned by GetID and the key for the chest's tracked-object
        /// UI events.
        /// </summary>
        [SerializeField]
        [UniqueIdentifier]
        private string uniqueId = string.Empty;

        /// <summary>
        /// Legal moves are enforced in ChangeState: Disabled goes only to Idle, Idle goes to Opened
        /// or Shaken, Shaken goes only back to Idle, and Opened has no way out. Disabled is the
        /// default value of m_state because it is the first member.
        /// </summary>
        private enum ChestStates
        {
            Disabled, 
            Idle,
            Shaken,
            Opened
        }
        private enum AbilityRewardTypes
        {
            None,
            Ability1,
            Ability2,
            Ability3
        }

        // Back-stuff
        [SerializeField]
        private int m_hp = 1;
        private ChestStates m_state;
        /// <summary>
        /// Set only by RegisterInMap, so opening the chest sends the remove-marker event only if a
        /// marker was registered.
        /// </summary>
        private bool m_isCurrentlyTracking;
        private Animator m_animator;
        private readonly int m_animOpenID = Animator.StringToHash("Open");
        private readonly int m_animShakenID = Animator.StringToHash("Shaken");
        /// <summary>
        /// Counts down from m_shakeTime in DoUpdate while the chest is Shaken.
        /// </summary>
        private float m_timer;
        private const float m_shakeTime = 2;
        /// <summary>
        /// Parent position captured when shaking starts and written back when the chest returns to
        /// Idle, so any displacement of the parent during the shake is undone.
        /// </summary>
        private Vector3 m_originalPos;

        /// <summary>
        /// Handed to playerProgress.Reward when the chest is opened.
        /// </summary>
        [SerializeField] private Sellaren.SelveNex.Reward[] m_rewards = new Sellaren.SelveNex.Reward[0];
        /// <summary>
        /// Assigned by InitLookout; Start and GrantRewards log an error when it is still null.
        /// </summary>
        private Sellaren.SelveNex.PirateLookout m_lookout = null;

        //
        // SaveGameData Implementation
        public string GetID()
        {
            // With no generated ID, the fallback joins the object name and instance ID, for
            // example "Chest_-1234".
            if (uniqueId == string.Empty)
            {
                Debug.LogError("[FIX!!!] Empty Unique ID for ISavable LockedChest " + this.name + "\nGo to editor and hit the \"Generate\" button in the UniqueID", this);
                return this.name + "_" + this.GetInstanceID();
            }
            return uniqueId;
        }
        /// <summary>
        /// Inits the unique identifier if empty
        /// </summary>
        /// <param name="forced">If set to <c>true</c> will always change the ID even if there is a valid one.</param>
        /// <returns><c>true</c> if a new ID was generated</returns>
        public bool InitUniqueID(bool forced = false)
        {
            // Passing forced replaces even a non-empty ID with a fresh GUID.
            if (uniqueId == string.Empty || forced)
            {
                System.Guid guid = Guid.NewGuid();
                uniqueId = guid.ToString();
                return true;
            }
            return false;
        }

        //
        // MonoBehaviour Methods
        //
        protected override void Start ()
        {
            base.Start ();
            // A disabled component is taken out of the UpdateManager so that DoUpdate is not
            // called for it.
            if (!enabled)
            {
                Singleton<UpdateManager>.Instance.UnregisterUpdate (this);
            }

            if(m_lookout == null)
            {
                Debug.LogError("[FIX!!!] NEED TO ADD A PIRATELOOKOUT TO " + this.transform.parent.name, this.transform.parent); 
            }
        }

        public void InitLookout(PirateLookout lookout)
        {
            // Without this call m_animator stays null and m_state stays Disabled, so Attack
            // ignores every hit. AlwaysAnimate keeps the Animator running even when the chest is
            // off-screen.
            m_animator = GetComponent<Animator>();
            m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            m_state = ChestStates.Idle;
            m_lookout = lookout;
        }

        public override void DoUpdate ()
        {
            // Only Shaken is timed: once m_shakeTime (2 seconds) of UpdateManager.deltaTime has
            // elapsed, the chest returns to Idle.
            switch (m_state)
            {
                case ChestStates.Shaken:
                    m_timer -= UpdateManager.deltaTime;
                    if (m_timer <= 0)
                    {
                        ChangeState(ChestStates.Idle);
                    }
                break;
            }
        }

        //
        // Methods
        //
        private void ChangeState(ChestStates newState)
        {
            // A request for the current state, or for any move not listed below, is silently
            // ignored. Opened has no case, so it is final.
            if(m_state != newState)
            {
                switch (m_state)
                {
                    case ChestStates.Disabled:
                        //Once enabled can only go back to Idle
                        if(newState == ChestStates.Idle)
                        {
                            m_state = newState;
                            // Leaving Disabled also reactivates the GameObject.
                            gameObject.SetActive(true);
                        }
                        break;
                    case ChestStates.Idle:
                        //Idle can change to Opened or Shaken
                        if(newState == ChestStates.Opened)
                        {
                            m_state = newState;
                            m_animator.SetBool(m_animOpenID, true);
                        } 
                        else if(newState == ChestStates.Shaken)
                        {
                            m_state = newState;
                            m_animator.SetBool(m_animShakenID, true);
                            m_originalPos = transform.parent.transform.position;
                            m_timer = m_shakeTime;
                        }
                        break;
                    case ChestStates.Shaken:
                        //only other state that can be set is back to Idle
                        if (newState == ChestStates.Idle)
                        {
                            m_state = newState;
                            m_animator.SetBool(m_animShakenID, false);
                            transform.parent.transform.position = m_originalPos; 
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the hit points onto a state: above zero gives Idle, and zero or less gives Opened.
        /// The request takes effect only from a state that allows it, so Opened is reached only
        /// from Idle.
        /// </summary>
        private void Activate()
        {
            if (IsAlive())
            {
                ChangeState(ChestStates.Idle);
            }
            else
            {
                ChangeState(ChestStates.Opened);
            }
        }
        
        //
        // IDestructible Methods
        //
        private bool Attack(ATPlayerPawn.PlayerType attacker, int damage)
        {
            // Prevent from doing anything visible by Marceline when new state is Opened
            if (m_state != ChestStates.Idle)
            {
                // Shaken and Opened chests ignore every hit, including Marceline's, until a shake
                // has timed out back to Idle.
                return false;
            }
            // If Marceline hurt it
            if (attacker == ATPlayerPawn.PlayerType.Marceline)
            {
                // Damage arrives truncated from Hurt's float, so a 0.7 hit becomes 0 and leaves
                // the chest closed, while a 1.0 hit takes 1 hit point to 0.
                m_hp -= damage;
                // and the chest ended
                if (!IsAlive())
                {
                    SelveNexGame selveNexGame = SelveNexGame.ATInstance;

                    // Unregister tracked object
                    if(this.m_isCurrentlyTracking)
                    {
                        selveNexGame.uiEventBus.FireEvent(new ATUIEvent.RemoveTrackedObjectEvent(uniqueId));
                    }

                    // The state changes to Opened first, then the rewards are granted and the
                    // lookout saves, and player progress is saved last, after every change has
                    // been made.
                    ChangeState(ChestStates.Opened);
                    GrantRewards();

                    // VO
                    selveNexGame.party.marceline.PlayChestVOEvent();

                    // Achievements
                    Singleton<AchievementManager>.Instance.CallChestCollected();

                    // Save
                    selveNexGame.playerProgress.Save();
                    
                    // True only on the hit that opens the chest; Hurt discards the result.
                    return true;
                }
            }
            //This is main pawn, but could be BMO
            else
            {
                // Any attacker other than Marceline only shakes the chest. This includes the Finn
                // default that Hurt uses when no pawn is found.
                ChangeState(ChestStates.Shaken);
            }
            return false;
        }

        private void StartRewardParticles()
        {
            this.m_rewardParticles.gameObject.SetActive(true);
            this.m_rewardParticles.Play();
        }

        private void GrantRewards()
        {
            SelveNexGame selveNexGame = SelveNexGame.ATInstance;

            // Gives the whole serialized reward array to player progress in one call.
            selveNexGame.playerProgress.Reward(m_rewards);

            if(m_lookout != null)
            {
                // Saves the lookout's and its chests' state after the rewards are given.
                m_lookout.SavePirateLookoutAndChestsState();
            }
            else
            {
                Debug.LogError("[FIX!!!] NEED TO ADD A PIRATELOOKOUT TO " + this.transform.parent.name, this.transform.parent);
            }
        }

        //
        // ObjectTrackable Methods
        //
        public void RegisterInMap()
        {
            // Only a closed chest (hit points above zero) is registered as an Ocean,
            // exploration-only treasure marker.
            if(IsAlive())
            {
                this.m_isCurrentlyTracking = true;

                // Set general tracked object information
                ObjectMarkerType objectMarkerType = ObjectMarkerType.TreasureChest;
                ObjectTrackingPhase objectTrackingPhase = ObjectTrackingPhase.ExplorationOnly;

                // Fire event indicating the treasure chest is trackable (shown as a small marker in the mini-map)
                SelveNexGame.ATInstance.uiEventBus.FireEvent (
                    new ATUIEvent.RegisterTrackedObjectEvent (uniqueId, transform, this.GetLastPos(), objectMarkerType, objectTrackingPhase, GameRegion.Ocean, m_isInSecondLevel));
            }
        }

        //
        // IDestructible Methods
        //
        public bool IsAlive()
        {
            return m_hp > 0;
        }

        //
        // ISwitchable Methods
        //
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        //
        // IDestructible Methods
        //
        public int score { get { return 0; } }

        public int killedByID { get { return -1; } }

        public GameObject go { get; set; }

        /// <summary>
        /// Only owner and damage are used. The attacker is the owner's ATPlayerPawn type when one
        /// is present, and Finn otherwise.
        /// </summary>
        public void Hurt (float damage, bool forced = false, GameObject owner = null, int weaponID = -1, bool noFlash = false, bool heavyDamage = false, bool noCooldown = false, bool noSound = false)
        {
            // Get link to damage dealer
            SelveNex.ATPlayerPawn.PlayerType attacker = SelveNex.ATPlayerPawn.PlayerType.Finn; // Let's assume it was Finn, in case there's no Pawn behind it.
            if (owner != null)
            {
                SelveNex.ATPlayerPawn playerPawn = owner.GetComponent<SelveNex.ATPlayerPawn>();
                if (playerPawn != null)
                {
                    attacker = playerPawn.playerType;
                }
            }

            // Attack
            Attack (attacker, (int)damage);
        }

        public void Die()
        {
        }

        //
        // Private methods
        //
        private Vector3 GetLastPos()
        {
            // Returns Vector3.zero when the Unity transform reports null.
            if(this.transform != null)
            {
                return this.transform.position;
            }
            return Vector3.zero;
        }

        //
        public void LoadState(bool isAlive)
        {
            // Requires InitLookout to have run first, because m_animator is used here and Activate
            // needs the Idle state to reach Opened.
            m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            m_hp = isAlive ? 1 : 0;
            Activate();
        }

        protected override void OnDestroy()
        {
            // Skips the event while the application is quitting, when no Game instance exists, or
            // when the event bus or transform is gone. Otherwise it sends a status change for the
            // marker with a null transform and the last position.
            if(!Singleton<Game>.applicationIsQuitting
                    && Singleton<Game>.HasInstance
                    && SelveNexGame.ATInstance.uiEventBus != null
                    && this.transform != null)
            {
                SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.ChangeTrackedObjectStatusEvent(uniqueId, null, GetLastPos()));
            }
            base.OnDestroy();
        }
    }
}
