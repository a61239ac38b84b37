/*
 * Runs an AI pawn that roams the world, watches for the party leader and points of interest, and
 * takes part in squad battles. Each DoUpdate first waits out a grace delay after loading, then
 * runs a throttled sight test on the leader. That test can start a battle inside combat range, or,
 * when the pawn is idle and sees nothing, pick an unviewed point of interest to look at. When
 * SetSquad has supplied a CombatSquad, chase, voice, wander and chase radii and battle start go
 * through it. OnPreStartBattle and EndBattle detach and reattach pawns aboard a ship, and combat
 * audio banks are loaded once and released in UnloadAudioBanks.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	[SelectionBase]
	public class ATAIPawn : AIPawn, IBattlePawn
	{
		#region Serialized Fields
        /// <summary>
        /// EnableNavMeshAgent switches these two as a pair, so one is enabled while the other is
        /// disabled.
        /// </summary>
        [SerializeField] [HideInInspector] protected  NavMeshObstacle m_navMeshObstacle;
		[SerializeField] [HideInInspector] protected 	NavMeshAgent m_navMeshAgent;

        [Space(10)]
		[SerializeField] private TypeOfAI m_typeOfAI;

		/// <summary>
		/// Used as initiative only when above zero; zero or less falls back to the pawn info's
		/// speed.
		/// </summary>
		[SerializeField] private int m_initiative;
        [Header("Battle")]
        private BattleActionList m_battleAbililties = new BattleActionList();
        [SerializeField] private int m_battleSize = 1;
        [SerializeField] private float m_timeToDisappearWhenKnockedOut = 10f;

        [Tooltip("A collider representing the character after they have been defeated in battle.")]
        [SerializeField] private Collider m_POICollider;
        [SerializeField] private AudioBankLoaderItem[] m_combatVoiceBanks;
        /// <summary>
        /// Set by LoadCombatAudio to the first voice bank whose objectIdentifier matches
        /// VoiceIdentifier, and cleared on unload; it stays null when none match.
        /// </summary>
        private AudioBankLoaderItem m_activeCombatVoiceBank;
        [SerializeField] private AudioBankLoaderItem[] m_combatSfxBanks;
        /// <summary>
        /// Makes OnPreStartBattle load combat banks only once, and makes UnloadAudioBanks release
        /// combat banks only after they were loaded.
        /// </summary>
        private bool m_loadedCombatAudio = false;

		[Header("Vision")]
		[SerializeField] private Transform m_eyeLine;
		[SerializeField] private Transform m_baseLine;
		[SerializeField] private bool m_isBlind;
		[SerializeField] private float m_horizontalSightAngle = 30f;
		/// <summary>
		/// m_awareRange limits sight outside the Chase state and is the POI search radius;
		/// m_followRange replaces it while chasing; m_combatRange is the leader distance that
		/// starts a battle.
		/// </summary>
		[SerializeField] private float m_awareRange = 20f;
		[SerializeField] private float m_followRange = 27f;
		[SerializeField] private float m_combatRange = 7f;
		[SerializeField] private LayerMask m_sightBlockableLayers;
		[SerializeField] private bool m_canViewPlayer;
		[SerializeField] private bool m_canViewPointsOfInterests;
		[SerializeField] private bool m_useCollider = true;
		/// <summary>
		/// Result of the last full sight test, reused on frames where the test is throttled.
		/// </summary>
		private bool m_canSeePlayer = false;
		/// <summary>
		/// Accumulates deltaTime; a sight pass runs once it reaches m_sightRefreshRate, but while
		/// the squad is in Chase the player test waits for m_sightRefreshRateChase, because the
		/// timer is only reset after a full test.
		/// </summary>
		private	float	m_sightTimer;
		private	float	m_sightRefreshRate = 0.1f;
		private	float	m_sightRefreshRateChase = 3f;
		
		private PointOfInterest m_currentPOI;
		private bool m_wantToPlayPOIVoice;
		/// <summary>
		/// True marks a POI already looked at, which FindNewPOI then skips, so each POI is chosen
		/// by the search at most once; the shown code adds entries but never removes them.
		/// </summary>
		private Dictionary<PointOfInterest, bool> m_viewedPOI = new Dictionary<PointOfInterest, bool>();

		#region Traversal
		[Header("Traversal")]
		public bool useNavMeshNavigation = true;
		public bool canWander;
		public bool canRunWhileWander;
		public bool canChase;
		public bool isOnShip;
		public float walkSpeed;
		public float runSpeed;
		public MinMax wanderIdleTime = new MinMax(2, 6);
		[SerializeField] private float m_defaultWanderRadius = 10;
		[SerializeField] private float m_defaultChaseRadius = 20;
		[Tooltip("Distance required before we can attempt a run")]
		public float minDistanceForRunWhileWander;

		public bool canFidget;
		public MinMax fidgetCountdown = new MinMax(2, 5);
		#endregion

		#region Patrol
		[Header("Patrol")]
		[SerializeField] private Transform[]	m_patrolRoute;
		[SerializeField] private MinMax m_timeSpentAtEachPatrolPoint;
		#endregion
		
		[Header("Dialog")]
        [SerializeField] private Dialog[] m_dialog;
		[SerializeField] AIPawnInfo m_pawnInfo;
		[SerializeField] private BattleStateMachine m_battleStateMachine;
		[SerializeField] protected ATAIStateMachine m_stateMachine;
		[SerializeField] private ATVoiceHandler m_voiceHandler;
		#endregion

		/// <summary>
		/// Single-bit mask for the "POI" layer, built in Awake and passed to the overlap query.
		/// </summary>
		private int m_poiLayer;
		private PirateShip m_ship;
		private List<Quest> m_quests = new List<Quest>();
		[SerializeField] private ActionExecutor[] m_actionExecutors;
		private BattlePosition m_battlePosition;
		private GameObject m_speechBubble;
        private Vector3 m_spawnPosition;
		private Quaternion m_spawnRotation;
		protected CombatSquad m_squad;
		private Party m_playerParty;
		/// <summary>
		/// Local pose on the ship, saved when a battle starts and restored by EndBattle after
		/// reparenting.
		/// </summary>
		private Vector3 m_savedLocalShipPosition;
		private Quaternion m_savedLocalShipRotation;
		[System.NonSerialized] public EnemyLevelIndicator levelIndicator;
		/// <summary>
		/// Fixed buffer for OverlapSphereNonAlloc, so at most 20 colliders are considered per
		/// search and the rest are dropped.
		/// </summary>
		private Collider[]	m_colliderBuffer = new Collider[20];
		private GameObject m_interactGO;

		/// <summary>
		/// Absolute UpdateManager.time until which DoUpdate skips sight after a load; m_justLoaded
		/// says whether that delay is still in force.
		/// </summary>
		private float m_attackDelay;
		private float m_attackDelayForLoading = 3f;
		private bool m_justLoaded = false;
		
        #region Public Properties

		public TypeOfAI typeOfAI
		{
			get { return m_typeOfAI; }
		}
        public float timeToDisappear
        {
            get 
            {
                // Returns -1 while any squad member is still alive, otherwise the configured
                // delay; for example a squad with one of three alive gives -1.
                if (m_squad != null && m_squad.numberAliveInSquad > 0)
                {
                    return -1;
                }
                return m_timeToDisappearWhenKnockedOut; 
            }
        }
		public Collider POICollider
		{
			get { return m_POICollider; }
		}
		public PointOfInterest CurrentPOI
		{
			get { return m_currentPOI; }
		}
		public bool wantToPlayPOIVoice
		{
			get { return m_wantToPlayPOIVoice; }
		}
		public Transform[] patrolRoute
		{
			get { return m_patrolRoute; }
		}
		public float timeToStopAtPatrolPoint
		{
			// Draws a fresh random value on each read, so two reads can differ.
			get { return Singleton<Game>.Instance.random.Range( m_timeSpentAtEachPatrolPoint ); }
		}
		public bool isStaticGuard
		{
			get { return !canWander && !canChase; }
		}
		public ATVoiceHandler voice
		{
			get { return m_voiceHandler; }
		}

        public BattleActionList battleActions
        {
            get { return m_battleAbililties; }
        }

		public PawnInfo info
		{
			get { return m_pawnInfo; }
		}

		public float initiative
		{
			// For example m_initiative 0 with speed 12 gives 12, while m_initiative 5 gives 5.
			get { return m_initiative > 0 ? m_initiative : m_pawnInfo.speed; }
		}

		public Team team
		{
			get { return Team.Enemy; }
		}

		public bool isAlive
		{
			get { return m_pawnInfo != null ? m_pawnInfo.isAlive : false; }
		}

		public int size
		{
			get { return m_battleSize; }
		}

		public BattlePosition battlePosition
		{
			get { return m_battlePosition; }
			set { m_battlePosition = value; }
		}

		public BattleStateMachine bsm
		{
			get { return m_battleStateMachine; }
		}

		public ActionExecutor[] actionExecutors
		{
			get { return m_actionExecutors; }
		}
		/// <summary>
		/// The getter reads the pawn info's position but the setter moves the transform, so the two
		/// sides use different sources.
		/// </summary>
		public Vector3 pos
		{
			get { return m_pawnInfo.position; }
			set { transform.position = value; }
		}
		public bool canSeePlayer
		{
			// Reads false once the object is inactive, even if the last test saw the player.
			get { return m_canSeePlayer && gameObject != null && gameObject.activeInHierarchy; }
		}
		public bool isFriendly
		{
			get { return hasSquad ? m_squad.isFriendlySquad : false; }
		}
		public bool hasSquad
		{
			get { return m_squad != null; }
		}
        public Vector3 spawnPosition
        {
            get { return m_spawnPosition;}
        }
        public Quaternion spawnRotation
        {
            get { return m_spawnRotation;}
        }
		public Vector3 squadPosition
		{
			// Squad values win over this pawn's spawn point and default radii whenever a squad is
			// set.
			get	{ return m_squad != null? m_squad.centrePosition : m_spawnPosition; }
		}
		public float wanderRadius
		{
			get { return m_squad != null ? m_squad.squadWanderRadius : m_defaultWanderRadius; }
		}
		public float chaseRadius
		{
			get { return m_squad != null ? m_squad.SquadChaseRadius : m_defaultChaseRadius; }
		}
	    #endregion

	    #region Unity Methods
        public event DeathHandler OnDeath;
        public event HurtHandler OnHurt;
        public event HealHandler OnHeal;

		/// <summary>
		/// OnHurt runs before isAlive is read, so OnDeath fires when the pawn info reports dead
		/// after the hurt handlers have run.
		/// </summary>
		public virtual void Hurt(IBattlePawn instigator, int damage, DamageType damageType, bool overskronked)
        {
            OnHurt(instigator, this, damage, damageType);

			if (!isAlive)
			{
				OnDeath(instigator, this, overskronked);
			}
        }

        public void Heal(IBattlePawn instigator, int value, bool revive)
        {
            OnHeal(instigator, this, value, revive);
        }

        protected override void Awake()
        {
            base.Awake();
			// Shifts the layer index into a one-bit mask, as Physics queries take masks rather
			// than indices.
			m_poiLayer = 1 << LayerMask.NameToLayer("POI");
			SelveNexGame.ATInstance.pawnManager.Register(this);

			// Without an assigned eye line, sight and POI checks start from the pawn's own pivot.
			if (m_eyeLine == null)
            {
                m_eyeLine = transform;
            }

			SetSpawnPositionAndRotation(transform);

            // Pawns placed aboard a ship turn off their collider and navigation, and keep the
            // parent ship for EndBattle; this branch is skipped when there is no collider
            // component.
            if (isOnShip && colliderComponent != null)
            {
                colliderComponent.enabled = false;
                if (m_navMeshAgent != null)
                {
                    m_navMeshAgent.enabled = false;
                }
				if (m_navMeshObstacle != null)
				{
					m_navMeshObstacle.enabled = false;
				}
                m_ship = GetComponentInParent<PirateShip>();
            }
        }

        public void SetSpawnPositionAndRotation(Transform spawnTransform)
        {
            m_spawnPosition = spawnTransform.position;
            m_spawnRotation = spawnTransform.rotation;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Unity's bool conversion makes this false for a missing or destroyed info object.
            if (m_pawnInfo)
            {
                Singleton<EnemyLevelIndicatorController>.Instance.GenerateAssociation(this);
            }
        }

        protected override void OnDisable()
        {
            if (m_pawnInfo && Singleton<EnemyLevelIndicatorController>.HasInstance)
            {
                Singleton<EnemyLevelIndicatorController>.Instance.RemoveAssociation(this);
            }

			// Skipped during application quit, so no game notification runs in shutdown.
			if (!Singleton<Game>.applicationIsQuitting)
			{
				SelveNexGame.ATInstance.NotifyPlayerUnspotted( this );
			}
			base.OnDisable();
        }

		protected override void OnDestroy()
		{
			// Removes the quest-log handler that Start subscribed, guarding each link of the chain
			// first.
			if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress != null && SelveNexGame.ATInstance.playerProgress.questLog != null)
			{
				SelveNexGame.ATInstance.playerProgress.questLog.OnQuestStatusChanged -= HandleQuestStatusChanged;
			}
			base.OnDestroy();
		}
		
        protected override void UnloadAudioBanks()
        {
            base.UnloadAudioBanks();

            // Only banks loaded by LoadCombatAudio are released: the matched voice bank and every
            // SFX bank.
            if (m_loadedCombatAudio)
            {
                if (m_activeCombatVoiceBank != null)
                {
                    Singleton<AudioBankLoader>.Instance.UnloadBank(m_activeCombatVoiceBank);
                    m_activeCombatVoiceBank = null;
                }

                int numBanks = m_combatSfxBanks.Length;

                if (numBanks > 0)
                {
                    for (int i = 0; i < numBanks; i++)
                    {
                        Singleton<AudioBankLoader>.Instance.UnloadBank(m_combatSfxBanks[i]);
                    }
                }
            }
        }

		protected override void Start()
        {
            base.Start();

			SelveNexGame adventureGame = SelveNexGame.ATInstance;

			// While streaming is busy or the world has not loaded once, a grace delay starts; for
			// example time 100 with a delay of 3 blocks sight until 103.
			if (Singleton<StreamDirector>.Instance.isBusy || !SelveNexGame.ATInstance.worldLoadedFirstTime)
			{
				m_justLoaded = true;
				m_attackDelay = UpdateManager.time + m_attackDelayForLoading;
			}
			else
			{
				m_justLoaded = false;
			}

            m_playerParty = adventureGame.party;

            if (m_pawnInfo)
			{
                m_pawnInfo.Initialize(this);
            }

			// Only pawns that have dialog, or quests registered by this point, subscribe to quest
			// changes and build the interaction marker.
			if (m_dialog.Length > 0 || m_quests.Count > 0)
			{
				QuestLog questLog = adventureGame.playerProgress.questLog;
				questLog.OnQuestStatusChanged += HandleQuestStatusChanged;
				UpdateInteractions();
			}
        }

		public void SetPawnInfoID(string id)
		{
			if (!m_pawnInfo)
			{
				return;
			}

			m_pawnInfo.SetID(id);
		}

		internal void EnableNavMeshAgent(bool enabled)
		{
            // Pawns aboard a ship keep their navigation components unchanged.
            if (isOnShip)
            {
                return;
            }

            // Each branch disables one component before enabling the other, so agent and obstacle
            // are never enabled together.
            if (enabled)
			{
				m_navMeshObstacle.enabled = false;
				m_navMeshAgent.enabled = true;
			}
			else
			{
				m_navMeshAgent.enabled = false;
				m_navMeshObstacle.enabled = true;
			}
		}

		public override void DoUpdate()
		{
			base.DoUpdate();

			if (m_justLoaded)
			{
				// While loading goes on, the deadline keeps sliding forward; once loading ends the
				// pawn still waits m_attackDelayForLoading seconds before sight resumes.
				if (Singleton<StreamDirector>.Instance.isBusy || !SelveNexGame.ATInstance.worldLoadedFirstTime)
				{
					m_attackDelay = UpdateManager.time + m_attackDelayForLoading;
					return;
				}
				else
				{
					if (UpdateManager.time > m_attackDelay)
					{
						m_justLoaded = false;
					}
					else
					{
						return;
					}
				}
			}


			UpdateSight();

			// The idle voice is only updated while the state machine is idle.
			if (m_voiceHandler != null && m_stateMachine.IsIdle)
			{
				m_voiceHandler.UpdateIdleVoice();
			}
		}

		public void SetBlindness( bool value )
		{
			m_isBlind = value;
		}
		
		private void UpdateSight()
		{
			// Blind or dead pawns skip sight entirely, and their timer does not advance.
			if (m_isBlind || !isAlive)
			{
				return;
			}

			m_sightTimer += UpdateManager.deltaTime;
			
			if ( m_sightTimer < m_sightRefreshRate)
			{
				return;
			}

			bool	doSight = true;

			if (m_canViewPlayer)
			{
				//If we don't use the squad we're in the chase state too much trying to see the player, only try it every few seconds
				if (m_squad != null)
				{
					// With a refresh of 0.1 and a chase refresh of 3, a squad in Chase retests the
					// player about every 3 seconds instead of every 0.1.
					if (m_squad.CurrentState == CombatSquad.SquadState.Chase && m_sightTimer < m_sightRefreshRateChase)
					{
						doSight = false;
					}
				}

				if (doSight)
				{
					m_canSeePlayer = UpdateCanSeePlayer();
				}

				// Runs on throttled frames too, using the last m_canSeePlayer; friendly squads
				// never trigger a battle.
				if (m_squad != null && (!m_squad.isFriendlySquad))
				{
					CheckBattleTrigger();
				}
			}

			// POIs are searched only while idle and not seeing the player.
			if (m_canViewPointsOfInterests && !m_canSeePlayer && m_stateMachine.IsIdle)
			{
				FindNewPOI();
			}

			// A throttled chase frame leaves the timer running so it can reach the chase refresh
			// rate.
			if (doSight)
			{
				m_sightTimer = 0;
			}
		}

		private void FindNewPOI()
		{
			// Collects colliders on the POI layer within m_awareRange of the eye line.
			int size = Physics.OverlapSphereNonAlloc( m_eyeLine.position, m_awareRange, m_colliderBuffer, m_poiLayer ); 

			PointOfInterest newPOI;
			PointOfInterest POIWithPriority = null;
			float distance = float.PositiveInfinity;
			float newDistance;
			int newPriority, priority = int.MaxValue;

			for (int i = 0; i < size; ++i)
			{
				newPOI = m_colliderBuffer[i].GetComponent<PointOfInterest>();
				if (newPOI == null)
				{
					continue;
				}
				if (!newPOI.CanBeSeenBy(m_typeOfAI))
				{
					continue;
				}

				// A lower Priority number wins. A POI whose number is higher than the best chosen so
				// far is skipped, and an equal number still competes on distance.
				newPriority = newPOI.Priority;
				if (priority < newPriority)
				{
					continue;
				}

				// The first time a POI is found it is recorded as unviewed.
				if (!m_viewedPOI.ContainsKey(newPOI))
				{
					m_viewedPOI.Add(newPOI, false);
				}
				else if (m_viewedPOI[newPOI])
				{
					continue;
				}
				
				// Only POIs with no blocking collider between eye and POI compete; squared
				// distance keeps the same order without a square root.
				if (!Physics.Linecast(m_eyeLine.position, newPOI.transform.position, m_sightBlockableLayers))
				{
					newDistance = (m_eyeLine.position - newPOI.transform.position).sqrMagnitude;
					// For example, with a best of priority 2 at squared distance 50, a priority 1
					// POI at 80 wins by priority, and a priority 2 POI at 30 wins by distance.
					if (newPriority < priority || newDistance < distance)
					{
						priority = newPriority;
						distance = newDistance;
						POIWithPriority = newPOI;
					}
				}
			}

			// Nothing changes when no visible, unviewed POI was found.
			if (POIWithPriority != null)
			{
				m_currentPOI = POIWithPriority;
				m_stateMachine.StartLookAtPOI();
				m_wantToPlayPOIVoice = true;
			}
		}

		/// <summary>
		/// Sets the POI directly without the viewed-map check that FindNewPOI applies.
		/// </summary>
		public void SetPOI( PointOfInterest newPOI, bool playPOIVoice )
		{
			m_currentPOI = newPOI;
			m_stateMachine.StartLookAtPOI();
			m_wantToPlayPOIVoice = playPOIVoice;
		}

		public void ViewedCurrentPOI()
		{
			// Marking the POI viewed keeps FindNewPOI from choosing it again.
			if (m_currentPOI != null)
			{
				m_viewedPOI[m_currentPOI] = true;
			}
			m_currentPOI = null;
			m_wantToPlayPOIVoice = false;
		}

		public void PlayPOIVoice()
		{
			if ( m_voiceHandler != null )
			{
				// The flag takes whatever the voice handler returns.
				m_wantToPlayPOIVoice = m_voiceHandler.PlayPOIVoice();
			}
		}
		
		private bool UpdateCanSeePlayer()
		{
			// No sight with an empty party, a leader that cannot be seen, or while jake's
			// secondary ability is active.
			if (m_playerParty.members.Count == 0 || !m_playerParty.leader.canBeSeen ||  (m_playerParty.jake != null && m_playerParty.jake.IsSecondaryAbilityActive))
			{
				return false;
			}

			var leaderPosition = m_playerParty.leader.transform.position;
			// Aims at the leader's position raised by the party's standard eye offset.
			var targetPosition = leaderPosition + SelveNexGame.ATInstance.party.GetStandardEyesUp();

			Vector3	toTarget = targetPosition - m_eyeLine.position;
			// The range widens from m_awareRange to m_followRange while chasing.
			float range = m_stateMachine.currentState.Equals(ATAIStateMachine.States.Chase) ? m_followRange : m_awareRange;

			//too far away
			if (toTarget.sqrMagnitude > (range * range))
			{
				return false;
			}

			//if the target isn't too close then check its height and its angle from the eyeline
			if (toTarget.sqrMagnitude >= 1.0f)
			{
				Vector3 localDirection = m_eyeLine.forward;
				Vector3 targetDirection = toTarget;

				//We ignore the Y component to avoid pawns being able to see directly up
				localDirection.y = 0;
				targetDirection.y = 0;

                Transform baseLine = m_baseLine;
                if (m_baseLine == null)
                {
                    baseLine = transform;
                }

				float angle = Vector3.Angle(localDirection, targetDirection );

				bool targetBelow = leaderPosition.y > baseLine.position.y && leaderPosition.y < m_eyeLine.position.y;
				bool targetAbove = targetPosition.y > baseLine.position.y && targetPosition.y < m_eyeLine.position.y;
				bool targetInBetween = leaderPosition.y < baseLine.position.y && leaderPosition.y < m_eyeLine.position.y && targetPosition.y > m_eyeLine.position.y && targetPosition.y > baseLine.position.y;
				
				if (!(targetBelow || targetAbove || targetInBetween))
				{
					return false;
				}

				//The leader is within the a spot in front of the pawn
				if ( angle > m_horizontalSightAngle )
				{
					return false;
				}
			}
			// Otherwise, check if the target is behind us
			else if (Vector3.Dot( toTarget, m_eyeLine.forward) < 0f)
			{
				return false;
			}

			//is there a line of sight?
			if (Physics.Linecast(m_eyeLine.position, targetPosition, m_sightBlockableLayers))
			{
				return false;
			}

			return true;
		}

		private void CheckBattleTrigger()
		{
			// Uses the leader's position raised by a fixed 1.5 rather than the party eye offset;
			// with m_combatRange 7, a squared distance of 49 or less starts the battle.
			if (!m_canSeePlayer || m_playerParty.members.Count == 0 || !m_playerParty.leader.canBeSeen)
			{
				return;
			}

			var leaderPosition = m_playerParty.leader.transform.position;
			leaderPosition.y += 1.5f;

			Vector3 toSquad = leaderPosition - m_eyeLine.position;

			if (toSquad.sqrMagnitude <= (m_combatRange * m_combatRange))
			{
				BeginBattle();
			}
		}

		public bool TryToChase()
		{
			// A squad takes priority over solo chasing; false means the pawn neither joined a
			// squad chase nor started its own.
			if (hasSquad)
			{
				SquadPlayerDetected();
				PlayChasePlayerVoice();
				return true;
			}
			else if (canChase)
			{
				m_stateMachine.StartChasing();
				PlayChasePlayerVoice();
				return true;
			}

			return false;
		}

		public void SetSquad(CombatSquad squad)
		{
			m_squad = squad;
		}
		
		public void SquadPlayerDetected()
		{
			// Needs a squad; callers check hasSquad first.
			m_squad.PlayerDetected();
		}

		public void OnPlayerDetected()
		{
			if ( m_stateMachine != null )
			{
				m_stateMachine.StartChasing();
			}
			if (m_voiceHandler != null)
			{
				m_voiceHandler.StopCurrentVoiceEvent();
			}
		}

		public void PlayChasePlayerVoice()
		{
			// Squad pawns route the voice through the squad, which receives this pawn's handler.
			if (hasSquad)
			{
				m_squad.PlayChasePlayerVoice(m_voiceHandler);
			}
			else
			{
				m_voiceHandler.PlayChasePlayerVoice();
			}
		}

		public void PlayEndChaseVoice()
		{
			if (hasSquad)
			{
				m_squad.PlayEndChaseVoice(m_voiceHandler);
			}
			else
			{
				m_voiceHandler.PlayEndChaseVoice();
			}
		}

		public void OnPlayerLost()
		{
			if (m_stateMachine != null)
			{
				m_stateMachine.StopChasing();
			}
		}

		public void BeginBattle()
		{
			// Pawns without a squad cannot start a battle here.
			if (hasSquad)
			{
				m_squad.BeginBattle(false);
			}
		}

		public void OnPreStartBattle()
		{
			// Ship pawns are detached from the ship and their local pose saved so EndBattle can
			// put them back.
			if (isOnShip)
			{
				m_savedLocalShipPosition = transform.localPosition;
				m_savedLocalShipRotation = transform.localRotation;
				transform.parent = null;
			}

			if (colliderComponent != null)
			{
				colliderComponent.enabled = true;
			}

			if (!m_loadedCombatAudio)
			{
				LoadCombatAudio();
				m_loadedCombatAudio = true;
			}
		}

		private void LoadCombatAudio()
		{
			int numVoiceBanks = m_combatVoiceBanks.Length;
			AudioBankLoader loader = Singleton<AudioBankLoader>.Instance;

			for (int i = 0; i < numVoiceBanks; i++)
			{
				// Only the first matching voice bank is loaded, while every SFX bank is loaded.
				if (m_combatVoiceBanks[i].objectIdentifier == this.VoiceIdentifier)
				{
					m_activeCombatVoiceBank = m_combatVoiceBanks[i];
					loader.LoadBank(m_activeCombatVoiceBank, null, null);
					break;
				}
			}

			int numSfxBanks = m_combatSfxBanks.Length;

			for (int i = 0; i < numSfxBanks; i ++)
			{
				loader.LoadBank(m_combatSfxBanks[i], null, null);
			}
		}

		public void EndBattle(Transform fleeTransform)
		{
			info.EndBattle(true);

			// Ship pawns are reparented to the ship, restored to their saved pose, and get their
			// collider switched off again; ground pawns lose the collider only when m_useCollider
			// is false.
			if (isOnShip)
			{
				transform.parent = m_ship.ShipTransform;
				transform.localPosition = m_savedLocalShipPosition;
				transform.localRotation = m_savedLocalShipRotation;

				if (fleeTransform != null)
				{
					m_ship.SetFleeTransform(fleeTransform);
				}

				if (colliderComponent != null)
	            {
	                colliderComponent.enabled = false;
	            }
			}
			else if (!m_useCollider && colliderComponent != null)
			{
				colliderComponent.enabled = false;
			}
            // Clearing the battle handlers last keeps stale subscribers out of a later battle.
            ResetBattlehandlers();
        }

		public void ResetBattlehandlers()
		{
			// Assigning null drops every subscriber, so a later battle starts with no handlers
			// attached.
			OnDeath = null;
			OnHurt = null;
			OnHeal = null;
			info.ResetHandlers();
		}
		
		internal virtual void SquadDeath()
        {
            if (hasSquad)
            {
                // Pawns without a squad report nothing.
                m_squad.SquadMemberDown(this);
            }
		}

		public void RegisterQuest( Quest quest )
		{
			// Duplicates are ignored so each quest is checked once.
			if (!m_quests.Contains( quest ))
			{
				m_quests.Add( quest );
			}
		}
		
		private void HandleQuestStatusChanged(Quest quest)
		{	
			UpdateInteractions();
		}

		/// <summary>
		/// The marker shows when any dialog can activate or any registered quest can activate and
		/// has not been activated; the bubble is created lazily on the first need and afterwards
		/// only toggled.
		/// </summary>
		private void UpdateInteractions()
		{
			bool shouldShow = false;
			int amount = m_dialog.Length;
			
			for (int i = 0; i < amount; i++)
			{
				if (m_dialog[i] != null && m_dialog[i].CanActivate())
				{
					shouldShow = true;
					break;
				}
			}

			amount = m_quests.Count;

			for (int i = 0; i < amount; i++)
			{
				Quest quest = m_quests[i];
				if (quest.CanActivate() && !SelveNexGame.ATInstance.playerProgress.questLog.HasActivatedQuest( quest ))
				{
					shouldShow = true;
					break;
				}
			}

			if (!m_speechBubble && shouldShow)
			{
				AddInteraction();
			}

			if (m_speechBubble)
			{
				m_speechBubble.SetActive(shouldShow);
				m_interactGO.SetActive(shouldShow);
			}
		}

		private void AddInteraction()
		{
			// Builds a child trigger sphere of radius 3, raised 1.5 above the pawn, on the Trigger
			// layer, that reacts only to the Player layer.
			m_speechBubble = SelveNexGame.ATInstance.CreateSpeechBalloon(this.gameObject);
			m_interactGO = new GameObject("Interact");
			m_interactGO.layer = LayerMask.NameToLayer("Trigger");
            m_interactGO.transform.parent = gameObject.transform;
            m_interactGO.transform.localPosition = Vector3.zero;

			var sphereCollider = m_interactGO.AddComponent<SphereCollider>();
			sphereCollider.radius = 3.0f;
			sphereCollider.center = new Vector3(0f, 1.5f, 0f);
			sphereCollider.isTrigger = true;

			var eventTrigger = m_interactGO.AddComponent<EventTrigger>();
			var interactEvent = m_interactGO.AddComponent<InteractEvent>();
			eventTrigger.handlers.Add(interactEvent);

			eventTrigger.SetSupportedLayers( 1 << LayerMask.NameToLayer( "Player" ));
			eventTrigger.SetTriggerCount( -1 );
		}

		public Dialog[] GetDialogs()
		{
			return m_dialog;
		}

		public List<Quest> GetQuests()
		{
			return m_quests;
		}
		#endregion //Unity Methods

        #region Pirate Ship methods
        /// <summary>
        /// Nav agent, obstacle and collider are all turned off while aboard, and the agent and
        /// collider are turned on again when leaving.
        /// </summary>
        public void BoardPlayerBoat()
        {
            // Setting isOnShip first makes later EnableNavMeshAgent calls leave navigation alone
            // while aboard.
            isOnShip = true;
            EnableNavigationComponents( false );
            m_stateMachine.EnterShip();
        }

        public void LeavePlayerBoat()
        {
            isOnShip = false;
            EnableNavigationComponents();
            m_stateMachine.ReturnToIdle();
        }
        #endregion

        private void EnableNavigationComponents(bool enabled = true)
        {
            if (colliderComponent != null)
            {
                colliderComponent.enabled = enabled;
            }
            if (m_navMeshAgent != null)
            {
                m_navMeshAgent.enabled = enabled;
            }
            if (m_navMeshObstacle != null)
            {
                m_navMeshObstacle.enabled = false;
            }
        }

        #region Trigger methods
        void OnTriggerEnter(Collider other)
        {
            // Only the party leader bumping into a Combat-type AI reaches the state machine, which
            // gets the leader's position.
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && player.IsLeader)
            {
                if (m_typeOfAI == TypeOfAI.Combat)
                {
                    m_stateMachine.LeaderBumpedIntoMe(player.transform.position);
                }
            }
        }
        #endregion
	}
}
