/*
 * Runs an AI character's behaviour as a state machine over the States enum, switching by assigning
 * currentState. Each state's logic sits in methods named after it with _EnterState, _Update and
 * _ExitState suffixes. Movement settings, flags and targets come from the sibling ATAIPawn, and
 * paths are fed to the NavMeshAgent through GenerateNewPath. Animation requests go through
 * ATAIController. Outside code pushes scripted states (battle, cutscene, chase, ship, point of
 * interest), and the optional Pickup's events switch into and out of PickedUp. m_delay and
 * m_stateTimer are shared counters, reused by several states.
 */
using Fabric;
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

namespace Sellaren.SelveNex
{
	public class ATAIStateMachine : StateMachine
	{
		/// <summary>
		/// Run and Cutscene have no per-state methods in this class, and Battle has only an exit
		/// step.
		/// </summary>
		public enum States
		{
			Spawning,
			Idle,
			Wander,
			Run,
			WanderIdle,
			Patrol,
			PickedUp,
			Chase,
			Return,
			LookAtPOI,
			Battle,
			KnockedOut,
			OnShip,
			Cutscene
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		public bool IsIdle
		{
			// Only these four unscripted states count as idle, and LeaderBumpedIntoMe reacts only
			// while this is true.
			get
			{
				States state = (States)currentState;
				return (state == States.Idle || state == States.Wander || state == States.WanderIdle || state == States.Patrol);
			}
		}

		/// <summary>
		/// Taken from the agent, in degrees per second; the code below uses the same value for
		/// every manual turn.
		/// </summary>
		public float AngularSpeed
		{
			get { return m_agent.angularSpeed; }
		}

		private ATAIPawn m_pawn;

		private ATAIController m_controller;
		private NavMeshAgent m_agent;
		private NavMeshObstacle m_obstacle;
		private Animator m_animator;

		/// <summary>
		/// Hashed once per instance so Chase entry and exit can set the animator bool without
		/// rehashing the name.
		/// </summary>
		private int m_animIsChasingPlayerID = Animator.StringToHash("IsChasingPlayer");

		/// <summary>
		/// Optional; when set and the pawn is not on a ship, its pickup and putdown events move
		/// this machine into and out of PickedUp.
		/// </summary>
		[SerializeField]
		private Pickup m_pickup;

		// Spawning
		private float m_delay;

		// Wander
		private Vector3 m_wanderTarget;
		/// <summary>
		/// Earliest time Wander may start a run burst; SetNextRunTime pushes it 3 to 5 seconds
		/// ahead.
		/// </summary>
		private float m_nextRunTime;
		private float m_nextFidgetTime;
		private bool m_isFidgeting;
		/// <summary>
		/// While true, Idle returns right after setting speed to zero and its update does nothing,
		/// so the character holds still until the flag is cleared.
		/// </summary>
		private bool m_forcedIdleExternally = false;

		/// <summary>
		/// Elapsed-time counter shared by Patrol waits, the Chase repath interval, LookAtPOI dwell
		/// and the KnockedOut disappear countdown; each use resets it where that use starts.
		/// </summary>
		private float m_stateTimer;

		// Idle
		private Quaternion m_initialRotation;

		// Idle BumpedIntoMe
		private bool m_leaderBumpedIntoMe;
		/// <summary>
		/// Leader position captured at the bump; UpdateBumpedInto turns toward this fixed point,
		/// not the leader's live position.
		/// </summary>
		private Vector3 m_bumpedIntoPosition;

		// Patrol
		private int m_nextPatrolPointIndex;
		/// <summary>
		/// Copied from the pawn's timeToStopAtPatrolPoint each time a waypoint is reached.
		/// </summary>
		private float m_patrolPointWaitTime;
		/// <summary>
		/// Switches Patrol_Update between its moving phase and its waiting phase.
		/// </summary>
		private bool m_isWaiting;

		// Chase
		private float m_chaseUpdateRate = 0.2f;

		// LookAtPOI
		private Vector3 m_previousPOIPosition;

		/// <summary>
		/// One NavMeshPath reused for every CalculatePath call, so repathing does not allocate.
		/// </summary>
		private NavMeshPath m_newPath;

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		protected override void Awake()
		{
			base.Awake();

			m_newPath = new NavMeshPath();

			InitializeStates<States>();

			m_agent = GetComponent<NavMeshAgent>();
			m_obstacle = GetComponent<NavMeshObstacle>();
			m_animator = GetComponent<Animator>();
			m_controller = GetComponent<ATAIController>();

			if(m_agent != null)
			{
				// The agent stays off until Spawning or Battle exits, or a putdown, turns it back
				// on.
				m_agent.enabled = false;
			}

			m_leaderBumpedIntoMe = false;

			m_pawn = GetComponent<ATAIPawn>();

			// A character that wakes during a battle starts in Battle and skips the one-second
			// Spawning delay.
			currentState = SelveNexGame.ATInstance.inGameState == InGameState.Battle ? States.Battle : States.Spawning;

			if(m_pickup != null)
			{
				// Characters on a ship hide their pickup object and never subscribe its handlers.
				if(m_pawn.isOnShip)
				{
					m_pickup.gameObject.SetActive(false);
				}
				else
				{
					m_pickup.OnPickup += HandlePickup;
					m_pickup.OnPutdown += HandlePutdown;
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void LateGlobalUpdate()
		{
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		public void StartChasing()
		{
			// Both chase switches do nothing for pawns that cannot chase; stopping sends the pawn
			// back to its spawn point through Return.
			if(m_pawn.canChase)
			{
				currentState = States.Chase;
			}
		}

		public void StopChasing()
		{
			if(m_pawn.canChase)
			{
				currentState = States.Return;
			}
		}

		/// <summary>
		/// Clearing the flag moves wanderers to WanderIdle; non-wanderers keep whatever state they
		/// are in.
		/// </summary>
		public void SetForceIdleFlag(bool flag)
		{
			m_forcedIdleExternally = flag;

			if(m_forcedIdleExternally)
			{
				currentState = States.Idle;
			}
			else if(m_pawn.canWander)
			{
				currentState = States.WanderIdle;
			}

		}

		public void StartBattle()
		{
			currentState = States.Battle;
		}

		/// <summary>
		/// Checks in order: ship first, then only pawns with info. Living pawns walk back via
		/// Return if the party fled the previous battle, otherwise Idle; dead ones become
		/// KnockedOut. A pawn with no info that is not on a ship stays in Battle.
		/// </summary>
		public void EndBattle()
		{
			if(m_pawn.isOnShip)
			{
				currentState = States.OnShip;
			}
			else if (m_pawn.info)
			{
				if (m_pawn.isAlive)
				{
					currentState = SelveNexGame.ATInstance.battleController.ranFromPreviousBattle ? States.Return : States.Idle;
				}
				else
				{
					currentState = States.KnockedOut;
				}
			}
		}

		public void StartCutscene()
		{
			currentState = States.Cutscene;
		}

		public void StopCutscene()
		{
			currentState = States.Idle;
		}

		public void StartLookAtPOI()
		{
			currentState = States.LookAtPOI;
		}

		public void ReturnToIdle()
		{
			currentState = States.Idle;
		}

		public void EnterShip()
		{
			currentState = States.OnShip;
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		// Private Functions
		private Vector3 GetNewWanderTarget()
		{
			Vector3 targetPosition;
			NavMeshHit navMeshHit;
			float wanderRadius = m_pawn.wanderRadius;

			float randomValue1 = Game.Instance.random.value;
			float randomValue2 = Game.Instance.random.value;

			if(randomValue2 == 0.0f)
			{
				randomValue2 = 0.1f;
			}

			if(randomValue2 < randomValue1)
			{
				float swap = randomValue2;
				randomValue2 = randomValue1;
				randomValue1 = swap;
			}

			if(m_pawn.habitat != null)
			{
				// Either the habitat picks the point, or a point in a circle of wanderRadius
				// around squadPosition is used. For example, radius 5 and a unit-circle sample of
				// (0.2, -0.4) give squadPosition + (1, 0, -2). Off-mesh targets are handled later
				// by GenerateNewPath's 10-unit sampling.
				targetPosition = m_pawn.habitat.GetRandomPosition();
			}
			else
			{
				Vector2 randomCircle = Game.Instance.random.insideUnitCircle * wanderRadius;
				targetPosition = m_pawn.squadPosition + new Vector3(randomCircle.x, 0.0f, randomCircle.y);
			}

			NavMesh.SamplePosition(targetPosition, out navMeshHit, 1.0f, NavMesh.AllAreas);

			return targetPosition;
		}

		private void SetFidgetTime()
		{
			// Next fidget is the current time plus a random delay drawn from the pawn's
			// fidgetCountdown.
			m_nextFidgetTime = UpdateManager.time + Game.Instance.random.Range(m_pawn.fidgetCountdown);
		}

		/// <summary>
		/// Tries a direct path first. If it is invalid, retries toward the nearest navmesh point
		/// within 10 units of the target. If none is found, the invalid path is still handed to the
		/// agent. The path is only assigned while the agent is on the navmesh, with updateRotation
		/// on so the agent steers the facing; otherwise an error is logged.
		/// </summary>
		private void GenerateNewPath(Vector3 targetPosition)
		{
			NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, m_newPath);

			NavMeshHit hit;

			if(m_newPath.status == NavMeshPathStatus.PathInvalid)
			{
				if(NavMesh.SamplePosition(targetPosition, out hit, 10.0f, NavMesh.AllAreas))
				{
					NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, m_newPath);
				}
			}

			if(m_agent != null && m_agent.isOnNavMesh)
			{
				m_agent.path = m_newPath;
				m_agent.updateRotation = true;
			}
			else if(m_agent == null)
			{
				Debug.LogError("Navmesh Agent not assigned on: " + this.name, this);
			}
			else
			{
				Debug.LogError(name + ": Trying to set a path, but character is not on a navmesh", this);
			}
		}

		private bool IsAtEndOfPath()
		{
			// Adds 0.2 of slack to the stopping distance, so with a stoppingDistance of 0.5
			// anything within 0.7 counts as arrived. An agent off the navmesh never arrives, so
			// Patrol, Return and LookAtPOI wait.
			return (m_agent.isOnNavMesh && m_agent.remainingDistance <= (m_agent.stoppingDistance + 0.2f));
		}

		/// <summary>
		/// Callers end their update for the frame when this returns true. Seeing the player only
		/// matters during exploration, for non-friendly pawns, and the outcome is whatever
		/// TryToChase reports.
		/// </summary>
		private bool HasPlayerBeenSeen()
		{
			if(SelveNexGame.ATInstance.inGameState != InGameState.Exploration)
			{
				return false;
			}

			if(m_pawn.isFriendly)
			{
				return false;
			}

			if(m_pawn.canSeePlayer)
			{
				return m_pawn.TryToChase();
			}

			return false;
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void HandlePutdown(Pickup pickup)
		{
			// The character is snapped to navmesh within 1 unit and its agent re-enabled, then the
			// state is set; if no point is found the agent stays disabled.
			// Reset position on navmesh
			NavMeshHit hit;

			if(NavMesh.SamplePosition(transform.position, out hit, 1.0f, NavMesh.AllAreas))
			{
				transform.position = hit.position;

				m_agent.enabled = true;
			}

			currentState = m_pawn.canWander ? States.WanderIdle : States.Idle;
		}

		private void HandlePickup(Pickup pickup)
		{
			// Entering PickedUp turns the agent off while carried; HandlePutdown turns it back on.
			currentState = States.PickedUp;
		}


		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________
		// Shared anim functions
		private void AnimFidgetDone()
		{
			// Clearing this lets WanderIdle_Update resume counting down m_delay.
			m_isFidgeting = false;
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________
		internal void LeaderBumpedIntoMe(Vector3 leaderPosition)
		{
			// The flag is set before switching to Idle so Idle_EnterState skips its patrol or
			// wander redirect and UpdateBumpedInto turns toward the leader first.
			if(IsIdle)
			{
				m_bumpedIntoPosition = leaderPosition;
				m_leaderBumpedIntoMe = true;

				currentState = States.Idle;
			}
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void Spawning_EnterState()
		{
			// Fixed one-second settle time before leaving Spawning.
			m_delay = 1.0f;
		}

		private void Spawning_Update()
		{
			m_delay -= UpdateManager.deltaTime;

			if(m_delay <= 0.0f)
			{
				currentState = m_pawn.isOnShip ? States.OnShip : States.Idle;
			}
		}

		private void Spawning_ExitState()
		{
			// Leaving Spawning enables the agent only if the pawn navigates by navmesh; ship pawns
			// keep it off.
			if(!m_pawn.isOnShip && m_agent)
			{
				m_agent.enabled = m_pawn.useNavMeshNavigation;
			}
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________
		private void Idle_EnterState()
		{
			SetFidgetTime();

			// Leaving a knockout: the knocked-out animation flag is cleared whenever the pawn has
			// both an animator and info.
			if(m_animator && m_pawn.info)
			{
				m_controller.SetKnockedOut(false);
			}

			m_agent.speed = 0.0f;

			if(m_forcedIdleExternally)
			{
				return;
			}

			// A patrol route takes precedence over wandering; a pawn with neither stays in Idle
			// and runs UpdateIdle.
			if(m_agent.isOnNavMesh)
			{
				if(!m_leaderBumpedIntoMe)
				{
					if(m_pawn.patrolRoute != null && m_pawn.patrolRoute.Length > 0)
					{
						currentState = States.Patrol;
					}
					else if(m_pawn.canWander)
					{
						currentState = States.WanderIdle;
					}
				}
			}
		}

		private void Idle_Update()
		{
			if(m_forcedIdleExternally)
			{
				return;
			}

			// A pending bump is handled before normal idle behaviour.
			if(m_leaderBumpedIntoMe)
			{
				UpdateBumpedInto();
			}
			else
			{
				UpdateIdle();
			}
		}

		/// <summary>
		/// Turns at angularSpeed degrees per second, for example 120 at a 0.02-second frame gives
		/// 2.4 degrees per frame. Once within 1 degree it clears the bump and picks Patrol or
		/// WanderIdle by the same rule as Idle_EnterState.
		/// </summary>
		private void UpdateBumpedInto()
		{
			Vector3 dirToLeader = m_bumpedIntoPosition - transform.position;

			if(Vector3.Angle(transform.forward, dirToLeader) > 1.0f)
			{
				Quaternion lookRotation = Quaternion.LookRotation(dirToLeader);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_agent.angularSpeed * UpdateManager.deltaTime);
			}
			else
			{
				m_leaderBumpedIntoMe = false;

				if(m_agent.isOnNavMesh)
				{
					if(m_pawn.patrolRoute != null && m_pawn.patrolRoute.Length > 0)
					{
						currentState = States.Patrol;
					}
					else
					{
						if(m_pawn.canWander)
						{
							currentState = States.WanderIdle;
						}
					}
				}
			}
		}

		private void UpdateIdle()
		{
			// Static guards never start a chase from here: they return to their spawn point if
			// they drift 1 unit or more, watch the leader while they can see the player, otherwise
			// restore their spawn rotation and then fidget.
			if(m_pawn.isStaticGuard)
			{
				if(m_agent.isOnNavMesh)
				{
					Vector3 dirToSpawnPos = transform.position - m_pawn.spawnPosition;

					if(dirToSpawnPos.sqrMagnitude >= 1.0f)
					{
						currentState = States.Return;
					}
					else if(m_pawn.canSeePlayer)
					{
						// visual vars
						Vector3 leaderPosition = SelveNexGame.ATInstance.party.leader.transform.position;
						Vector3 dirToPlayer = leaderPosition - transform.position;

						if(Vector3.Angle(transform.forward, dirToPlayer) > 1.0f)
						{
							Quaternion lookRotation = Quaternion.LookRotation(dirToPlayer);
							transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_agent.angularSpeed * UpdateManager.deltaTime);
						}
					}
					else if(Quaternion.Angle(transform.rotation, m_pawn.spawnRotation) > 1.0f)
					{
						transform.rotation = Quaternion.RotateTowards(transform.rotation, m_pawn.spawnRotation, m_agent.angularSpeed * UpdateManager.deltaTime);
					}
					else
					{
						if(m_pawn.canFidget)
						{
							if(UpdateManager.time >= m_nextFidgetTime)
							{
								SetFidgetTime();
								m_controller.Fidget();
							}
						}
					}
				}
				else
				{
					if(m_pawn.canFidget)
					{
						if(UpdateManager.time >= m_nextFidgetTime)
						{
							SetFidgetTime();
							m_controller.Fidget();
						}
					}
				}
			}
			else
			{
				// Other pawns may leave Idle for a chase, then non-wanderers restore their spawn
				// rotation before fidgeting.
				if(HasPlayerBeenSeen()) return;

				if(m_pawn.canWander == false && Quaternion.Angle(transform.rotation, m_pawn.spawnRotation) > 1.0f)
				{
					transform.rotation = Quaternion.RotateTowards(transform.rotation, m_pawn.spawnRotation, m_agent.angularSpeed * UpdateManager.deltaTime);
				}
				else if(m_pawn.canFidget)
				{
					if(UpdateManager.time >= m_nextFidgetTime)
					{
						SetFidgetTime();
						m_controller.Fidget();
					}
				}
			}
		}


		void Wander_EnterState()
		{
			m_wanderTarget = GetNewWanderTarget();
			GenerateNewPath(m_wanderTarget);
			// The first run burst comes 3 to 5 seconds after wandering starts.
			SetNextRunTime();

			m_agent.speed = m_pawn.walkSpeed;
		}

		private void SetNextRunTime()
		{
			// A random value of 0.5 gives now + 4 seconds.
			m_nextRunTime = UpdateManager.time + 3.0f + SelveNexGame.ATInstance.random.value * 2.0f;
		}

		private void RunTriggerFinished()
		{
			// Drops a run burst back to walking; Wander_Update itself never lowers the speed
			// again.
			m_agent.speed = m_pawn.walkSpeed;

			m_controller.SetRunning(false);
		}

		void Wander_Update()
		{
			if(HasPlayerBeenSeen()) return;

			// Arrival switches to WanderIdle, but the run check below still runs in the same
			// frame.
			if(m_agent.isOnNavMesh && m_agent.remainingDistance <= m_agent.stoppingDistance)
			{
				currentState = States.WanderIdle;
			}

			// A burst starts only if enough distance remains, e.g. with a minimum of 4, a target 3
			// units away is walked.
			if(m_pawn.canRunWhileWander && UpdateManager.time >= m_nextRunTime && m_agent.remainingDistance > m_pawn.minDistanceForRunWhileWander)
			{
				SetNextRunTime();
				m_controller.SetRunning(true);
				m_agent.speed = m_pawn.runSpeed;
			}
		}


		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		void WanderIdle_EnterState()
		{
			SetFidgetTime();
			// The pause length is drawn from the pawn's wanderIdleTime.
			m_delay = Game.Instance.random.Range(m_pawn.wanderIdleTime);
		}

		void WanderIdle_Update()
		{
			if(HasPlayerBeenSeen()) return;

			// A fidget holds the countdown until AnimFidgetDone clears m_isFidgeting; the frame
			// the fidget starts never counts down.
			if(m_pawn.canFidget && UpdateManager.time >= m_nextFidgetTime)
			{
				SetFidgetTime();
				m_controller.Fidget();

				m_isFidgeting = true;
			}
			else if(!m_isFidgeting)
			{
				m_delay -= UpdateManager.deltaTime;
				if(m_delay <= 0.0f)
				{
					currentState = States.Wander;
				}
			}
		}

		void WanderIdle_ExitState()
		{
			// Clears the flag so a fidget cut short by a state change cannot freeze the next
			// WanderIdle countdown.
			m_isFidgeting = false;
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void Patrol_EnterState()
		{
			// Starts from the waypoint nearest by squared distance, e.g. distances 3, 1 and 4 pick
			// index 1. Patrol is only entered from Idle when the route is non-empty.
			m_nextPatrolPointIndex = 0;

			int patrolRouteLength = m_pawn.patrolRoute.Length;

			float sqrDistance;
			float closestSqrDistance = float.PositiveInfinity;

			for(int i = 0; i < patrolRouteLength; ++i)
			{
				sqrDistance = (transform.position - m_pawn.patrolRoute[i].position).sqrMagnitude;

				if(sqrDistance < closestSqrDistance)
				{
					closestSqrDistance = sqrDistance;
					m_nextPatrolPointIndex = i;
				}
			}

			m_isWaiting = false;
			m_controller.SetRunning(false);
			m_agent.speed = m_pawn.walkSpeed;

			GenerateNewPath(m_pawn.patrolRoute[m_nextPatrolPointIndex].position);
		}

		private void Patrol_Update()
		{
			if(HasPlayerBeenSeen()) return;

			// Nothing happens while still travelling; both phases below run only at a waypoint.
			if(!IsAtEndOfPath()) return;

			// Is the guard waiting at a patrol point?
			if(m_isWaiting)
			{
				m_stateTimer += UpdateManager.deltaTime;

				// Start heading towards the next waypoint if we've been here long enough
				if(m_stateTimer >= m_patrolPointWaitTime)
				{
					m_isWaiting = false;

					// Wraps around the route, so with 3 points index 2 is followed by 0.
					++m_nextPatrolPointIndex;

					if(m_nextPatrolPointIndex >= m_pawn.patrolRoute.Length)
					{
						m_nextPatrolPointIndex = 0;
					}

					// With the agent inactive the index still advances but no new path is set.
					if(m_agent && m_agent.isActiveAndEnabled)
					{
						GenerateNewPath(m_pawn.patrolRoute[m_nextPatrolPointIndex].position);
					}
				}
			}
			else
			{
				//we're at our next patrol point, pause for a bit before we start moving towards the next
				m_stateTimer = 0.0f;
				m_patrolPointWaitTime = m_pawn.timeToStopAtPatrolPoint;
				m_isWaiting = true;
			}
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		void Chase_EnterState()
		{
			// Paired with NotifyPlayerUnspotted in Chase_ExitState, so every way out of Chase
			// sends the unspotted notice.
			SelveNexGame.ATInstance.NotifyPlayerSpotted(m_pawn);

			m_controller.SetRunning(true);
			m_agent.speed = m_pawn.runSpeed;

			GenerateNewPath(SelveNexGame.ATInstance.party.leader.transform.position);

			m_stateTimer = 0.0f;

			m_animator.SetBool(m_animIsChasingPlayerID, true);
		}

		void Chase_Update()
		{
			m_stateTimer += UpdateManager.deltaTime;

			// Repathing and range checks run at most every 0.2 seconds, about every 12 frames at
			// 60 fps.
			if(m_stateTimer < m_chaseUpdateRate) return;
			
			Party party = SelveNexGame.ATInstance.party;

			// An active secondary ability on the party's jake member ends the chase at once.
			if(party.jake != null && party.jake.IsSecondaryAbilityActive)
			{
				StopChasing();

				return;
			}

			m_stateTimer = 0.0f;

			// Beyond chaseRadius from the squad position the pawn stops moving and ends the chase.
			bool isOutOfRange = ((transform.position - m_pawn.squadPosition).sqrMagnitude > (m_pawn.chaseRadius * m_pawn.chaseRadius));

			if(isOutOfRange)
			{
				m_pawn.PlayEndChaseVoice();
				m_agent.speed = 0.0f;
				StopChasing();

				return;
			}
			else
			{
				m_agent.speed = m_pawn.runSpeed;
			}

			// Squad members keep tracking the leader even unseen; a lone pawn only tracks while it
			// sees the player, and otherwise gives up on reaching the end of its last path.
			if(m_pawn.hasSquad)
			{
				Vector3 leaderPosition = party.leader.transform.position;

				GenerateNewPath(leaderPosition);
			}
			else if(m_pawn.canSeePlayer)
			{
				Vector3 leaderPosition = party.leader.transform.position;

				GenerateNewPath(leaderPosition);
			}
			else if(IsAtEndOfPath())
			{
				StopChasing();
			}
		}

		void Chase_ExitState()
		{
			m_animator.SetBool(m_animIsChasingPlayerID, false);

			SelveNexGame.ATInstance.NotifyPlayerUnspotted(m_pawn);
		}


		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void Return_EnterState()
		{
			m_controller.SetRunning(false);
			m_agent.speed = m_pawn.walkSpeed;

			// Walks back to the spawn point; on arrival Idle may redirect again to Patrol or
			// WanderIdle.
			GenerateNewPath(m_pawn.spawnPosition);
		}

		private void Return_Update()
		{
			if(HasPlayerBeenSeen()) return;

			if(IsAtEndOfPath())
			{
				currentState = States.Idle;
			}
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void LookAtPOI_EnterState()
		{
			m_stateTimer = 0.0f;

			// Assumes CurrentPOI is set on entry; only the update handles it going null.
			GenerateNewPath(m_pawn.CurrentPOI.transform.position);

			m_previousPOIPosition = m_pawn.CurrentPOI.transform.position;

			m_agent.speed = m_pawn.walkSpeed;
		}

		private void LookAtPOI_Update()
		{
			if(HasPlayerBeenSeen()) return;

			if(m_pawn.CurrentPOI == null)
			{
				FinishLookAtPOI();
				return;
			}

			// only update the destination if the POI can be moved
			if(m_pawn.CurrentPOI.CanMove && m_pawn.CurrentPOI.transform.position != m_previousPOIPosition)
			{
				GenerateNewPath(m_pawn.CurrentPOI.transform.position);

				m_previousPOIPosition = m_pawn.CurrentPOI.transform.position;
			}

			if(m_agent.pathStatus == NavMeshPathStatus.PathInvalid)
			{
				// Turn towards the POI when no valid path to it exists
				TurnToPOI();
			}

			if(IsAtEndOfPath())
			{
				if(m_pawn.wantToPlayPOIVoice)
				{
					m_pawn.PlayPOIVoice();
				}

				TurnToPOI();

				m_stateTimer += UpdateManager.deltaTime;
				// The dwell timer only runs once the pawn has arrived, so travel time does not
				// count toward StopTime.
				if(m_stateTimer >= m_pawn.CurrentPOI.StopTime)
				{
					FinishLookAtPOI();
				}
			}
		}

		private void TurnToPOI()
		{
			// rotation code
			Vector3 poiPosition = m_pawn.CurrentPOI.transform.position;
			// Flattening the height keeps the turn to yaw only.
			poiPosition.y = transform.position.y;

			Vector3 directionVector = poiPosition - transform.position;

			if(Vector3.Angle(transform.forward, directionVector) > 1.0f)
			{
				Quaternion lookRotation = Quaternion.LookRotation(directionVector);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_agent.angularSpeed * UpdateManager.deltaTime);
			}
		}

		private void FinishLookAtPOI()
		{
			// Wanderers resume with a WanderIdle pause; others walk back to their spawn point.
			m_pawn.ViewedCurrentPOI();

			if(!m_pawn.canWander)
			{
				currentState = States.Return;
			}
			else
			{
				currentState = States.WanderIdle;
			}

		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void PickedUp_EnterState()
		{
			// The carried character's agent is turned off so navmesh movement does not act on it.
			m_agent.enabled = false;
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void KnockedOut_EnterState()
		{
			if(m_animator)
			{
				m_controller.SetKnockedOut(true);
			}

			// The agent is swapped for the obstacle so other agents path around the body, and the
			// main collider is disabled while the POI collider is enabled.
			m_agent.enabled = false;

			// Handle the obstacle now
			if(m_obstacle != null)
			{
				m_obstacle.enabled = true;
			}

			// Disable our collider
			if(m_pawn.colliderComponent != null)
			{
				m_pawn.colliderComponent.enabled = false;
			}

			if(m_pawn.POICollider != null)
			{
				m_pawn.POICollider.enabled = true;
			}

			m_stateTimer = 0.0f;
		}

		private void KnockedOut_Update()
		{
			// A negative timeToDisappear keeps the body forever; with 5 the object is deactivated
			// 5 seconds after the knockout.
			if(m_pawn.timeToDisappear >= 0.0f)
			{
				m_stateTimer += UpdateManager.deltaTime;

				if(m_stateTimer >= m_pawn.timeToDisappear)
				{
					this.gameObject.SetActive(false);
				}
			}
		}

		////___________---------~~~~~~~~~~---------___________----------~~~~~~~~~~~~~~~~~~~_________-----------_________---------__________

		private void Battle_EnterState()
		{
		}

		private void Battle_ExitState()
		{
			// Same agent restore as leaving Spawning.
			if(!m_pawn.isOnShip && m_agent)
			{
				m_agent.enabled = m_pawn.useNavMeshNavigation;
			}
		}

		/// <summary>
		/// OnShip has no enter step, so after Spawning the fidget time is still its default of zero
		/// and the first update fidgets at once.
		/// </summary>
		private void OnShip_Update()
		{
			if(m_pawn.canFidget)
			{
				if(UpdateManager.time >= m_nextFidgetTime)
				{
					SetFidgetTime();
					m_controller.Fidget();
				}
			}
		}
	}
}
