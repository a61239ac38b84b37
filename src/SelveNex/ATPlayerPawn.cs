/*
 * Drives one party character in exploration, battle, training, dialog, boat and scooter modes. It
 * keeps the NavMeshAgent, NavMeshObstacle, rigidbody constraints and parent transform in step with
 * each other. Mode changes come in Pre/Start/End or Enter/Exit pairs, which freeze and later
 * unfreeze the rigidbody and switch between the agent and the obstacle. Followers are moved by the
 * agent toward formation slots from UpdateTargetPosition, while the leader has its agent off.
 * Abilities, boat controls, the BMO torch and the scooter are reached through the shared party, so
 * one pawn often acts on another member's abilities.
 */
using Fabric;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

/*To avoid dependances, we inherit this class from PlayerPawn*/

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Party character pawn that also serves as a battle participant. It rebuilds its battle action
	/// executors whenever Unity serializes it.
	/// </summary>
	[SelectionBase]
	public class ATPlayerPawn : PlayerPawn, IBattlePawn, UnityEngine.ISerializationCallbackReceiver
	{
		/// <summary>
		/// One bit per character, so values can be combined as a mask. GetPlayerTypeIndex turns a
		/// single bit into a 0-based slot index.
		/// </summary>
		[FlagsAttribute()]
		[Serializable]
		public enum PlayerType
		{
			None = 0,
			Finn = 1 << 0,
			Jake = 1 << 1,
			Marceline = 1 << 2,
			BMO = 1 << 3,
		}

		public delegate void EnterBoatHandler();
		public delegate void ExitBoatHandler();
		public delegate void OffMeshLinkHandler(NavMeshAgent agent);

		/// <summary>
		/// Counts right shifts until the value reaches zero, which gives the position of the
		/// highest set bit plus one. Finn (1) gives 0, Jake (2) gives 1, Marceline (4) gives 2 and
		/// BMO (8) gives 3. None (0) gives -1. A combined mask such as Finn|Jake (3) gives 1, the
		/// index of its highest bit.
		/// </summary>
		public static int GetPlayerTypeIndex(PlayerType type)
		{
			int sampleInt = (int)type;
			int index = 0;
			while (sampleInt > 0) {
				sampleInt = sampleInt >> 1;
				index++;
			}
			return index - 1;
		}

		#region Public Editor Attributes
		[Space(10)]
		[Tooltip("Transform to attach props to")]
		public Transform propTransform = null;
		public Transform rootBone = null;
		public float minFallDistance = 2.0f;
		public float catchUpDistance = 25;
		[Tooltip("GameObject of weapon")]
		public GameObject weapon = null;
		public Transform weaponTransform = null;
		[FormerlySerializedAs("grabSpeed")]
		public float grabMovementSpeed = 3.0f;
		public float maxFalltime = 2.5f;

		[SerializeField]
		private Material[] m_characterMaterials = new Material[0];
		/// <summary>
		/// Shader property ID filled in Awake. It is used to switch the colour tint on every
		/// character material.
		/// </summary>
		private int propertyColourTintEnabledID = 0;

		[SerializeField]
		private Quest m_questToTriggerBlueFireKingdomMode;

		public event EnterBoatHandler OnEnterBoat;
		public event ExitBoatHandler OnExitBoat;
		public event OffMeshLinkHandler OnOffMeshLink;

		[HideInInspector]
		[SerializeField]
		private ActionExecutor[] m_actionExecutors;
		private ATPlayerController m_atPlayerController;
		/// <summary>
		/// Parent the pawn had before it was attached to a boat or scooter. Exit and Teleport
		/// restore it.
		/// </summary>
		private Transform m_worldParentTransform = null;
		/// <summary>
		/// Non-null exactly while the pawn is mounted on a boat. IsOnABoat and most boat helpers
		/// test it.
		/// </summary>
		private Boat m_boat = null;
		#endregion

		#region Public Variables
		public PlayerType playerType = PlayerType.Finn;
		internal Party party = null;
		#endregion

		#region Private Variables

		private Vector3 m_targetPosition = Vector3.zero;
		private Vector3 m_leaderPosition = Vector3.zero;
		private Vector3 m_lastLeaderPosition = Vector3.zero;
		private bool m_isLeader = false;
		public bool isPartyJumping = false;
		[NonSerialized]
		public bool overrideSpeed = false;
		/// <summary>
		/// Rotation to snap to when the agent arrives. Identity means no rotation was requested, so
		/// UpdateNavMeshAgent skips the snap.
		/// </summary>
		private Quaternion m_agentDestinationRotation = Quaternion.identity;
		/// <summary>
		/// Fixed ten-slot buffer reused by CheckForPrompts, so the overlap query allocates nothing
		/// per call.
		/// </summary>
		private Collider[] m_colliderBuffer = new Collider[10];
		[NonSerialized]
		public float overrideSpeedValue = 1.0f;
		/// <summary>
		/// Stack of speed overrides in push order. The last entry is the speed in effect.
		/// </summary>
		private List<float> m_speedModifierStack = new List<float>();

		private Rigidbody m_rigidbody;
		[SerializeField]
		private Collider m_collider = null;
		[SerializeField]
		private NavMeshAgent m_agent = null;
		private NavMeshObstacle m_navMeshObstacle = null;
		private ATPlayerStateMachine m_stateMachine = null;
		private ATPlayerTrainingStateMachine m_trainingStateMachine = null;
		private BattleStateMachine m_battleStateMachine = null;
		[SerializeField]
		private BattleActionList m_battleAbililties = new BattleActionList();

		private PawnInfo m_pawnInfo = null;
		private BattlePosition m_battlePosition = null;

		private bool m_switchingAbilities = false;


		public Rigidbody Rigidbody {
			get { return m_rigidbody; }
		}

		public float StoppingDistance {
			get { return m_agent.stoppingDistance; }
		}

		private int m_animIdleID = Animator.StringToHash("Idle");
		#endregion
		#region Helpers

		/// <summary>
		/// Agent stopping distance read in Awake. SetDestination(Vector3) reuses it as the default.
		/// </summary>
		private float m_originalStopDistance;

		[SerializeField]
		internal GameObject attackCollider;

		/// <summary>
		/// Set once the off-mesh link event has fired, so it fires once per link. FinishOffMeshLink
		/// clears it.
		/// </summary>
		private bool m_isOnOffMeshLink = false;
		#endregion

		#region Pickup Stuff
		internal Pickup currentPickup = null;
		[NonSerialized]
		public List<Pickup> availablePickups = new List<Pickup>();
		[Space( 10)]
		[SerializeField]
		private string m_sndOnPickupQuestItemEvent = string.Empty;
		private int m_sndOnPickupQuestItemEventID = 0;
		[SerializeField]
		private string m_sndOnPickupQuestItemVOEvent = string.Empty;
		private int m_sndOnPickupQuestItemVOEventID = 0;
		[SerializeField]
		private string m_sndOnNoSpaceOnBoatVOEvent = string.Empty;
		private int m_sndOnNoSpaceOnBoatVOEventID = 0;
		[SerializeField]
		private string m_sndOnOpenChestVOEvent = string.Empty;
		private int m_sndOnOpenChestVOEventID = 0;
		[SerializeField]
		private string m_sndOnWaterRespawnVOEvent = string.Empty;
		private int m_sndOnWaterRespawnVOEventID = 0;
		[SerializeField]
		private string m_sndOnLavaRespawnVOEvent = string.Empty;
		private int m_sndOnLavaRespawnVOEventID = 0;
		[SerializeField]
		private string m_sndOnFallRespawnVOEvent = string.Empty;
		private int m_sndOnFallRespawnVOEventID = 0;
		#endregion

		#region Grab Stuff

		internal Grab currentGrab = null;
		[NonSerialized]
		public List<Grab> availableGrabs = new List<Grab>();

		#endregion

		#region Ability Stuff

		[Space( 10)]
		[SerializeField]
		private BaseAbility m_primaryAbility;
		[SerializeField]
		private BaseAbility m_secondaryAbility;
		[SerializeField]
		private BaseAbility m_bmoTorchAbility;
		[SerializeField]
		private bool m_canUseBothAbilitiesAtTheSameTime = false;


		[NonSerialized]
		public bool canUseSecondaryAbility = false;
		[NonSerialized]
		public AbilityData abilityData;

		#endregion

		#region Step Surface Stuff

		private StepSurfaces m_stepSurfaceProbe = null;
		private Vector3 m_lastSurfaceProbed;
		[FormerlySerializedAs("m_DistanceToProbeSurface")]
		[SerializeField]
		private float m_distanceToProbeSurface = 2.0f;
		#endregion

		[NonSerialized]
		public bool canBeSeen = true;

		/// <summary>
		/// Non-null while an agent enable is waiting on its delay. SetDestination uses this to tell
		/// "pending" apart from "off".
		/// </summary>
		private Coroutine m_delayedNavMeshAgentCoroutine = null;
		/// <summary>
		/// Pending delayed collider toggle started by EnterBoat. EnableCollider cancels it so an
		/// immediate change is not overwritten two frames later.
		/// </summary>
		private Coroutine m_delayedColliderCoroutine = null;

		#region Properties

		public bool IsLeader {
			get { return m_isLeader; }
		}

		/// <summary>
		/// True in Jump, PartyJump or Fall. The state machine's integer state is cast to its enum
		/// to compare.
		/// </summary>
		public bool isInTheAir {
			get {
				ATPlayerStateMachine.States currentState = (ATPlayerStateMachine.States)m_stateMachine.currentState;
				return currentState == ATPlayerStateMachine.States.Jump
				|| currentState == ATPlayerStateMachine.States.PartyJump
				|| currentState == ATPlayerStateMachine.States.Fall;
			}
		}

		public bool isStandingGround {
			get { return (ATPlayerStateMachine.States)m_stateMachine.currentState == ATPlayerStateMachine.States.PartyWait; }
		}

		public bool isSwitchingAbilities { get { return m_switchingAbilities; } }

		/// <summary>
		/// Linear scan for the nearest registered pickup within 4 units, compared on squared
		/// distance (16). The comparison is strict, so a pickup exactly 4 units away is excluded,
		/// and on equal distance the earlier entry wins. Returns null when none is in range.
		/// </summary>
		public Pickup closestPickup {
			get {
				int numberOfPickups = availablePickups.Count;
				Vector3 pos = transform.position;
				float bestDistance = 4.0f * 4.0f;
				Pickup closest = null;
				for (int i = 0; i < numberOfPickups; i++) {
					var del = availablePickups[i].transform.position - pos;
					var sqrMag = del.sqrMagnitude;
					if (sqrMag < bestDistance) {
						bestDistance = sqrMag;
						closest = availablePickups[i];
					}
				}
				return closest;
			}
		}

		/// <summary>
		/// An active ability can veto a leader switch. The primary ability is checked first and its
		/// answer is final. With no active ability, switching is allowed.
		/// </summary>
		public bool CanSwitchLeader {
			get {
				if (IsPrimaryAbilityActive) {
					return m_primaryAbility.CanSwitchLeader();
				}
				if (IsSecondaryAbilityActive) {
					return m_secondaryAbility.CanSwitchLeader();
				}
				return true;
			}
		}

		public bool IsPrimaryAbilityActive {
			get { return m_primaryAbility != null && m_primaryAbility.IsActive; }
		}

		public bool IsSecondaryAbilityActive {
			get { return m_secondaryAbility != null && m_secondaryAbility.IsActive; }
		}

		/// <summary>
		/// Unlike IsSecondaryAbilityActive, this does not check for a missing secondary ability.
		/// </summary>
		public bool CanTriggerSecondaryAbility {
			get { return !m_secondaryAbility.IsActive && m_secondaryAbility.CanActivateAbility(); }
		}

		public StepSurfacesEnum CurrentStepSurface {
			get { return m_stepSurfaceProbe != null ? m_stepSurfaceProbe.CurrentStepSurface : StepSurfacesEnum.None; }
		}
		#endregion

		#region Core Methods

		/// <summary>
		/// Caches components and per-instance IDs. The stopping distance is captured before any
		/// SetDestination call can change it. PawnInfo is initialized immediately if the
		/// UpgradeManager has finished loading; otherwise it waits for that manager's
		/// OnLoadingComplete event. The audio event names are resolved to IDs once here, so later
		/// sound calls post by ID.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			m_rigidbody = GetComponent<Rigidbody>();
			m_agent = GetComponent<NavMeshAgent>();
			m_navMeshObstacle = GetComponent<NavMeshObstacle>();
			m_stateMachine = GetComponent<ATPlayerStateMachine>();
			// `as` cast: yields null if the base controller is not an ATPlayerController.
			m_atPlayerController = m_playerController as ATPlayerController;


			m_battleStateMachine = GetComponent<BattleStateMachine>();
			m_trainingStateMachine = GetComponent<ATPlayerTrainingStateMachine>();

			m_pawnInfo = GetComponent<PawnInfo>();
			m_originalStopDistance = m_agent.stoppingDistance;

			if (attackCollider != null) {
				attackCollider.SetActive(false);
			}

			m_stepSurfaceProbe = new StepSurfaces();
			m_lastSurfaceProbed = transform.position;

			if (Singleton<UpgradeManager>.Instance.isLoadingComplete) {
				m_pawnInfo.Initialize(this);
			} else {
				Singleton<UpgradeManager>.Instance.OnLoadingComplete += OnLoadingComplete;
			}

			m_sndOnPickupQuestItemEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnPickupQuestItemEvent);
			m_sndOnPickupQuestItemVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnPickupQuestItemVOEvent);
			m_sndOnNoSpaceOnBoatVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnNoSpaceOnBoatVOEvent);
			m_sndOnOpenChestVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnOpenChestVOEvent);
			m_sndOnWaterRespawnVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnWaterRespawnVOEvent);
			m_sndOnLavaRespawnVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnLavaRespawnVOEvent);
			m_sndOnFallRespawnVOEventID = Fabric.EventManager.GetIDFromEventName(m_sndOnFallRespawnVOEvent);
			propertyColourTintEnabledID = Shader.PropertyToID("_Colour_Tint_Enabled");
		}

		[SerializeField]
		private GameObject[] m_phonemes = new GameObject[0];
		/// <summary>
		/// Toggles every assigned phoneme object. Null slots in the array are skipped.
		/// </summary>
		private void SetPhonemesActive(bool active)
		{
			for (int i = 0; i < m_phonemes.Length; i++) {
				if (m_phonemes[i] != null) {
					m_phonemes[i].SetActive(active);
				}
			}
		}

		internal ATPlayerController GetATController()
		{
			return m_atPlayerController;
		}

		/// <summary>
		/// Handler hooked in Awake when upgrades are still loading. It finishes the PawnInfo setup
		/// deferred there.
		/// </summary>
		void OnLoadingComplete()
		{
			m_pawnInfo.Initialize(this);
		}

		/// <summary>
		/// Only transitions into or out of FireKingdom matter, and only once the configured quest
		/// is complete. Entering sets the tint flag to 1 on every character material; leaving sets
		/// it to 0. A move between two other regions returns at the first check.
		/// </summary>
		public void OnGameRegionChanged(GameRegion oldRegion, GameRegion newRegion)
		{
			if (oldRegion != GameRegion.FireKingdom && newRegion != GameRegion.FireKingdom) {
				return;
			}
			if (SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(m_questToTriggerBlueFireKingdomMode) == false) {
				return;
			}
			int materialCount = m_characterMaterials.Length;
			//we entering fire kingdom
			if (newRegion == GameRegion.FireKingdom) {

				for (int i = 0; i < materialCount; i++) {
					m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 1.0f);
				}

				//we are going from fire to something else
			} else if (oldRegion == GameRegion.FireKingdom) {
				for (int i = 0; i < materialCount; i++) {
					m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 0.0f);
				}
			}
		}

		/// <summary>
		/// While on the scooter, the agent checks are skipped entirely.
		/// </summary>
		public override void DoUpdate()
		{
			if (m_atPlayerController.IsScooter) {
				return;
			}
			UpdateNavMeshAgent();
		}

		/// <summary>
		/// Runs each update while the agent is active. It raises OnOffMeshLink when manual link
		/// traversal begins, and it applies the requested end rotation once the path is done.
		/// </summary>
		private void UpdateNavMeshAgent()
		{
			if (!m_agent.isActiveAndEnabled) {
				return;
			}

			// trigger off-mesh link event (will only trigger once per link)
			if (!m_isOnOffMeshLink && !m_agent.autoTraverseOffMeshLink && m_agent.isOnOffMeshLink) {
				m_isOnOffMeshLink = true;
				if (OnOffMeshLink != null) {
					OnOffMeshLink(m_agent);
				}
			}

			// set the correct rotation at the end of the path
			if (!m_agent.pathPending && m_agent.remainingDistance <= m_agent.stoppingDistance
			    && m_agentDestinationRotation != Quaternion.identity) {
				EnableNavMeshAgent(false);
				transform.rotation = m_agentDestinationRotation;
			}
		}

		/// <summary>
		/// The leader is driven directly, so its agent is disabled and its walk-position trail
		/// starts at its current spot. A non-leader stops its controller and either follows the
		/// leader or holds position, depending on canFollow.
		/// </summary>
		public void SetLeader(bool isLeader, bool canFollow = true)
		{
			m_isLeader = isLeader;
			if (isLeader) {
				EnableNavMeshAgent(false);
				m_stateMachine.BecomeLeader();
				m_atPlayerController.StartLastWalkPositions(transform.position);
			} else {
				m_atPlayerController.Stop();

				if (canFollow) {
					m_stateMachine.FollowLeader(false);
				} else {
					m_stateMachine.StandGround();
				}
			}

		}
		/// <summary>
		/// Pushes a speed and makes it current. Pair every call with RemoveOverrideMovementSpeed
		/// using the same value.
		/// </summary>
		public void SetOverrideMovementSpeed(float speed)
		{
			m_speedModifierStack.Add(speed);
			overrideSpeedValue = speed;
			overrideSpeed = true;
			Debug.Log("Override Speed: " + overrideSpeedValue);
		}

		/// <summary>
		/// List.Remove drops the first equal entry, and the speed in effect becomes the last
		/// remaining one. For example, after pushing 0.5 then 2.0, removing 2.0 leaves 0.5, and
		/// removing 0.5 leaves an empty stack, which turns the override off and resets the speed to
		/// 1.0.
		/// </summary>
		public void RemoveOverrideMovementSpeed(float speed)
		{
			m_speedModifierStack.Remove(speed);
			int newCount = m_speedModifierStack.Count;
			overrideSpeed = newCount > 0;
			overrideSpeedValue = (overrideSpeed) ? m_speedModifierStack[newCount - 1] : 1.0f;
			Debug.Log("Override Speed: " + overrideSpeed + " > " + overrideSpeedValue);
		}

		/// <summary>
		/// Undoes StandGround: the agent is re-enabled (after its usual delay) and the pawn rejoins
		/// the formation.
		/// </summary>
		public void CancelStandGround()
		{
			EnableNavMeshAgent(true);
			m_stateMachine.FollowLeader(true);
		}

		public void SetWorldTransform(Transform t)
		{
			m_worldParentTransform = t;
		}

		/// <summary>
		/// Probes the floor only after the pawn has moved more than m_distanceToProbeSurface since
		/// the last probe, compared squared. With the default of 2, the pawn must move more than 2
		/// units, a squared distance over 4.
		/// </summary>
		public void CheckStepSurface()
		{
			if ((position - m_lastSurfaceProbed).sqrMagnitude > m_distanceToProbeSurface * m_distanceToProbeSurface) {
				m_stepSurfaceProbe.ProbeFloorForStepsSound(transform, (int)m_playerController.walkableLayer);
				m_lastSurfaceProbed = position;
			}
		}

		/// <summary>
		/// Maps the world yaw to a z-axis rotation for a 2D map marker. The resulting angle is 180
		/// minus yaw: facing +z (yaw 0) gives 180, and yaw 90 gives 90.
		/// </summary>
		public Quaternion GetMapRotation()
		{
			Quaternion rot = Quaternion.LookRotation(this.gameObject.transform.forward);
			float angle = rot.eulerAngles.y - 180f;
			angle *= -1;   //war - is wegen dem zeiger :D

			return Quaternion.Euler(0, 0, angle);
		}
		public Vector3 GetPlayerPosition()
		{
			return this.gameObject.transform.position;
		}
		/// <summary>
		/// Chooses its source by mode: the boat's speed when mounted, the scooter ability when this
		/// is Jake riding, and otherwise the controller's movement speed.
		/// </summary>
		public float GetPlayerSpeed()
		{
			if (IsOnABoat()) {
				return m_boat.GetCurrentSpeed();
			}
			if (playerType == PlayerType.Jake && m_atPlayerController.IsScooter) {
				var ability = m_primaryAbility as JakeScooterAbility;
				return ability.GetCurrentSpeed();
			}
			return m_atPlayerController.GetMovementSpeed();
		}

		public bool BoatInMotion()
		{
			if (m_boat) {
				return m_boat.InMotion();
			}
			return false;
		}

		public Vector3 BoatCameraOffset {
			get { return m_boat != null ? m_boat.lookAtBoatTransform.position - m_boat.transform.position : Vector3.zero; }
		}

		internal bool CanBecomeLeader()
		{
			return isPartyJumping == false;
		}

		public Vector3 ScooterCameraOffset {
			get {
				return Vector3.zero;
			}
		}

		/// <summary>
		/// Returns 0 unless this pawn is Jake and his primary ability (the scooter) is active.
		/// </summary>
		private float GetScooterNormalizedSpeed()
		{
			if (playerType == PlayerType.Jake && m_primaryAbility.IsActive) {
				var ability = m_primaryAbility as JakeScooterAbility;
				return ability.GetNormalizedSpeed();
			}
			return 0;
		}

		/// <summary>
		/// Boat speed takes priority. Otherwise the scooter value is returned, which is 0 for
		/// anyone but an active Jake.
		/// </summary>
		public float GetVehicleNormalizedSpeed()
		{
			if (IsOnABoat()) {
				return (m_boat != null) ? m_boat.GetNormalizedSpeed() : 0;
			}
			return GetScooterNormalizedSpeed();
		}


		public Transform GetBoatTransform()
		{
			return (m_boat != null) ? m_boat.transform : null;
		}

		public Vector3 GetNavMeshVelocity()
		{
			return m_agent.velocity;
		}
		#endregion

		#region Battle Actions
		public event DeathHandler OnDeath;
		public event HurtHandler OnHurt;
		public event HealHandler OnHeal;

		/// <summary>
		/// OnDeath is raised only when the hit left the pawn dead and the damage was positive, so a
		/// zero-damage hit on a pawn that is already dead raises no death.
		/// </summary>
		public void Hurt(IBattlePawn instigator, int damage, DamageType damageType, bool overskronked)
		{
			OnHurt(instigator, this, damage, damageType);
			if (!isAlive && damage > 0) {
				OnDeath(instigator, this, overskronked);
			}
		}

		public void Heal(IBattlePawn instigator, int value, bool revive)
		{
			if (OnHeal != null) {
				OnHeal(instigator, this, value, revive);
			}
		}

		public BattleActionList battleActions {
			get { return m_battleAbililties; }
		}

		public PawnInfo info {
			get { return m_pawnInfo; }
		}

		public Team team {
			get { return Team.Player; }
		}

		/// <summary>
		/// The leader's initiative is ten times its speed, so it acts first. For example, a speed
		/// of 5 gives 50 for the leader and 5 for a follower.
		/// </summary>
		public float initiative {
			get { return IsLeader ? m_pawnInfo.speed * 10 : m_pawnInfo.speed; }
		}

		public bool isAlive {
			get { return m_pawnInfo.isAlive; }
		}

		public int size {
			get { return 1; }
		}

		public BattlePosition battlePosition {
			get { return m_battlePosition; }
			set { m_battlePosition = value; }
		}

		public BattleStateMachine bsm {
			get { return m_battleStateMachine; }
		}

		public ActionExecutor[] actionExecutors {
			get { return m_actionExecutors; }
		}

		/// <summary>
		/// Reads the position from PawnInfo but writes it straight to the transform.
		/// </summary>
		public Vector3 pos {
			get { return m_pawnInfo.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Freezes the body for battle. A mounted pawn is unparented from the boat; EndBattle puts
		/// it back through AfterBoatBattle.
		/// </summary>
		public void PreStartBattle()
		{
			EnableNavMeshAgent(false);
			m_atPlayerController.PreStartBattle();
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			if (IsOnABoat()) {
				transform.parent = null;
			}
		}

		public void StartBattle()
		{
			info.StartBattle();
			m_atPlayerController.StartBattle();
		}

		/// <summary>
		/// Undoes PreStartBattle by clearing only the two freeze flags, so other constraints
		/// survive. All battle event subscribers are dropped. A mounted pawn is re-seated on the
		/// boat; otherwise followers get their agent back and the leader stays agent-free.
		/// </summary>
		public void EndBattle()
		{
			m_atPlayerController.StartExploration();
			m_rigidbody.constraints &= ~(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation);
			OnHurt = null;
			OnHeal = null;
			OnDeath = null;
			if (IsOnABoat()) {
				AfterBoatBattle();
			} else {
				EnableNavMeshAgent(!m_isLeader);
			}
		}

		/// <summary>
		/// Same freeze and unparent steps as PreStartBattle, but it also starts training on the
		/// controller right away.
		/// </summary>
		public void PreStartTraining()
		{
			EnableNavMeshAgent(false);
			m_atPlayerController.PreStartTraining();
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			if (IsOnABoat()) {
				transform.parent = null;
			}

			m_atPlayerController.StartTraining();
		}

		/// <summary>
		/// Registers this character with the training controller and turns on the training state
		/// machine, which EndTraining turns off again.
		/// </summary>
		public void StartTraining()
		{
			SelveNexGame.ATInstance.trainingController.RegisterCharacter(playerType);
			m_trainingStateMachine.enabled = true;
		}

		/// <summary>
		/// Mirrors EndBattle, except that the hurt, heal and death subscribers are kept.
		/// </summary>
		public void EndTraining()
		{
			m_trainingStateMachine.enabled = false;
			m_atPlayerController.StartExploration();
			m_rigidbody.constraints &= ~(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation);
			if (IsOnABoat()) {
				AfterBoatBattle();
			} else {
				EnableNavMeshAgent(!m_isLeader);
			}
		}

		/// <summary>
		/// Hides the held prop and freezes the body. EndInterrogation reverses both.
		/// </summary>
		public void StartInterrogation()
		{
			if (propTransform != null) {
				propTransform.gameObject.SetActive(false);
			}
			m_atPlayerController.StartInterrogation();
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		}

		public void EndInterrogation()
		{
			if (propTransform != null) {
				propTransform.gameObject.SetActive(true);
			}
			m_atPlayerController.StopInterrogation();
			m_rigidbody.constraints &= ~(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation);
		}

		public void PreStartSidequestDialog()
		{
			EnableNavMeshAgent(false);
			m_atPlayerController.PreStartSidequestDialog(m_isLeader);
		}

		/// <summary>
		/// Stop disables the controller before the pawn is teleported to the dialog spot.
		/// EndSidequestDialog re-enables it through EnableController.
		/// </summary>
		public void StartSidequestDialog(Transform newTransform)
		{
			if (propTransform != null) {
				propTransform.gameObject.SetActive(false);
			}
			Stop();
			m_atPlayerController.StartSidequestDialog(m_isLeader);
			Teleport(newTransform.position, newTransform.rotation);
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		}

		/// <summary>
		/// Restores the state from before the dialog: the follower agent, the controller, the prop,
		/// exploration mode and an unfrozen body.
		/// </summary>
		public void EndSidequestDialog()
		{
			EnableNavMeshAgent(!m_isLeader);
			EnableController();
			if (propTransform != null) {
				propTransform.gameObject.SetActive(true);
			}
			m_atPlayerController.StopSidequestDialog(m_isLeader);
			m_atPlayerController.StartExploration();
			m_rigidbody.constraints &= ~(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation);
		}

		public void StartInitialCutscene()
		{
			m_atPlayerController.StartInitialCutscene();
		}

		public void StopInitialCutscene()
		{
			m_atPlayerController.StopInitialCutscene();
		}

		public void SetControlsEnabled(bool enabled)
		{
			m_atPlayerController.SetControlsEnabled(enabled);
		}

		/// <summary>
		/// Halts the current movement and disables the controller. EnableController turns it back
		/// on.
		/// </summary>
		internal void Stop()
		{
			m_playerController.Stop();
			m_playerController.enabled = false;
		}

		internal void EnableController()
		{
			m_playerController.enabled = true;
		}
		#endregion

		#region Boat stuff
		internal bool IsOnABoat()
		{
			return m_boat != null;
		}

		/// <summary>
		/// Requires Marceline in the party as well as a boat that can shoot.
		/// </summary>
		internal bool BoatCanShoot()
		{

			return m_boat != null && party.marceline != null && m_boat.CanShoot();
		}

		internal void BoatShoot()
		{
			if (m_boat != null) {
				m_boat.Shoot();
			}
		}

		/// <summary>
		/// Requires Jake in the party as well as a boat that allows the loot catch.
		/// </summary>
		internal bool BoatCanJakeCatchLoot()
		{

			return m_boat != null && party.jake != null && m_boat.CanBoatJakeCatchLoot();
		}

		internal void BoatJakeCatchLoot()
		{
			if (m_boat != null) {
				m_boat.JakeCatchLoot();
			}
		}

		/// <summary>
		/// The BMO navigation app helpers below act only when mounted with BMO in the party;
		/// otherwise they do nothing or report false.
		/// </summary>
		internal void SetupBMONavigationApp()
		{
			if (!IsOnABoat() || party.bmo == null) {
				return;
			}
			m_boat.SetupBMOApp();
		}

		internal void UpdateBMONavigationApp()
		{
			if (!IsOnABoat() || party.bmo == null) {
				return;
			}
			m_boat.UpdateBMOApp();
		}

		internal bool IsBMOAppActive()
		{
			if (!IsOnABoat() || party.bmo == null) {
				return false;
			}
			return m_boat.IsBMOAppActive();
		}

		internal void StopBMONavigationApp()
		{
			if (!IsOnABoat() || party.bmo == null) {
				return;
			}
			m_boat.StopBMOApp();
		}

		/// <summary>
		/// Mounts the pawn on the boat. Any scooter and the BMO torch are stopped first, and this
		/// character's audio zone list is cleared. The collider is turned off two frames later. The
		/// pawn copies the mount transform, remembers its current parent, becomes a child of the
		/// boat and turns kinematic. A pending agent enable is cancelled so the agent cannot come
		/// back on while seated. m_boat is assigned before the controller and wheel setup, which
		/// read it.
		/// </summary>
		internal void EnterBoat(Boat boat)
		{
			if (m_atPlayerController.IsScooter) {
				StopScooter(true);
			}
			StopBMOTorch();
			AudioEnvironmentZoneManager.Instance.ClearZoneList(GetPlayerTypeIndex(playerType));
			m_delayedColliderCoroutine = StartCoroutine(EnableColliderWithDelay(false));
			Transform boatPart = boat.GetMountTransform(this.playerType);
			transform.localPosition = boatPart.position;
			transform.rotation = boatPart.rotation;
			m_worldParentTransform = transform.parent;
			transform.parent = boat.transform;
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			m_rigidbody.isKinematic = true;

			if (m_delayedNavMeshAgentCoroutine != null) {
				StopCoroutine(m_delayedNavMeshAgentCoroutine);
			}
			// isStopped is set only while the agent is on a NavMesh, because Unity rejects it
			// otherwise.
			if (m_agent.enabled) {
				if (m_agent.isOnNavMesh) {
					m_agent.isStopped = true;
				}
				EnableNavMeshAgent(false);
			}

			// Only the leader steers, so only the leader registers as captain.
			if (m_isLeader) {
				boat.RegisterCaptain(this);
			}
			m_boat = boat;
			m_atPlayerController.EnterBoat();
			if (playerType == PlayerType.Finn) {
				m_boat.SetWheelRef(propTransform);
			}
			CheckForBlue();
			if (OnEnterBoat != null) {
				OnEnterBoat();
			}
		}

		/// <summary>
		/// Re-seats a pawn that PreStartBattle or PreStartTraining unparented. It needs m_boat to
		/// still be set.
		/// </summary>
		internal void AfterBoatBattle()
		{
			Transform boatPart = m_boat.GetMountTransform(this.playerType);
			transform.localPosition = boatPart.position;
			transform.rotation = boatPart.rotation;
			transform.parent = m_boat.transform;
			m_atPlayerController.EnterBoat();
		}

		/// <summary>
		/// StartCoroutine runs this body up to the first yield before it returns, so the stop call
		/// sees the previous coroutine, not this one. Two null yields wait two frames before the
		/// collider is set.
		/// </summary>
		IEnumerator EnableColliderWithDelay(bool enable)
		{
			if (m_delayedColliderCoroutine != null) {
				StopCoroutine(m_delayedColliderCoroutine);
			}
			yield return null;
			yield return null;
			m_collider.enabled = enable;
		}

		/// <summary>
		/// Cancels any delayed toggle so this immediate setting is the one that stays.
		/// </summary>
		internal void EnableCollider(bool enable = true)
		{
			if (m_delayedColliderCoroutine != null) {
				StopCoroutine(m_delayedColliderCoroutine);
			}
			m_collider.enabled = enable;

		}

		/// <summary>
		/// Reverses EnterBoat: the body is unfrozen and non-kinematic, jumping is enabled, the
		/// saved parent is restored and cleared, the pawn is placed at the exit pose and a follower
		/// gets its agent back. The leader unregisters as captain and restores its audio zone list.
		/// m_boat is cleared last because SetWheelRef and CheckForBlue run before it.
		/// </summary>
		internal void ExitBoat(Vector3 position, Quaternion rotation)
		{
			// Clears both freeze flags; this is the same as clearing their union.
			m_rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition & ~RigidbodyConstraints.FreezeRotation;
			m_rigidbody.isKinematic = false;
			m_atPlayerController.currentControlState.jumpingEnabled = true;
			transform.parent = m_worldParentTransform;
			m_worldParentTransform = null;
			transform.position = position;
			transform.rotation = rotation;

			EnableNavMeshAgent(!m_isLeader);

			if (OnExitBoat != null) {
				OnExitBoat();
			}
			EnableCollider(true);
			if (m_isLeader) {
				m_boat.RegisterCaptain(null);
				AudioEnvironmentZoneManager.Instance.SetCurrentList(GetPlayerTypeIndex(playerType));
			}
			m_atPlayerController.ExitBoat();
			if (playerType == PlayerType.Finn) {
				m_boat.SetWheelRef(null);
			}
			CheckForBlue();
			m_boat = null;
		}

		/// <summary>
		/// Copies stick and trigger input to the boat. The steering and acceleration tutorials are
		/// triggered whenever that input is nonzero.
		/// </summary>
		internal void SetBoatMovement(Vector3 movement)
		{
			m_boat.movement = movement;

			var instance = SelveNexGame.ATInstance;
			m_boat.forward = instance.atInputManager.boatForward;
			m_boat.brake = instance.atInputManager.boatBackward;

			if (m_boat.movement.sqrMagnitude > 0) {
				instance.tutorial.Trigger(Tutorial.Type.BoatSteering);
			}

			if (m_boat.forward != 0 || m_boat.brake != 0) {
				instance.tutorial.Trigger(Tutorial.Type.BoatAcceleration);
			}
		}
		#endregion

		#region Blue Stuff

		/// <summary>
		/// Sets the tint from current state rather than from a region transition. It is on only
		/// when the quest is complete and the region is FireKingdom; in every other case it is 0.
		/// </summary>
		public void CheckForBlue()
		{
			int materialCount = m_characterMaterials.Length;
			var atInstance = SelveNexGame.ATInstance;
			if (atInstance.playerProgress.questLog.HasCompletedQuest(m_questToTriggerBlueFireKingdomMode) == false) {
				for (int i = 0; i < materialCount; i++) {
					m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 0.0f);
				}
				return;
			}

			GameRegion region = atInstance.gameRegion;
			if (region == GameRegion.FireKingdom) {
				for (int i = 0; i < materialCount; i++) {
					m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 1.0f);
				}
			} else {
				for (int i = 0; i < materialCount; i++) {
					m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 0.0f);
				}
			}
		}

		/// <summary>
		/// Turns on the tint for every material, with no quest or region check.
		/// </summary>
		public void TurnBlue()
		{
			int materialCount = m_characterMaterials.Length;
			for (int i = 0; i < materialCount; i++) {
				m_characterMaterials[i].SetFloat(propertyColourTintEnabledID, 1.0f);
			}
		}
		#endregion
		/// <summary>
		/// The audio zone list is chosen after party.SwitchLeader, so it follows the new leader
		/// rather than this pawn.
		/// </summary>
		internal void SwitchLeader(bool forward = true)
		{
			Singleton<InGameUI>.Instance.ExplorationHUD.RotateCharacters(forward);
			party.SwitchLeader(forward);
			AudioEnvironmentZoneManager.Instance.SetCurrentList(GetPlayerTypeIndex(party.leader.playerType));
		}

		/// <summary>
		/// Rebuilds interaction prompts each call. Any prompt is hidden first, then the overlap
		/// over the Trigger layer is scanned for colliders tagged Ability. Each such trigger
		/// enables the secondary ability and ability data on the member who can use it; that member
		/// is skipped if absent. This pawn gets a button prompt for its own triggers and a "nearby"
		/// marker for other members'.
		/// </summary>
		internal void CheckForPrompts()
		{
			if (Singleton<InGameUI>.Instance == null) {
				return;
			}
			var hud = Singleton<InGameUI>.Instance.ExplorationHUD;
			if (hud == null) {
				return;
			}
			// Direct cast: the collider must be a CapsuleCollider.
			CapsuleCollider capComp = (CapsuleCollider)colliderComponent;
			int count = capComp.OverlapCapsuleNonAlloc(m_colliderBuffer, 1<<LayerMask.NameToLayer("Trigger"));
			hud.HidePrompt(false);
			for (int i = 0; i < count; i++) {
				if (m_colliderBuffer[i].CompareTag("Ability")) {
					var trigger = m_colliderBuffer[i].GetComponent<AbilityTrigger>();
					var character = party.GetMember(trigger.CanBeUsedBy);

					if (character == null) {
						continue;
					}

					character.canUseSecondaryAbility = true;
					character.abilityData = trigger.AbilityData;
					if (trigger.CanBeUsedBy == this.playerType) {
						hud.ShowPrompt(trigger.PromptTextID, Prompt.Button.Ability, null);
					} else {
						hud.ShowAbilityNearby(trigger.CanBeUsedBy, false);
					}
				}
			}
		}

		internal void SetParty(Party party)
		{
			this.party = party;
		}

		/// <summary>
		/// Computes this member's formation slot behind the leader. The origin sits one
		/// party.distance behind the leader, and slots 1 and 3 lie one distance to either side of
		/// it along Cross(forward, up). Slot 2 sits a further distance back. For example, with the
		/// leader at the origin facing +z and a distance of 2, slot 1 is (-2,0,-2), slot 2 is
		/// (0,0,-4) and slot 3 is (2,0,-2). Slot 0 keeps the previously stored target. The result
		/// is then adjusted for the camera's line of sight.
		/// </summary>
		internal Vector3 UpdateTargetPosition()
		{
			// Without a party, the pawn's own position is its target.
			if (party == null) {
				m_targetPosition = transform.position;
				return m_targetPosition;
			}
			m_leaderPosition = party.leader.transform.position;
			Vector3 dir = party.leader.transform.forward;
			int partyPosition = party.GetPartyPosition(this);

			Vector3 shift = dir * party.distance;
			Vector3 origin = m_leaderPosition - shift;

			switch (partyPosition) {
			case 0:           //leader
				break;
			case 1:           //right
				Vector3 right = Vector3.Cross(m_leaderPosition - origin, Vector3.up);
				m_targetPosition = origin + right.normalized * party.distance;
				break;
			case 2:           //center
				m_targetPosition = origin - shift;
				break;
			case 3:           //left
				Vector3 left = Vector3.Cross(m_leaderPosition - origin, Vector3.up);
				m_targetPosition = origin - left.normalized * party.distance;
				break;
			default:           //all others (not possible with just four positions)
				m_targetPosition = origin;
				break;
			}

			/*The following code avoids the following problem. Think of the camera x is move buttons :
			 *  MMM
			 *  xLM
			 *  xMM
			 * Where M is party members, L is leader. If we were using direction based positioning, the member B
			 * well be blocking camera view. Here we "detect that pawn is blocking the view of the camera so we move it a bit closer"
			 */

			Vector3 cameraPos = ATCameraController.ATInstance.transform.position;
			// The camera is flattened to the leader's height, so the line-of-sight test works in
			// the horizontal plane.
			cameraPos.y = m_leaderPosition.y;
			Ray pawnViewRay = new Ray(cameraPos,
				                  party.leader.position - cameraPos);
			Vector3 posBlockingView = m_targetPosition;
			// The Ray direction is unit length, so this cross product's magnitude is the slot's
			// perpendicular distance from the camera-to-leader line. Below 1 unit, the slot is
			// pushed to 3 units off that line.
			float angle = Vector3.Cross(pawnViewRay.direction, posBlockingView - pawnViewRay.origin).magnitude;
			if (angle < 1) {//pretty much on the line
				//answer is orthog projection
				float t = Vector3.Dot(pawnViewRay.direction, m_targetPosition - pawnViewRay.origin);
				if (t == 0.0) {
					//you are right at camera, meaning you are leader basically
					t = -1.0f;
				}
				Vector3 projection = pawnViewRay.origin + pawnViewRay.direction * t;
				Vector3 closerPos = projection + (posBlockingView - projection).normalized * 3.0f;
				m_targetPosition = closerPos;
			}

			return m_targetPosition;
		}

		#region Pickup Stuff

		/// <summary>
		/// If pickups are registered but none is within the 4-unit range of closestPickup, the
		/// whole list is cleared. Those pickups then have to register again.
		/// </summary>
		internal bool HasPickupAvailable()
		{
			int numberOfPickups = availablePickups.Count;
			if (numberOfPickups > 0) {
				if (closestPickup != null) {
					return true;
				} else {
					availablePickups.Clear();
					return false;
				}

			} else {
				return false;
			}
		}

		/// <summary>
		/// Duplicate registrations are ignored, so the list holds each pickup once.
		/// </summary>
		internal void RegisterPickup(Pickup pickup)
		{
			if (availablePickups.Contains(pickup)) {
				return;
			}

			availablePickups.Add(pickup);
		}

		internal void UnregisterPickup(Pickup pickup)
		{
			availablePickups.Remove(pickup);
		}

		/// <summary>
		/// Both the quest item sound and its voice line are posted, in that order.
		/// </summary>
		internal void PlayQuestPickupSounds()
		{
			/* prioritize Quest SFX/VO playback */
			Fabric.EventManager.Instance.PostEvent(m_sndOnPickupQuestItemEventID, EventAction.PlaySound, gameObject);
			Fabric.EventManager.Instance.PostEvent(m_sndOnPickupQuestItemVOEventID, EventAction.PlaySound, gameObject);
		}

		internal void PlayWaterRespawnSound()
		{
			Fabric.EventManager.Instance.PostEvent(m_sndOnWaterRespawnVOEventID, EventAction.PlaySound, gameObject);
		}

		internal void PlayLavaRespawnSound()
		{
			Fabric.EventManager.Instance.PostEvent(m_sndOnLavaRespawnVOEventID, EventAction.PlaySound, gameObject);
		}

		internal void PlayFallRespawnSound()
		{
			Fabric.EventManager.Instance.PostEvent(m_sndOnFallRespawnVOEventID, EventAction.PlaySound, gameObject);
		}

		/// <summary>
		/// Uses the game-wide boat, not m_boat, so it works while the pawn is on foot. On success
		/// the pickup is force-stopped and progress is saved; when the boat is full, the no-space
		/// voice line plays instead.
		/// </summary>
		internal bool AddPassengerToBoat(SidequestPassengerPickup passenger)
		{
			Boat boat = SelveNexGame.ATInstance.boat;

			if (boat == null) {
				return false;
			}

			var added = boat.AddPassenger(passenger);
			if (added) {
				m_atPlayerController.ForceStopPickup(false);
				SelveNexGame.ATInstance.playerProgress.Save();
				return true;
			} else {
				Fabric.EventManager.Instance.PostEvent(m_sndOnNoSpaceOnBoatVOEventID, EventAction.PlaySound, gameObject);
			}
			return false;
		}
		#endregion

		#region Grab Stuff

		/// <summary>
		/// Duplicate registrations are ignored, the same way as for pickups.
		/// </summary>
		internal void RegisterGrab(Grab grab)
		{
			if (availableGrabs.Contains(grab)) {
				return;
			}

			availableGrabs.Add(grab);
		}

		internal void UnregisterGrab(Grab grab)
		{
			availableGrabs.Remove(grab);
		}

		#endregion

		#region Ability Methods

		/// <summary>
		/// Abilities fire only for the leader, with movement enabled, off the boat and outside a
		/// cutscene.
		/// </summary>
		private bool CanTriggerAbilities {
			get { return IsLeader && m_atPlayerController.currentControlState.movementEnabled && !IsOnABoat() && ((ATPlayerStateMachine.States)m_stateMachine.currentState) != ATPlayerStateMachine.States.Cutscene; }
		}

		/// <summary>
		/// Always acts on the party's Jake, whichever pawn calls it.
		/// </summary>
		internal void SetScooterRotation(Quaternion quaternion)
		{
			ATPlayerPawn jake = party.jake;
			var ability = jake != null ? jake.m_primaryAbility as JakeScooterAbility : null;
			if (ability != null) {
				ability.SetRotation(quaternion);
			}
		}

		/// <summary>
		/// Ticks the active abilities. Nothing runs while SwitchAbility is replacing the primary
		/// with the secondary.
		/// </summary>
		internal void UpdateAbilities()
		{
			if (m_switchingAbilities) {
				return;
			}

			if (m_primaryAbility != null && m_primaryAbility.IsActive) {
				m_primaryAbility.UpdateAbility();
			}

			if (m_secondaryAbility != null && m_secondaryAbility.IsActive) {
				m_secondaryAbility.UpdateAbility();
			}
		}

		/// <summary>
		/// The primary fires on press when allowed, provided the secondary is not active (unless
		/// both may run together). The secondary also needs canUseSecondaryAbility, which
		/// CheckForPrompts sets. If the primary blocks it but can be replaced, SwitchAbility swaps
		/// them.
		/// </summary>
		internal void ActivateAbilities(bool primaryAbilityWasPressed, bool secondaryAbilityWasPressed)
		{
			if (m_switchingAbilities) {
				return;
			}

			if (m_primaryAbility != null && !m_primaryAbility.IsActive
			    && primaryAbilityWasPressed && m_primaryAbility.CanActivateAbility() && CanTriggerAbilities) {
				if (m_secondaryAbility == null || m_secondaryAbility.IsActive == false || m_canUseBothAbilitiesAtTheSameTime == true) {
					m_primaryAbility.Activate();
				}
			}

			if (m_secondaryAbility != null && !m_secondaryAbility.IsActive
			    && canUseSecondaryAbility && secondaryAbilityWasPressed && m_secondaryAbility.CanActivateAbility() && CanTriggerAbilities) {
				if (m_primaryAbility.IsActive == false || m_canUseBothAbilitiesAtTheSameTime == true) {
					m_secondaryAbility.Activate();
					Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt(false);
				} else if (m_primaryAbility.IsActive && m_primaryAbility.CanReplaceAbility()) {
					StartCoroutine(SwitchAbility());
				}

			}

		}

		/// <summary>
		/// Deactivates the primary, waits one second, then activates the secondary. The flag blocks
		/// UpdateAbilities, ActivateAbilities and ResetSecondaryAbilityRoutine during the wait.
		/// </summary>
		private IEnumerator SwitchAbility()
		{
			m_switchingAbilities = true;
			m_primaryAbility.Deactivate();
			yield return new WaitForSeconds(1);
			m_secondaryAbility.Activate();
			m_switchingAbilities = false;
		}

		/// <summary>
		/// Acts on the party's Jake. forceStop goes through the scooter's forced stop, passing
		/// along whether it is already deactivating; otherwise it uses a normal Deactivate.
		/// </summary>
		public void StopScooter(bool forceStop)
		{
			var jake = party.jake;
			if (jake != null && jake.m_primaryAbility != null && jake.m_primaryAbility.IsActive) {
				if (forceStop) {
					var scooter = jake.m_primaryAbility as JakeScooterAbility;
					scooter.ForceStopScooter(scooter.IsDeactivating);
				} else {
					jake.m_primaryAbility.Deactivate();
				}
			}
		}

		public void StopScooterMovement()
		{
			var jake = party.jake;
			if (jake != null && jake.m_primaryAbility != null && jake.m_primaryAbility.IsActive) {
				var ability = jake.m_primaryAbility as JakeScooterAbility;
				ability.StopScooterMovement();
			}
		}

		/// <summary>
		/// A pawn holding its ground is not seated. Otherwise it copies the seat pose, remembers
		/// its parent, becomes a child of the seat, freezes and drops its agent.
		/// </summary>
		internal void EnterScooter(Transform newParent)
		{
			if (isStandingGround) {
				return;
			}
			transform.localPosition = newParent.position;
			transform.rotation = newParent.rotation;
			m_worldParentTransform = transform.parent;
			transform.parent = newParent.transform;
			m_rigidbody.constraints |= RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			if (m_agent.enabled) {
				if (m_agent.isOnNavMesh) {
					m_agent.isStopped = true;
				}
				EnableNavMeshAgent(false);
			}

		}

		/// <summary>
		/// Undoes EnterScooter, except for pawns standing ground. forceStop snaps the animator
		/// straight to Idle with a zero-length crossfade.
		/// </summary>
		internal void ExitScooter(bool forceStop = false)
		{
			if (isStandingGround) {
				return;
			}
			m_atPlayerController.StopScooter();
			transform.parent = m_worldParentTransform;
			m_worldParentTransform = null;
			EnableNavMeshAgent(true);
			m_rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition & ~RigidbodyConstraints.FreezeRotation;
			m_collider.enabled = true;

			if (forceStop) {
				var animator = GetComponent<Animator>();
				animator.CrossFade(m_animIdleID, 0.0f);
			}
		}

		internal void SetScooterMovement(Vector3 movement, float fwd_trigger, float bckw_trigger)
		{
			if (playerType != PlayerType.Jake) {
				return;
			}
			var ability = m_primaryAbility as JakeScooterAbility;
			ability.SetMovementInput(movement, fwd_trigger, bckw_trigger);
		}

		/// <summary>
		/// Falls back to Jake's own transform while his scooter is not active.
		/// </summary>
		internal Transform GetScooterAttachmentPoint()
		{
			ATPlayerPawn jake = party.jake;
			if (jake.m_primaryAbility != null && jake.m_primaryAbility.IsActive) {
				var ability = jake.m_primaryAbility as JakeScooterAbility;
				return ability.GetCharacterAttachmentPoint(playerType);
			}
			return jake.transform;
		}

		internal void AttachToScooter()
		{
			if (!m_atPlayerController.IsScooter) {
				return;
			}

			ATPlayerPawn jake = party.jake;
			if (jake.m_primaryAbility != null && jake.m_primaryAbility.IsActive) {
				var ability = jake.m_primaryAbility as JakeScooterAbility;
				ability.AttachCharacter(this);
			}
		}

		internal bool IsOnScooter()
		{
			return m_atPlayerController.IsScooter;
		}

		/// <summary>
		/// Returns the stretch ability's hand point while it is active; otherwise it returns Jake's
		/// transform.
		/// </summary>
		internal Transform GetJakesHandAttachmentPoint()
		{
			ATPlayerPawn jake = party.jake;
			if (jake.m_secondaryAbility != null && jake.m_secondaryAbility.IsActive) {
				var jakeStretch = jake.m_secondaryAbility as JakeStretchMoveAbility;
				return jakeStretch.GetCharacterAttachmentPoint(playerType);
			}

			return jake.transform;
		}

		internal void AttachToJakesHand()
		{
			ATPlayerPawn jake = party.jake;
			if (jake.m_secondaryAbility != null && jake.m_secondaryAbility.IsActive) {
				var jakeStretch = jake.m_secondaryAbility as JakeStretchMoveAbility;
				jakeStretch.AttachCharacterToHand(this);
			}
		}

		#endregion

		#region Challenges

		internal void PlayChestVOEvent()
		{
			Fabric.EventManager.Instance.PostEvent(m_sndOnOpenChestVOEventID, EventAction.PlaySound, gameObject);
		}
		#endregion

		internal void ResetMarcelineInvisibility()
		{
			if (playerType != PlayerType.Marceline) {
				return;
			}

			var invisibilityAbility = m_secondaryAbility as MarcelineInvisibilityAbility;
			if (invisibilityAbility != null) {
				invisibilityAbility.ResetInvisibility();
			}
		}

		#region BMO Torch

		/// <summary>
		/// The torch belongs to the party's BMO, so any member can start, query or stop it. Without
		/// a party these do nothing or return false.
		/// </summary>
		internal void StartBMOTorch()
		{
			if (party != null) {
				ATPlayerPawn bmo = party.bmo;
				if (bmo != null && bmo.m_bmoTorchAbility != null && !bmo.m_bmoTorchAbility.IsActive) {
					bmo.m_bmoTorchAbility.Activate();
				}
			}
		}

		public bool IsBMOTorchActive()
		{
			if (party != null) {
				ATPlayerPawn bmo = party.bmo;
				if (bmo != null && bmo.m_bmoTorchAbility != null) {
					return bmo.m_bmoTorchAbility.IsActive;
				}
			}
			return false;
		}

		public void StopBMOTorch()
		{
			if (party != null) {
				ATPlayerPawn bmo = party.bmo;
				if (bmo != null && bmo.m_bmoTorchAbility != null && bmo.m_bmoTorchAbility.IsActive) {
					bmo.m_bmoTorchAbility.Deactivate();
				}
			}
		}

		#endregion

		#region Navigation

		/// <summary>
		/// Uses 0.2 units of slack on top of the stopping distance: with a stopping distance of
		/// 0.5, anything within 0.7 counts. On arrival the path is cleared and the agent is handed
		/// back to the obstacle.
		/// </summary>
		internal bool HasReachedDestination()
		{
			if (!m_agent.isActiveAndEnabled) {
				return false;
			}
			var hasReached = m_agent.remainingDistance <= (m_agent.stoppingDistance + 0.2f);
			if (hasReached) {
				m_agent.ResetPath();
				EnableNavMeshAgent(false);
			}
			return hasReached;
		}

		internal void SetDestination(Vector3 destination)
		{
			SetDestination(destination, Quaternion.identity, m_originalStopDistance);
		}

		/// <summary>
		/// The call is dropped while movement is disabled. If the agent is off, or
		/// overrideDestination is set, the stopping distance and destination are applied in the
		/// callback run once the delayed enable finishes. If the agent is already on with nothing
		/// pending, they are applied now. If an enable is pending and there is no override, nothing
		/// changes and the queued destination stands.
		/// </summary>
		internal void SetDestination(Vector3 destination, Quaternion rotation, float stopDistance = 0.5f, bool overrideDestination = false)
		{
			if (m_stateMachine.disableMovement) {
				return;
			}
			m_agentDestinationRotation = rotation;

			if (overrideDestination) {
				if (m_delayedNavMeshAgentCoroutine != null) {
					StopCoroutine(m_delayedNavMeshAgentCoroutine);
				}
			}

			if (overrideDestination || !NavMeshAgentEnabledOrQueued()) {

				EnableNavMeshAgent(true, () => {
					m_agent.stoppingDistance = stopDistance;
					m_agent.SetDestination(destination);
				});

			} else if (!NavMeshAgentEnablingQueued()) {
				m_agent.stoppingDistance = stopDistance;
				m_agent.SetDestination(destination);
			}

		}

		bool NavMeshAgentEnabledOrQueued()
		{
			return m_agent.isActiveAndEnabled || m_delayedNavMeshAgentCoroutine != null;
		}

		bool NavMeshAgentEnablingQueued()
		{
			return m_delayedNavMeshAgentCoroutine != null;
		}

		internal delegate void Callback();

		/// <summary>
		/// Enabling turns the obstacle off at once but the agent only after a 0.1 second delay, so
		/// the two are never enabled together. A newer enable request replaces a pending one, along
		/// with its callback. Disabling cancels any pending enable, then turns the agent off and
		/// the obstacle on.
		/// </summary>
		internal void EnableNavMeshAgent(bool enabled, Callback EnabledCallback = null)
		{
			/* Disable/Enable NavMeshObstacle before we do it for NavMesh Agent */
			if (enabled) {
				m_navMeshObstacle.enabled = false;

				if (m_delayedNavMeshAgentCoroutine != null) {
					StopCoroutine(m_delayedNavMeshAgentCoroutine);
				}
				m_delayedNavMeshAgentCoroutine = StartCoroutine(DelayedNavmeshAgent(EnabledCallback));
			} else {
				if (m_delayedNavMeshAgentCoroutine != null) {
					StopCoroutine(m_delayedNavMeshAgentCoroutine);
					m_delayedNavMeshAgentCoroutine = null;
				}
				m_agent.enabled = false;
				m_navMeshObstacle.enabled = true;
			}
		}

		/// <summary>
		/// Clears the handle last, so NavMeshAgentEnablingQueued stays true while the callback
		/// runs.
		/// </summary>
		IEnumerator DelayedNavmeshAgent(Callback enabledCallback)
		{
			yield return new WaitForSeconds(0.1f);
			m_agent.enabled = true;
			if (enabledCallback != null) {
				enabledCallback();
			}
			m_delayedNavMeshAgentCoroutine = null;
		}

		/// <summary>
		/// Without snapping, the link is completed but the pawn is returned to where it stood,
		/// keeping the position its own movement reached. The once-per-link flag is reset either
		/// way.
		/// </summary>
		internal void FinishOffMeshLink(bool snapToTargetPoint)
		{
			if (m_agent.isActiveAndEnabled && m_agent.isOnNavMesh) {
				if (snapToTargetPoint) {
					m_agent.CompleteOffMeshLink();
				} else {
					Vector3 posBeforeCompleting = transform.position;
					m_agent.CompleteOffMeshLink();
					transform.position = posBeforeCompleting;
				}
			}
			m_isOnOffMeshLink = false;
		}
		#endregion Navigation

		#region Utility Methods

		internal void SplitFromParty()
		{
			party.RemoveMember(this);
			m_stateMachine.SplitFromParty();
		}

		internal void AddToParty(Party m_party)
		{
			m_party.AddMember(this);
			m_stateMachine.RejoinParty();
		}

		/// <summary>
		/// Teleport is refused while a teleport is already in progress, while mounted, during
		/// disembark, sailing or cutscene, and for passengers riding the scooter. Jake, as the
		/// scooter's owner, can still teleport.
		/// </summary>
		public bool CanTeleport()
		{
			if (m_atPlayerController.isTeleporting) {
				return false;
			}

			if (IsOnABoat()) {
				return false;
			}

			ATPlayerStateMachine.States currentState = (ATPlayerStateMachine.States)m_stateMachine.currentState;
			if (currentState == ATPlayerStateMachine.States.Disembark || currentState == ATPlayerStateMachine.States.Sailing || currentState == ATPlayerStateMachine.States.Cutscene) {
				return false;
			}

			if (IsOnScooter() && playerType != PlayerType.Jake) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// The pawn returns to its saved world parent first; a null parent puts it at the scene
		/// root. An enabled agent is warped and then turned off directly, leaving the obstacle as
		/// it was. Otherwise the transform is moved.
		/// </summary>
		internal void Teleport(Vector3 position)
		{
			m_stateMachine.Teleported();
			transform.parent = m_worldParentTransform;

			// only warp agent/teleport if currently enabled
			if (m_agent.enabled) {
				m_agent.Warp(position);
				m_agent.enabled = false;
			} else {
				transform.position = position;
			}
		}

		internal void Teleport(Vector3 position, Quaternion rotation)
		{
			Teleport(position);
			transform.rotation = rotation;
		}

		/// <summary>
		/// Disabling also stops the controller and hands navigation to the obstacle. Enabling only
		/// clears the state machine flag, without turning the agent back on.
		/// </summary>
		internal void EnableMovement(bool enable)
		{
			if (!enable) {
				m_playerController.Stop();
				EnableNavMeshAgent(false);
			}
			m_stateMachine.disableMovement = !enable;
		}

		internal void OnPlayerSpawn()
		{
			m_atPlayerController.OnPlayerSpawn();
		}

		/// <summary>
		/// Enables this component, then the controller hook, then the state machine.
		/// </summary>
		internal void OnPartyRegistered()
		{
			this.enabled = true;
			m_atPlayerController.OnPartyRegistered();
			m_stateMachine.enabled = true;
		}

		#endregion

		private Coroutine m_resetSecondaryAbilityRoutine = null;

		#region Secondary Ability methods

		/// <summary>
		/// Restarts the reset coroutine, so only the latest request runs.
		/// </summary>
		internal void ResetSecondaryAbility()
		{
			if (m_resetSecondaryAbilityRoutine != null) {
				StopCoroutine(m_resetSecondaryAbilityRoutine);
			}
			m_resetSecondaryAbilityRoutine = StartCoroutine(ResetSecondaryAbilityRoutine());
		}

		internal void SetSecondaryAbility(bool canUse, AbilityData abilityData)
		{
			canUseSecondaryAbility = true;
			this.abilityData = abilityData;
		}

		/// <summary>
		/// Waits out any ability switch before revoking the secondary ability, so a swap in
		/// progress is not cut off.
		/// </summary>
		internal IEnumerator ResetSecondaryAbilityRoutine()
		{
			while (isSwitchingAbilities) {
				yield return null;
			}
			canUseSecondaryAbility = false;
			abilityData = null;
		}

		#endregion Secondary Ability methods

		#region ISerializationCallbackReceiver
		public void OnBeforeSerialize()
		{
			// Caches the executors under the child named "BattleActions" at serialization time. If
			// that child is missing, Find returns null and the lookup throws. The component's own
			// transform is used: the cached one is only set by Awake, which a prefab never gets.
			Transform anchor = ((UnityEngine.Component)this).transform.Find("BattleActions");
			m_actionExecutors = anchor.GetComponents<ActionExecutor>();
		}

		public void OnAfterDeserialize()
		{
		}
		#endregion
	}
}
