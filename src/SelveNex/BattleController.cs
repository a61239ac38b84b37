/*
 * Runs a turn-based battle as a state machine over the States enum. StartBattle records the
 * BattleInfo, picks the player and enemy directors, starts the battle music, and either
 * transitions or fades into the battle scene. SetArena reads that stored BattleInfo, so it must
 * come after StartBattle; it fills the teams, positions and turn queue and then starts the
 * coroutine that moves through StartBattle into SelectAction. Each turn goes from SelectAction to
 * ExecuteAction, and ExecuteAction_Update waits for pop-ups and the queue rotation before applying
 * m_nextState. The death and revive handlers keep the teams and the queue in step, HandleBattleEnd
 * totals the rewards and aims at ResultScreen, and leaving the result screen fades out into
 * EndBattle, which restores the world or reloads the save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
public class BattleController : StateMachine {
		public event BattleStateHandler OnBattleStateChanged;
		public event System.Action<int> OnAbilityPointsCountChanged;
		public event BattleFinishedHandler OnBattleFinished;
		public event EnemyAddedToBattle OnEnemyAddedToBattle;

		public enum States {
			Idle,
			StartBattle,
			SelectAction,
			ExecuteAction,
			TutorialMessage,
			ResultScreen
		}

		public enum Actions {
			Attack,
			Special,
		}

		public enum AmbushType {
			None,
			PlayerAmbush,
			EnemyAmbush
		}

		public int actionPoints {
			get { return m_actionPoints; }
		}

		/// <summary>
		/// Every clamp of the player's points uses this cap. With the serialized base of 10 and an
		/// additionalAP of 2, the cap is 12.
		/// </summary>
		public int maxActionPoints {
			// Adding the bonus action point from upgrades
			get { return m_maxActionPoints + m_game.playerProgress.additionalAP; }
		}

		/// <summary>
		/// Unlike actionPoints, this one can be set from outside. Nothing here raises an event when
		/// the enemy's points change.
		/// </summary>
		public int enemyActionPoints {
			get { return m_enemyActionPoints; }
			set { m_enemyActionPoints = value; }
		}

		/// <summary>
		/// The backing field is not serialized, so the enemy cap stays at 10 unless code assigns
		/// it.
		/// </summary>
		public int maxEnemyActionPoints {
			get { return m_maxEnemyActionPoints; }
		}

		public List<QueueEntry> battleQueue {
			get { return m_queue; }
		}

		public List<IBattlePawn> enemyTeam {
			get { return m_enemyTeam; }
		}

		public List<IBattlePawn> playerTeam {
			get { return m_playerTeam; }
		}

		public List<BattlePosition> enemyBattlePositions { get { return m_enemyBattlePositions; } }
		public List<BattlePosition> playerBattlePositions { get { return m_playerBattlePositions; } }

		public PlayerBattleDirector playerBattleDirector { get { return m_playerDirector; } }
		
		public BattleCamera battleCamera { get { return m_battleCamera; } }
		public float fleeDelay { get { return m_fleeDelay; } }
		public int actionCounter { get { return m_actionCounter; } }

		/// <summary>
		/// Both of these getters return the same tutorial event field.
		/// </summary>
		public TutorialCombatEvent currentDialogEvent { get { return m_currentTutorialEvent; } }
		public TutorialCombatEvent currentTutorialEvent { get { return m_currentTutorialEvent; } }

		public Arena currentArena {  get { return m_currentArena; } }

		public bool wonPreviousBattle { get { return m_wonPreviousBattle; } }
		public bool ranFromPreviousBattle { get { return m_ranFromPreviousBattle; } }
		public int expDrop { get { return m_expDrop; } }
		public int doshDrop { get { return m_doshDrop; } }
	
		public IBattlePawn boss { get { return m_boss; } }
		public GameObject mainLight { get { return m_mainLightObject; } }
		/// <summary>
		/// This reads m_currentBattleInfo, so it only has a meaning once StartBattle has stored a
		/// BattleInfo.
		/// </summary>
		public bool canEscapeFromTheFight { get { return m_currentBattleInfo.canEscapeFromTheFight; } }

		public bool isTutorial { get { return m_isTutorial; } }
		public List<AIPawnInfo> killedEnemies { get { return m_killedEnemies; } }

		/// <summary>
		/// Write-only. FinishResultScreen sets it, and FadeOut and HandleReloadOfSavePoint read the
		/// field to force the reload path and to quit instead of restarting.
		/// </summary>
		public bool exitToMainMenuAfterResultScreen { set { m_exitToMainMenu = value; } }


    	/// <summary>
    	/// When true, ChangeActionPoints ignores negative changes on the player's turn, and
    	/// ExecuteAction_Update never rotates the queue, so the same pawn keeps acting.
    	/// </summary>
    	[SerializeField]
		private bool m_debugTestOneCharacter = false;

        [SerializeField]
		private GameObject m_mainLightObject;

		[SerializeField]
		private float m_fleeDelay = 2.5f;

		[SerializeField]
		private int m_maxActionPoints = 10;
		private int m_maxEnemyActionPoints = 10;

		/// <summary>
		/// This is the default player director. m_playerDirector holds the active one, which a
		/// tutorial BattleInfo can replace; EndBattle and TerminateBattle switch it back to this
		/// default.
		/// </summary>
		[SerializeField]
		private PlayerBattleDirector m_playerBattleDirector;

		/// <summary>
		/// Entry 0 is the pawn whose turn it is. ChangeActionPoints, RunFromBattle, ChangingState
		/// and the result screen all read m_queue[0], so the queue must exist and hold at least one
		/// entry while they run.
		/// </summary>
		private List<QueueEntry> m_queue = null;
		
		private TutorialCombatEvent m_currentTutorialEvent = null;
		
		private List<IBattlePawn> m_enemyTeam = null;
		private List<IBattlePawn> m_playerTeam = null;

		private List<BattlePosition> m_enemyBattlePositions = new List<BattlePosition>();
		private List<BattlePosition> m_playerBattlePositions = new List<BattlePosition>();

		/// <summary>
		/// These three flags are the handshake for ending a turn. EndTurn sets the first,
		/// ExecuteAction_Update arms the second, and UpdateQueue holds the third while it rotates
		/// the queue.
		/// </summary>
		private bool m_currentActionIsOver = false;
		private bool m_waitForQueueUpdate = false;
		private bool m_queueIsUpdating = false;

		private int m_actionPoints = 0;
		private int m_enemyActionPoints = 0;
		private PlayerBattleDirector m_playerDirector = null;
		private AIBattleDirector m_enemyDirector = null;
		private AIBattleDirector m_defaultAIBattleDirector = null;

		private BattleCamera m_battleCamera = null;
		private List<AIPawnInfo> m_killedEnemies = null;

		private int m_expDrop = 0;
		private int m_doshDrop = 0;

		private SelveNexGame m_game = null;
		private ATPlayerPawn m_winner = null;
		private BattleInfo m_currentBattleInfo;

		private int m_actionCounter = 0;

		[SerializeField]
		private Transform m_actorsParent = null;

		/// <summary>
		/// This list holds every non-null trigger pawn, including the squad members of each group.
		/// m_enemyTeam holds only the live lead pawns.
		/// </summary>
		private List<ATAIPawn> m_triggerPawns = null;
		private Arena m_currentArena = null;
		
		private ATCameraController m_cameraController = null;

		/// <summary>
		/// Set when a dying pawn has the AntiSkronk item effect. It stops ExecuteAction_Update from
		/// ending the turn until a revive arrives.
		/// </summary>
		private bool m_waitForRevive = false;

		/// <summary>
		/// The state that ExecuteAction_Update and FadeIn switch to next. SetArena, tutorial
		/// events, ExecuteAction_EnterState and HandleBattleEnd all write it.
		/// </summary>
		private States m_nextState;
		private AmbushType m_ambushType;
		private bool m_isTutorial;
		
		private AIPawnInfo m_lastKilledEnemy;

		/// <summary>
		/// This is the leader's pose from before party.StartBattle moved the party. EndBattle uses
		/// it to find the closest flee transform, or as the fallback place to return the leader to.
		/// </summary>
		private Vector3 m_leaderPositionBeforeBattle;
		private Quaternion m_leaderRotationBeforeBattle;

		private bool m_wonPreviousBattle;
		private bool m_ranFromPreviousBattle;

		private bool m_exitToMainMenu = false;

		/// <summary>
		/// The music event that was playing before the battle, kept so that EndBattle can resume
		/// it.
		/// </summary>
		private int m_previousMusicEventId;
		private int m_currentMusicEventId;

		[SerializeField]
		private string m_sndSuccessMusic = "music/battle/battle_stinger_win";
		[SerializeField]
		private string m_sndDefeatMusic = "music/battle/battle_stinger_lose";

		/// <summary>
		/// Awake overwrites both of these IDs from the event names above, so values set in the
		/// inspector are replaced.
		/// </summary>
		[SerializeField]
		private int m_successMusicID;
		[SerializeField]
		private int m_defeatMusicID;
	
		private IBattlePawn m_boss;
		/// <summary>
		/// Pawns that have earned an extra turn by shielding. They act in the order they were added
		/// and take priority over both the inspired pawn and the queue head.
		/// </summary>
		private List<IBattlePawn> m_shieldingPawns = new List<IBattlePawn>(4);
		/// <summary>
		/// At most one ally holds an inspired extra turn at a time. ExecuteAction_EnterState clears
		/// it once that turn runs.
		/// </summary>
		private IBattlePawn m_inspiredPawn = null;

		/// <summary>
		/// Built lazily on the first TransitionToBattle call, with one transition type for each
		/// AmbushType value.
		/// </summary>
		private Dictionary<AmbushType, TransitionController.TransitionType> m_combatTransitionMappings;


		/// <summary>
		/// The controller starts disabled and Idle. It registers itself with the game, and
		/// StartBattle enables it later.
		/// </summary>
		protected override void Awake() {
			base.Awake();

			m_successMusicID = Fabric.EventManager.GetIDFromEventName(m_sndSuccessMusic);
			m_defeatMusicID = Fabric.EventManager.GetIDFromEventName(m_sndDefeatMusic);

			// The states have to be initialized before the first currentState assignment below.
			this.InitializeStates<States>();

			m_playerDirector = m_playerBattleDirector;

			currentState = States.Idle;

			m_defaultAIBattleDirector = new AIBattleDirector();

			m_game = SelveNexGame.ATInstance;
			m_game.RegisterBattleController(this);

			this.enabled = false;
			m_cameraController = ATCameraController.ATInstance;
		}

		protected override void Start() {
			base.Start();
			// When no parent is assigned in the inspector, it falls back to finding the scene
			// object by name.
			if (m_actorsParent == null) {
				m_actorsParent = GameObject.Find("[Actors]").transform;
			}
		}

		/// <summary>
		/// Stopping the coroutines first keeps a pending fade or queue update from running against
		/// a destroyed controller.
		/// </summary>
		protected override void OnDestroy()	{
			StopAllCoroutines();
			base.OnDestroy();
		}

		/// <summary>
		/// Raises OnBattleStateChanged for every transition except the one into StartBattle. The
		/// acting pawn is chosen in this priority order: the tutorial event's target player, then
		/// the first shielding pawn, then the inspired pawn, then the queue head. The queue is only
		/// read when the event has subscribers, so the Idle assignment in Awake does not touch the
		/// still-null queue.
		/// </summary>
		protected override void ChangingState(Enum value) {
			base.ChangingState(value);

			if ((States)currentState != States.StartBattle && OnBattleStateChanged != null) {
				IBattlePawn turnPawn = m_queue[0].battlePawn;

				if (m_currentTutorialEvent != null && m_currentTutorialEvent.targetPlayer != null) {
					turnPawn = m_currentTutorialEvent.targetPlayer;
				}
				else if (m_shieldingPawns.Count > 0) {
					turnPawn = m_shieldingPawns[0];
				}
				else if (m_inspiredPawn != null) {
					turnPawn = m_inspiredPawn;
				}

				OnBattleStateChanged((States)currentState, (States)lastState, turnPawn);
			}
		}

		public override void DoUpdate() {
			SMUpdate();
		}

		/// <summary>
		/// Resets all per-battle state and decides between tutorial and normal mode. A BattleInfo
		/// that carries its own player director turns on tutorial mode with a
		/// TutorialAIBattleDirector; otherwise the serialized player director and the shared
		/// default AI director are used. Action points start from the player's saved currentAP.
		/// </summary>
		public void StartBattle(BattleInfo battleInfo, AmbushType ambushType = AmbushType.None) {
			m_actionPoints = m_game.playerProgress.currentAP;

			m_currentBattleInfo = battleInfo;

			m_playerDirector = battleInfo.playerBattleDirector;
			if (m_playerDirector == null) {
				m_playerDirector = m_playerBattleDirector;
				m_enemyDirector = m_defaultAIBattleDirector;
				m_isTutorial = false;
			}
			else {
				m_enemyDirector = new TutorialAIBattleDirector();
				m_isTutorial = true;
			}

			m_enemyActionPoints = 0;
			m_ambushType = ambushType;

			MusicSystemController musicController = Singleton<MusicSystemController>.Instance;

			// The current music event is remembered before the battle track replaces it, so
			// EndBattle can resume it.
			m_previousMusicEventId = musicController.CurrentMusicEvent;

			m_currentMusicEventId = m_currentBattleInfo.battleMusicId;
			musicController.PlayMusicEvent(m_currentMusicEventId);

			this.enabled = true;

			m_ranFromPreviousBattle = false;

			m_wonPreviousBattle = false;
			m_currentActionIsOver = false;
			m_exitToMainMenu = false;

			m_actionCounter = 0;
			m_winner = null;
			m_inspiredPawn = null;
			m_shieldingPawns.Clear();
			m_killedEnemies = new List<AIPawnInfo>();
			m_expDrop = 0;
			m_doshDrop = 0;

			m_lastKilledEnemy = null;

			// Both paths lead to loading the battle scene. The transition path passes the scene
			// name to the TransitionController, and FadeOut(true) opens the scene through the
			// StreamDirector once the camera has faded.
			if (Singleton<TransitionController>.Instance.useTransitions) {
				TransitionToBattle(ambushType);
			}
			else {
				StartCoroutine(FadeOut(true));
			}

			Singleton<CombatPopUpManager>.Instance.StartBattle();
		}

		/// <summary>
		/// Stops the leader's scooter and torch before switching scenes. A new transition only
		/// starts when none is already running.
		/// </summary>
		private void TransitionToBattle(AmbushType ambushType) {
			if (m_combatTransitionMappings == null) {
				m_combatTransitionMappings = new Dictionary<AmbushType, TransitionController.TransitionType>(3);
				m_combatTransitionMappings.Add(AmbushType.None, TransitionController.TransitionType.CombatStandard);
				m_combatTransitionMappings.Add(AmbushType.PlayerAmbush, TransitionController.TransitionType.CombatSneak);
				m_combatTransitionMappings.Add(AmbushType.EnemyAmbush, TransitionController.TransitionType.CombatAmbush);
			}

			ATPlayerController controller = (ATPlayerController)m_game.party.leader.GetController();
			if (controller.IsScooter) {
				m_game.party.leader.StopScooter(true);
			}
			m_game.party.leader.StopBMOTorch();

			TransitionController transitionController = Singleton<TransitionController>.Instance;
			if (!transitionController.transitioning) {
				transitionController.StartTransition(m_combatTransitionMappings[ambushType], m_currentBattleInfo.sceneName);
			}
		}

		/// <summary>
		/// Builds the enemy slots from BattleInfo.triggerPawns. A null entry is an empty slot that
		/// uses one arena position. A lead pawn with battleCount n takes n consecutive entries as
		/// its group. A pawn of size m takes m arena positions. Example: for [A(battleCount 2, size
		/// 1), A2, null, B(size 2)], A and A2 share position 0, the null takes position 1, and B
		/// takes positions 2 and 3, so index ends at 4.
		/// </summary>
		public void SetArena(Arena arena) {
			m_currentArena = arena;
			m_nextState = States.SelectAction;
			int enemyCount = 0;
			for (int i = 0; i < m_currentBattleInfo.triggerPawns.Count; i++) {
				if (m_currentBattleInfo.triggerPawns[i] != null) {
					enemyCount++;
				}
			}
			// enemyCount counts squad members as well, so it is only an upper bound for the
			// capacity of m_enemyTeam.
			m_triggerPawns = new List<ATAIPawn>(enemyCount);
			m_enemyTeam = new List<IBattlePawn>(enemyCount);

			int playerCount = m_game.party.members.Count;
			m_playerTeam = new List<IBattlePawn>(playerCount);

			arena.gameObject.SetActive(true);

			// Prevent player auto-movement in the transition to battle.
			m_game.SetGameState(InGameState.Battle);

			m_enemyBattlePositions.Clear();
			m_playerBattlePositions.Clear();

			int index = 0;
			for (int i = 0; i < m_currentBattleInfo.triggerPawns.Count; i++) {
				ATAIPawn pawn = m_currentBattleInfo.triggerPawns[i];

				if (pawn == null) {
					index++;
					m_enemyBattlePositions.Add(new BattlePosition(null, null, null, -1));
					continue;
				}
				
				pawn.OnPreStartBattle();
				m_triggerPawns.Add(pawn);
				// Only a live lead pawn joins the enemy team and, through BuildQueue, the turn
				// queue. Squad members share its position but are never queued on their own.
				if (pawn.info.isAlive) {
					m_enemyTeam.Add(pawn); ;
				}

				pawn.OnDeath += HandlePawnDeath;
				pawn.OnHeal += HandlePawnRevive;

				IBattlePawn[] newPawns = new IBattlePawn[pawn.info.battleCount];
				newPawns[0] = pawn;

				if (((AIPawnInfo)pawn.info).isBoss) {
					m_boss = pawn;
				}
		
				// The inner loop advances the outer i, so the group members are consumed here and
				// never visited as lead pawns.
				for (int j = 1; j < pawn.info.battleCount; j++) {
					i++;
					ATAIPawn newPawn = m_currentBattleInfo.triggerPawns[i];
					
					newPawn.OnPreStartBattle();
					m_triggerPawns.Add(newPawn);
					
					newPawns[j] = newPawn;
				}

				BattlePositionInfo[] newPositions = new BattlePositionInfo[pawn.size];
				newPositions[0] = arena.enemiesPositions[index];
				if (pawn.size > 1) {
					for (int j = 1; j < pawn.size; j++) {
						newPositions[j] = arena.enemiesPositions[index + j];
					}
				}

				m_enemyBattlePositions.Add(new BattlePosition(newPawns, this, newPositions, index));

				index += pawn.size;
			}

			m_leaderPositionBeforeBattle = m_game.party.leader.transform.position;
			m_leaderRotationBeforeBattle = m_game.party.leader.transform.rotation;

			// This has to be first to set the position multipliers
			m_game.party.StartBattle(arena.playerPositions);

			m_battleCamera = arena.battleCamera;
			m_battleCamera.StartBattle();

			m_enemyDirector.StartBattle();

			ATPlayerPawn pawnInPosition = null;

			// Only arena slots with an associated pawn become player positions. Each position
			// records its arena slot index i.
			for (int i = 0; i < arena.playerPositions.Length; i++) {
				if (arena.playerPositions[i].associatedPawn != null) {
					pawnInPosition = arena.playerPositions[i].associatedPawn;
					m_playerTeam.Add(pawnInPosition);

					pawnInPosition.OnDeath += HandlePawnDeath;
					pawnInPosition.OnHeal += HandlePawnRevive;

					m_playerBattlePositions.Add(new BattlePosition(new IBattlePawn[] { pawnInPosition }, this, new BattlePositionInfo[] { arena.playerPositions[i] }, i));
				}
			}

			// The queue has to be built after both teams are filled, because BuildQueue copies
			// them.
			BuildQueue(m_currentBattleInfo.firstTurn);

			StartCoroutine(StartBattleCoroutine());
		}

		/// <summary>
		/// Polls every frame until the battle HUD exists, then enters StartBattle. It waits for
		/// input to be enabled, then grants one action point. That point goes to whichever side
		/// heads the queue, because ChangeActionPoints checks m_queue[0]. FadeIn then applies
		/// m_nextState.
		/// </summary>
		private IEnumerator StartBattleCoroutine() {
			while (Singleton<InGameUI>.Instance.BattleHUD == null) {  
				yield return null; 
			}
			
			currentState = States.StartBattle;
			Singleton<InGameUI>.Instance.BattleHUD.StartBattle();

			// Wait for the InputManager to unlock before showing the intro HUD.
			InputManager input = SelveNexGame.ATInstance.inputManager;
			while (!input.inputEnabled) { yield return null; }

			// Wait for d-pad action to take effect before showing proper hud. 
			m_playerDirector.enabled = true;
			ChangeActionPoints(1);
			
			StartCoroutine(FadeIn());
		}

		/// <summary>
		/// The outcome depends on whose turn it is. On a player's turn this counts as fleeing.
		/// Otherwise it counts as a win, and every enemy still alive is squad-killed and destroyed.
		/// </summary>
		public void RunFromBattle()	{
			if (m_queue[0].battlePawn.team == Team.Player) {
				m_ranFromPreviousBattle = true;
			}
			else { // Player just beat an encounter, fought all enemies. 
				m_wonPreviousBattle = true;
				// Kill all enemies that are alive.
				for (int i = enemyTeam.Count - 1; i >= 0 ; i--) {
					if (enemyTeam[i].isAlive) {
						ATAIPawn enemy = (ATAIPawn)enemyTeam[i];
						enemy.SquadDeath();
						Destroy(enemy.gameObject);
					}
				}				
			}
			HandleBattleEnd();
		}

		/// <summary>
		/// Sums the experience and dosh of every distinct killed enemy. For example, kills worth 10
		/// and 15 experience give an expDrop of 25. The switch to ResultScreen is deferred until
		/// ExecuteAction_Update or FadeIn applies m_nextState.
		/// </summary>
		private void HandleBattleEnd() {
			for (int i = 0; i < m_killedEnemies.Count; i++) {
				m_expDrop += m_killedEnemies[i].experience;
				m_doshDrop += m_killedEnemies[i].doshDrop; // Don't divide it here, we're giving the flat amount in the system. :)
			}
			m_nextState = States.ResultScreen;
		}

		/// <summary>
		/// Orders pawns by descending initiative, so initiative 5 sorts before 3, because CompareTo
		/// returns 1 and the negation gives -1. On a tie between two different entries, the entry
		/// on the firstTurn team goes first. Comparing an entry with itself gives 0.
		/// </summary>
		private static int SortByInitiative(QueueEntry a, QueueEntry b, Team firstTurn) {
			int result = a.battlePawn.initiative.CompareTo(b.battlePawn.initiative);

			if (result == 0 && a != b) {
				if (a.battlePawn.team == firstTurn) {
					result = -1;
				}
				else {
					result = 1;
				}
			}
			else {
				result = -result;
			}

			return result;
		}

		/// <summary>
		/// In tutorials, a pawn of PlayerType.Finn sorts ahead of everything else, any other player
		/// pawn sorts behind the enemies, and enemies are ordered by descending initiative. Outside
		/// tutorials, an ambush puts the ambushing team's pawns ahead of the other team's. Within
		/// one team, and for AmbushType.None, the order is by descending initiative.
		/// </summary>
		private static int FirstTurnSort(QueueEntry a, QueueEntry b, AmbushType ambushType, bool tutorial) {
			int result;
			if (tutorial) {
				// we can't check the battle pawn info because of the temporary super hit killing the enemies
				if (a.battlePawn.team == Team.Player) {
					if (((ATPlayerPawn)a.battlePawn).playerType == ATPlayerPawn.PlayerType.Finn) {
						result = -1;
					}
					else {
						// the other pawn is Finn, send it behind
						result = 1;
					}
				}
				else if (b.battlePawn.team == Team.Player) {
					// finn is the second player, sort it in inverse order
					if (((ATPlayerPawn)b.battlePawn).playerType == ATPlayerPawn.PlayerType.Finn) {
						result = 1;
					}
					else {
						result = -1;
					}
				}
				else {
					// sorting by initiative
					result = -a.battlePawn.initiative.CompareTo(b.battlePawn.initiative);
				}
			}
			else {
				switch (ambushType) {
					// Any unrecognised ambush value falls through to the plain initiative order.
					default:
					case AmbushType.None:
						result = -a.battlePawn.initiative.CompareTo(b.battlePawn.initiative);
						break;
					case AmbushType.PlayerAmbush:
						if (a.battlePawn.team == Team.Enemy && b.battlePawn.team == Team.Player) {
							result = 1;
						}
						else if (a.battlePawn.team == Team.Player && b.battlePawn.team == Team.Enemy) {
							result = -1;
						}
						else {
							result = -a.battlePawn.initiative.CompareTo(b.battlePawn.initiative);
						}
						break;
					case AmbushType.EnemyAmbush:
						if (a.battlePawn.team == Team.Enemy && b.battlePawn.team == Team.Player) {
							result = -1;
						}
						else if (a.battlePawn.team == Team.Player && b.battlePawn.team == Team.Enemy) {
							result = 1;
						}
						else {
							result = -a.battlePawn.initiative.CompareTo(b.battlePawn.initiative);
						}
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// An event that names a follow-up state waits for the TutorialMessage state. Otherwise it
		/// is shown at once, and only the BlockInfo and Ultimate types redirect the next state to
		/// SelectAction.
		/// </summary>
		public void ShowTutorialMessage(TutorialCombatEvent tutorialEvent) {
			m_currentTutorialEvent = tutorialEvent;
			if (tutorialEvent.nextState != States.Idle) {
				m_nextState = States.TutorialMessage;
			}
			else {
				if (tutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.BlockInfo || tutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.Ultimate) {
					m_nextState = States.SelectAction;
				}
				m_currentTutorialEvent.Show();
			}
		}

		/// <summary>
		/// Enemies are added first, then players, and the whole list is sorted with FirstTurnSort.
		/// List.Sort is not stable, so entries that compare equal may end up in either order.
		/// </summary>
		private void BuildQueue(Team firstTurn) {
			int count = m_enemyTeam.Count + m_playerTeam.Count;
			m_queue = new List<QueueEntry>(count);
			
			for (int i = 0; i < m_enemyTeam.Count; i++) {
				QueueEntry entry = new QueueEntry(m_enemyTeam[i], m_enemyDirector);
				m_queue.Add(entry);
			}
			
			for (int i = 0; i < m_playerTeam.Count; i++) {
				QueueEntry entry = new QueueEntry(m_playerTeam[i], m_playerDirector);
				m_queue.Add(entry);
			}

			m_queue.Sort((a, b) => FirstTurnSort(a, b, m_ambushType, m_isTutorial));
		}

		/// <summary>
		/// A pawn with the AntiSkronk item effect stays in the queue and the team, and the turn is
		/// held until HandlePawnRevive runs. Otherwise the pawn leaves the queue. A pawn that is no
		/// longer queued is ignored, so a second death report changes nothing. Emptying a team ends
		/// the battle, and only an empty enemy team marks it as won.
		/// </summary>
		private void HandlePawnDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked) {
			if (pawn.info.CheckItemEffect(ItemEffectType.AntiSkronk)) {				
				m_waitForRevive = true;
				return;
			}

			int queueIndex = 0;
			for (; queueIndex < m_queue.Count; queueIndex++) {
				if (m_queue[queueIndex].battlePawn == pawn) {
					break;
				}
			}
		
			if (queueIndex >= m_queue.Count) {
				return;
			}

			m_queue.RemoveAt(queueIndex);

			if (pawn.team == Team.Player) {
				m_playerTeam.Remove(pawn);
				if (m_playerTeam.Count == 0) {
					HandleBattleEnd();
				}
			}
			else {				
				AIPawnInfo info = (AIPawnInfo)pawn.info;
				// Remembering the last kill lets ExecuteAction_Update hold off the result screen
				// while that enemy is still dying.
				m_lastKilledEnemy = info;
				// Each killed enemy's info is recorded once, so HandleBattleEnd does not count its
				// rewards twice.
				if (!m_killedEnemies.Contains(info)) {
					m_killedEnemies.Add(info);
				}
				
				m_enemyTeam.Remove(pawn);
				if (m_enemyTeam.Count == 0) {
					m_wonPreviousBattle = true;
					HandleBattleEnd();
				}
			}
		}

		/// <summary>
		/// Only a real revive does anything here. A pawn that is already queued is left as it is.
		/// Any other pawn rejoins its team at the end of the queue, and a revived enemy also gets a
		/// health bar and an OnEnemyAddedToBattle event.
		/// </summary>
		private void HandlePawnRevive(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive) {
			if (revive) {
				m_waitForRevive = false;

				for (int i = 0; i < m_queue.Count; i++) {
					if (m_queue[i].battlePawn == pawn) {
						return;
					}
				}

				if (pawn.team == Team.Enemy) {
					m_enemyTeam.Add(pawn);
					
					if (OnEnemyAddedToBattle != null) {
						OnEnemyAddedToBattle (pawn);
					}
					
					InGameUI.Instance.BattleHUD.AddHealthBar(pawn);
					m_queue.Add(new QueueEntry(pawn, m_enemyDirector));
				}
				else {
					m_playerTeam.Add(pawn);
					m_queue.Add(new QueueEntry(pawn, m_playerDirector));
				}
			}
		}

		/// <summary>
		/// Adds a percentage of the cap, rounded up, to whichever side is taking the turn. Example:
		/// a cap of 12 and a percent of 25 give ceil(3.0) = 3, so 10 points become 13, which is
		/// clamped to 12.
		/// </summary>
		public void BoostActionPoints (int percent)
		{
			if (m_queue[0].battlePawn.team == Team.Player) {
				m_actionPoints = Mathf.Clamp(m_actionPoints + Mathf.CeilToInt(maxActionPoints * percent * 0.01f), 0, maxActionPoints);
				OnAbilityPointsCountChanged (m_actionPoints);
			}else {
				m_enemyActionPoints = Mathf.Clamp(m_enemyActionPoints + Mathf.CeilToInt(m_maxEnemyActionPoints * percent * 0.01f), 0, m_maxEnemyActionPoints);
			}
		}

		/// <summary>
		/// The side is chosen by the queue head. Player points stay within 0 and maxActionPoints,
		/// and enemy points within 0 and m_maxEnemyActionPoints.
		/// </summary>
		public void ChangeActionPoints(int pointsDiff) {
			if (m_queue[0].battlePawn.team == Team.Player) {
				if (!m_debugTestOneCharacter || pointsDiff > 0) {
					m_actionPoints = Mathf.Clamp(m_actionPoints + pointsDiff, 0, maxActionPoints);			
					OnAbilityPointsCountChanged(m_actionPoints);
				}
			}
			else {
				m_enemyActionPoints = Mathf.Clamp(m_enemyActionPoints + pointsDiff, 0, m_maxEnemyActionPoints);
			}
		}

		/// <summary>
		/// Unlike ChangeActionPoints, this always changes the player's points, whoever's turn it
		/// is.
		/// </summary>
		public void ChangeHeroesPoints(int pointsDiff) {
			m_actionPoints = Mathf.Clamp(m_actionPoints + pointsDiff, 0, maxActionPoints);			
			OnAbilityPointsCountChanged(m_actionPoints);
		}

		/// <summary>
		/// Does nothing when the controller is already Idle. It ends the pop-ups and the HUD only
		/// if they exist, ends each party member's battle as a loss, clears the event subscribers
		/// and returns to Idle.
		/// </summary>
		public void TerminateBattle() {
			if((States)currentState != States.Idle) {
				Debug.Log("TerminateBattle : "   + currentState);
				if(Singleton<CombatPopUpManager>.HasInstance) {
					Singleton<CombatPopUpManager>.Instance.EndBattle();
				}

				if(Singleton<InGameUI>.HasInstance && InGameUI.Instance.BattleHUD != null) {
					Singleton<InGameUI>.Instance.BattleHUD.EndBattle();
				}

				List<ATPlayerPawn> team = m_game.party.members;
				if(team != null) {
					for(int i = 0, count =  team.Count; i < count; ++i) {
						team[i].info.EndBattle(false);
					}
				}
				
				if(m_killedEnemies != null) {
					m_killedEnemies.Clear();
				}
				
				m_playerDirector = m_playerBattleDirector;
				m_game.EndBattle(false);
				OnBattleStateChanged = null;
				OnEnemyAddedToBattle = null;
				currentState = States.Idle;
			}
		}

		/// <summary>
		/// Leaving ResultScreen runs ResultScreen_ExitState, which starts FadeOut(false). FadeOut
		/// reads the exit flag only after yielding on the camera fade. With retry false, FadeOut
		/// takes the reload path and HandleReloadOfSavePoint quits the game.
		/// </summary>
		public void FinishResultScreen(bool retry) {
			currentState = States.Idle;
			exitToMainMenuAfterResultScreen = !retry;
		}

		#region SelectAction State

		/// <summary>
		/// A pending extra turn is chosen before the normal queue head. The first shielding pawn
		/// beats the inspired pawn, and the director is picked by that pawn's team.
		/// </summary>
		protected void SelectAction_EnterState() {
			if (m_inspiredPawn == null && m_shieldingPawns.Count == 0) {
				m_queue[0].SelectAction();
			}
			else {
				IBattlePawn pawn = m_shieldingPawns.Count == 0 ? m_inspiredPawn : m_shieldingPawns[0];
				IBattleDirector director = m_enemyDirector;
				if (pawn.team == Team.Player) {
					director = m_playerDirector;
				}

				director.SelectAction(pawn);
			}
		}

		#endregion

		#region Result State

		protected void ResultScreen_EnterState() {
			StartCoroutine(ShowResultScreen());
		}

		/// <summary>
		/// Ends the HUD and each party member's battle. A battle the player fled from skips the
		/// result screen and goes straight to Idle. Otherwise a win or defeat stinger plays, and
		/// after 0.3 seconds the living party members celebrate on a win. The screen is then shown.
		/// </summary>
		private IEnumerator ShowResultScreen() {
			Singleton<CombatPopUpManager>.Instance.EndBattle();
			Singleton<InGameUI>.Instance.BattleHUD.EndBattle(); 

			List<ATPlayerPawn> party = m_game.party.members;
			for (int i = 0; i < party.Count; i++) {
				party[i].info.EndBattle(m_wonPreviousBattle);
			}

			if (!m_ranFromPreviousBattle) {
				m_currentMusicEventId = m_wonPreviousBattle ? m_successMusicID : m_defeatMusicID;
				
				Singleton<MusicSystemController>.Instance.PlayMusicEvent(m_currentMusicEventId);
				yield return new WaitForSeconds(0.3f);

				if (m_wonPreviousBattle) {
					for (int i = 0; i < party.Count; i++) {
						if (party[i].isAlive) {
							((ATPlayerBattleStateMachine)party[i].bsm).PlayCelebrationAnimation();
						}
					}
				}
				
				// The queue is not rotated while ResultScreen is pending, so m_queue[0] is still
				// the pawn whose action ended the battle. It counts as the winner only if it is a
				// player pawn.
				m_winner = m_queue[0].battlePawn.team == Team.Player ? m_queue[0].battlePawn as ATPlayerPawn : null;
				m_currentArena.SetHerosResultScreenPositions(m_wonPreviousBattle, m_winner);
				
				Singleton<InGameUI>.Instance.BattleResultScreenHUD.Show(m_wonPreviousBattle);

				playerBattleDirector.EndBattle();
			}
			else {
				currentState = States.Idle;
			}
		}

		protected void ResultScreen_ExitState() {
			StartCoroutine(FadeOut(false));
		}

		#endregion

		#region ExecuteAction State

		/// <summary>
		/// Coming back from TutorialMessage does nothing, so an action that is already running is
		/// not started again. Otherwise the acting pawn is the first shielding pawn, which is
		/// removed from its list. Failing that it is the inspired pawn, which is then cleared, or
		/// else the queue head. Enemy actions start after a 0.1 second wait.
		/// </summary>
		protected void ExecuteAction_EnterState() {
			if ((States)lastState !=  States.TutorialMessage) {
				if (m_currentTutorialEvent != null) {
					m_currentTutorialEvent.Hide();
					m_currentTutorialEvent = null;
				}

				m_nextState = States.SelectAction;
				IBattlePawn actionPawn;
				if (m_shieldingPawns.Count == 0) {
					actionPawn = m_inspiredPawn == null ? m_queue[0].battlePawn : m_inspiredPawn;
					m_inspiredPawn = null;
				}
				else {
					actionPawn = m_shieldingPawns[0];
					m_shieldingPawns.RemoveAt(0);
				}
				
				if (actionPawn.team == Team.Enemy) {
					StartCoroutine(ExecuteNextFrame(actionPawn));
				}
				else {
					actionPawn.battleActions.currentAction.ExecuteAction(() => EndTurn());
				}

				// Item use never triggers a tutorial message check.
				if (m_isTutorial && actionPawn.battleActions.currentAction.actionType != BattleActionType.UseItem) {
					((TutorialPlayerBattleDirector)m_playerDirector).CheckTutorialMessage();
				}
			}
		}

		IEnumerator ExecuteNextFrame(IBattlePawn pawn) {
			yield return new WaitForSeconds(0.1f);
			pawn.battleActions.currentAction.ExecuteAction(() => EndTurn());
		}

		/// <summary>
		/// Ticks end-of-turn effects on every queued pawn, then flags the action as finished for
		/// ExecuteAction_Update.
		/// </summary>
		private void EndTurn() {
			for (int i = 0; i < m_queue.Count; i++) {
				m_queue[i].battlePawn.info.EndOfTurn();
			}
	
			m_currentActionIsOver = true;
		}

		/// <summary>
		/// First, once the action is over, no revive is pending and no pop-up is showing, the
		/// update arms the state switch. The queue is rotated only after a normal turn: no extra
		/// turn pending, the head has used its action, and the battle is not ending. StartCoroutine
		/// runs UpdateQueue up to its first yield, which sets m_queueIsUpdating, so the second
		/// block waits in the same frame. Second, the switch to m_nextState happens when no
		/// rotation is running.
		/// </summary>
		protected void ExecuteAction_Update() {
			if (m_currentActionIsOver && !m_waitForRevive) {
				CombatPopUpManager cpm = Singleton<CombatPopUpManager>.Instance;

				if (!cpm.isPopUping) {
					m_waitForQueueUpdate = true;
					m_queueIsUpdating = false;
					m_currentActionIsOver = false;
					if (m_inspiredPawn == null && m_shieldingPawns.Count == 0 && !m_debugTestOneCharacter && m_queue[0].battlePawn.info.usedAction && m_nextState != States.ResultScreen) {
						StartCoroutine(UpdateQueue());
					}
				}
			}

			if (m_waitForQueueUpdate && !m_queueIsUpdating) {
				// The result screen waits until the last killed enemy has finished dying.
				if (m_nextState == States.ResultScreen && m_lastKilledEnemy != null) {
					if(m_lastKilledEnemy.isDying) {
						return;
					}
				}
				m_lastKilledEnemy = null;
				m_waitForQueueUpdate = false;
				currentState = m_nextState;
			}
		}

		#endregion

		#region TutorialMessage State

		/// <summary>
		/// Only Dialog events subscribe to their dialog node. Other types rely on
		/// OnTutorialMessageFinished being called from elsewhere.
		/// </summary>
		private void TutorialMessage_EnterState() {
			m_currentTutorialEvent.Show();
			// Only Dialog events wait on their dialog node here.
			if (m_currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.Dialog) {
				m_currentTutorialEvent.dialogNode.OnInteractionFinished += OnTutorialMessageFinished;
			}
		}

		/// <summary>
		/// Hides the event and unsubscribes a Dialog event. A follow-up message is chained through
		/// the tutorial director. Otherwise the event's nextState becomes m_nextState and the event
		/// is cleared. The state is applied unless the controller is already in that state and the
		/// state is not TutorialMessage.
		/// </summary>
		public void OnTutorialMessageFinished() {
			m_battleCamera.SwitchToDefaultCamera();

			m_currentTutorialEvent.Hide();
			
			if (m_currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.Dialog) {
				m_currentTutorialEvent.dialogNode.OnInteractionFinished -= OnTutorialMessageFinished;
			}
			
			if (m_currentTutorialEvent.nextState == States.TutorialMessage) {
				((TutorialPlayerBattleDirector)m_playerDirector).ShowNextTutorialMessage();
			}
			else {
				m_nextState = m_currentTutorialEvent.nextState;
				m_currentTutorialEvent = null;
			}

			if ((States)currentState == States.TutorialMessage || (States)currentState != m_nextState) {
				currentState = m_nextState;
			}

		}

		#endregion

		/// <summary>
		/// Two paths. The normal path grants dosh on a win, releases or squad-kills the trigger
		/// pawns, returns the leader to the world, restores the music, raises OnBattleFinished,
		/// revives dead party members, saves after a win or flight outside tutorials, and disables
		/// the controller. The reload path ends the game's battle and loads the saved progress,
		/// continuing in HandleReloadOfSavePoint.
		/// </summary>
		void EndBattle(bool isReloadingGame) {
			m_killedEnemies.Clear();
			m_playerDirector = m_playerBattleDirector;
			if (!isReloadingGame) {
				// Give partial rewards: only the dosh is granted here.
				if (m_wonPreviousBattle) {
					m_game.playerProgress.RewardOnlyDosh(m_doshDrop, false);
				}

				// A fled battle never showed the result screen, so there is nothing to hide.
				if (!m_ranFromPreviousBattle) {
					Singleton<InGameUI>.Instance.BattleResultScreenHUD.Hide();
				}

				for (int i = 0; i < m_triggerPawns.Count; i++) {
					if (m_triggerPawns[i] != null) {
						
						ATAIController controller = m_triggerPawns[i].GetComponent<ATAIController>();
						if (controller != null) {
							if (m_ranFromPreviousBattle || !m_wonPreviousBattle) {		
								// Flee transforms are matched by the same index as m_triggerPawns.
								// A missing or null entry ends the battle state with no
								// destination.
								if (m_currentBattleInfo.enemyFleeTransforms.Length > i) {
									if (m_currentBattleInfo.enemyFleeTransforms[i] != null) {
										controller.EndBattleState(m_currentBattleInfo.enemyFleeTransforms[i]);
									}
									else {
										controller.EndBattleState(null);
									}
								}
								else {
									controller.EndBattleState(null);
								}
							}
							else {
								controller.EndBattleState(null);
							}
						}
						else {
							// A pawn without an AI controller does not return to the world. Its
							// squad is killed and its battle ends.
							if (m_triggerPawns[i].hasSquad) {
								m_triggerPawns[i].SquadDeath();
							}

							m_triggerPawns[i].info.EndBattle(true);
						}
					}
				}

				Singleton<InGameUI>.Instance.BattleHUD.DestroyHealthBars();

				m_playerDirector.enabled = false;
				// The leader is placed at the flee transform closest to the pre-battle position.
				// When there is none, it goes back to the saved position and rotation.
				Transform closestFleeTransform = m_currentBattleInfo.GetClosestFleeTransform(m_leaderPositionBeforeBattle);
				Vector3 leaderPosition = m_leaderPositionBeforeBattle;
				Quaternion leaderRotation = m_leaderRotationBeforeBattle;
				if (closestFleeTransform != null) {
					leaderPosition = closestFleeTransform.position;
					leaderRotation = closestFleeTransform.rotation;
				}

				m_game.party.EndBattle(leaderPosition, leaderRotation);
				m_game.EndBattle(isReloadingGame);
				OnBattleStateChanged = null;
				OnEnemyAddedToBattle = null;
				m_battleCamera.EndBattle();
			
				// The previous track resumes only when the BattleInfo asks for it and a previous
				// event id other than -1 was recorded. Otherwise the battle music is stopped.
				if (m_currentBattleInfo.shouldResumeMusic && m_previousMusicEventId != -1) {
					Singleton<MusicSystemController>.Instance.PlayMusicEvent(m_previousMusicEventId);
				}
				else {
					Singleton<MusicSystemController>.Instance.StopMusicEvent(m_currentMusicEventId);
				}

				if (OnBattleFinished != null) {
					OnBattleFinished(m_wonPreviousBattle);
				}

				// Revive pawns that died on battle.
				for (int i = 0; i < m_game.party.members.Count; i++) {
					if (m_game.party.members[i].info.currentHealth == 0) {
						((PlayerPawnInfo)m_game.party.members[i].info).ReviveAfterBattle();
					}
				}
				
				if (m_wonPreviousBattle || m_ranFromPreviousBattle) {
					if (!m_isTutorial) {
						SelveNexGame.ATInstance.playerProgress.Save();
					}
				}

				// Fades back in after all the battle stuff is done.
				if (m_currentBattleInfo.fadeInToGame) {
					StartCoroutine(m_cameraController.FadeIn());
				}

				this.enabled = false;
				m_boss = null;
			}
			else {
				m_game.EndBattle(isReloadingGame);
				OnBattleStateChanged = null;
				OnEnemyAddedToBattle = null;

				SelveNexGame.ATInstance.playerProgress.Load(HandleReloadOfSavePoint);
			}
		}

		/// <summary>
		/// Runs after the progress load. It reloads the upgrades, items and each party member's
		/// values, then disables the controller. It restarts the game, or quits when the
		/// exit-to-main-menu flag is set.
		/// </summary>
		private void HandleReloadOfSavePoint(StorageResult result) {	
			Singleton<UpgradeManager>.Instance.Load();
			Singleton<ATItemsManager>.Instance.Load();
			
			for (int i = 0; i < m_game.party.members.Count; i++) {
				((PlayerPawnInfo)m_game.party.members[i].info).ReloadValues();
			}

			this.enabled = false;
			m_boss = null;
			
			if (!m_exitToMainMenu) {
				SelveNexGame.ATInstance.RestartGame();
			}
			else {
				SelveNexGame.ATInstance.QuitGame();
			}
		}

		/// <summary>
		/// Waits for the camera fade to finish first. When starting a battle, it stops the scooter
		/// and torch and opens the battle scene. Otherwise it chooses how the battle ends. The
		/// battle scene is closed only on the normal path, because the reload path restarts or
		/// quits the game.
		/// </summary>
		IEnumerator FadeOut(bool startBattle) {
			yield return m_cameraController.FadeOut();
			if (startBattle) {
				ATPlayerController controller = (ATPlayerController)m_game.party.leader.GetController();
				if (controller.IsScooter) {
					m_game.party.leader.StopScooter(true);
				}
				m_game.party.leader.StopBMOTorch();
				Singleton<StreamDirector>.Instance.OpenScene(m_currentBattleInfo.sceneName);
			}
			else {
				// && binds tighter than ||, so this reads (lost) || exit. Example: a won battle
				// with the exit flag set still reloads.
				bool endBattleShouldReload = !m_wonPreviousBattle && !m_ranFromPreviousBattle || m_exitToMainMenu;
				EndBattle(endBattleShouldReload);
				if (!endBattleShouldReload) {
					Singleton<StreamDirector>.Instance.CloseScene(m_currentBattleInfo.sceneName);
				}
			}
		}

		/// <summary>
		/// After a 0.1 second delay it applies m_nextState. That is SelectAction from SetArena,
		/// unless a tutorial message changed it.
		/// </summary>
		IEnumerator FadeIn() {
			yield return new WaitForSeconds(0.1f);
			currentState = m_nextState;
		}

		/// <summary>
		/// The search uses the pawn's own team's positions. The ref arguments keep their incoming
		/// values if the pawn is not found, and the scan continues after a match, so the last
		/// matching position wins.
		/// </summary>
		public void GetPawnNeighbours(IBattlePawn pawn, ref IBattlePawn leftNeighbour, ref IBattlePawn rightNeighbour) {
			List<BattlePosition> positions = pawn.team == Team.Player ? m_playerBattlePositions : m_enemyBattlePositions;
			for (int i = 0; i < positions.Count; i++) {
				if (positions[i].pawn == pawn) {
					leftNeighbour = positions[i].GetNextLeftNeighbour();
					rightNeighbour = positions[i].GetNextRightNeighbour();
				}
			}
		}

		/// <summary>
		/// Resetting the entry drops its speed bonus to -1, so it sorts lower at the next rotation.
		/// </summary>
		public void ApplyFrozenEffect(IBattlePawn frozenPawn) {
			for (int i = 0; i < m_queue.Count; i++) {
				if (m_queue[i].battlePawn == frozenPawn) {
					m_queue[i].Reset();
					break;
				}
			}
		}

		/// <summary>
		/// Rotates the turn. The head is reset, then every entry is updated, so the head's bonus is
		/// -1 while the waiting entries grow theirs. The queue is then sorted by descending speed.
		/// A turn that is sleepy or marked to be skipped is cleared and the rotation recurses.
		/// Otherwise the new side gains one action point and the action counter goes up.
		/// </summary>
		private IEnumerator UpdateQueue() {
			m_queueIsUpdating = true;

			m_queue[0].Reset();

			for (int i = 0; i < m_queue.Count; i++) {
				m_queue[i].Update();
			}

			// Normally the loop runs once, ending with count = Count - 1. If a pawn is removed
			// while StartNewTurn is awaited, Count shrinks by one, the check fails again, and the
			// new head is sorted and started too. Example: with N = 4 and one death, count goes 4,
			// 3, 2 against Count - 1 = 2.
			int count = m_queue.Count;
			while (count != m_queue.Count - 1) {
				m_queue.Sort((a, b) => (-a.speed).CompareTo(-b.speed));
				yield return m_queue[0].battlePawn.info.StartNewTurn();
				count -= 1;
			}

			if (m_queue[0].battlePawn.info.CheckBunkEffect(BunkEffectType.Sleepy) ||
			    m_queue[0].battlePawn.info.skipTurn) {
				m_queue[0].battlePawn.info.skipTurn = false;
				yield return UpdateQueue();
			}
			else {
				ChangeActionPoints(1);
				m_actionCounter++;
			}

			m_queueIsUpdating = false;
		}

		/// <summary>
		/// A pawn is added only once. Each shielding pawn gets one extra turn, in the order added,
		/// before the queue resumes.
		/// </summary>
		public void SetShieldingPawn(IBattlePawn pawn) {
			if (!m_shieldingPawns.Contains(pawn)) {
				m_shieldingPawns.Add(pawn);
			}
		}

		/// <summary>
		/// Returns the already inspired pawn if there is one. In a team of two, the other member is
		/// inspired unless it is sleepy. In a larger team, a random ally is chosen from those that
		/// are not sleepy and not blocking. A lone pawn, or a team with no eligible ally, gives
		/// null.
		/// </summary>
		public IBattlePawn InspireAlly(IBattlePawn pawn) {
			if (m_inspiredPawn == null) {
				List<IBattlePawn> alliedTeam = pawn.team == Team.Player ? m_playerTeam : m_enemyTeam;
				if (alliedTeam.Count > 1) {
					if (alliedTeam.Count == 2) {
						m_inspiredPawn = alliedTeam[0] == pawn ? alliedTeam[1] : alliedTeam[0];
						if (m_inspiredPawn.info.CheckBunkEffect(BunkEffectType.Sleepy)) {
							m_inspiredPawn = null;
						}
					}
					else {
						List<IBattlePawn> possiblePawns = new List<IBattlePawn>();
						for (int i = 0; i < alliedTeam.Count; i++) {
							if (alliedTeam[i] != pawn && !alliedTeam[i].info.CheckBunkEffect(BunkEffectType.Sleepy) && !alliedTeam[i].bsm.isBlocking) {
								possiblePawns.Add(alliedTeam[i]);
							}
						}

						if (possiblePawns.Count > 0) {
							int randomInt = SelveNexGame.ATInstance.random.Range(0, possiblePawns.Count);
							m_inspiredPawn = possiblePawns[randomInt];
						}
					}
				}
			}
			
			return m_inspiredPawn;
		}

		/// <summary>
		/// Rebuilds the enemy positions from the array. A null entry is an empty slot that uses one
		/// arena position. If the first entry is a BodyPart, only the positions are rebuilt;
		/// otherwise each new enemy joins the team, is subscribed to death once and gets a queue
		/// entry if it has none. Enemies already in the team stay there, and each position holds
		/// one pawn across size arena slots.
		/// </summary>
		public void ReplaceEnemies(IBattlePawn[] newEnemies) {
			InGameUI.Instance.BattleHUD.UpdateHealthBars(newEnemies);

			int count = newEnemies.Length;
			// A null first entry fails the cast, so hasBodyParts is false.
			bool hasBodyParts = (newEnemies[0] as BodyPart) != null;

			m_enemyBattlePositions.Clear();
			int index = 0;
			for (int i = 0; i < newEnemies.Length; i++) {
				if (newEnemies[i] == null) {
					m_enemyBattlePositions.Add(new BattlePosition(null, null, null, -1));
					index++;
				}
				else {
					IBattlePawn enemy = newEnemies[i];
					if (!hasBodyParts) {
						if (!m_enemyTeam.Contains(enemy)) {
							m_enemyTeam.Add(enemy);
							
							if (OnEnemyAddedToBattle != null) {
								OnEnemyAddedToBattle (enemy);
							}
	
							enemy.OnDeath += HandlePawnDeath;
						}
						
						QueueEntry entry = m_queue.Find(a => a.battlePawn == enemy);
						if (entry == null) {
							QueueEntry newEntry = new QueueEntry(enemy, m_enemyDirector);
							m_queue.Add(newEntry);
						}
					}

					IBattlePawn[] newPawns = new IBattlePawn[1];
					newPawns[0] = enemy;

					BattlePositionInfo[] newPositions = new BattlePositionInfo[enemy.size];
					newPositions[0] = m_currentArena.enemiesPositions[index];
					if (enemy.size > 1) {
						for (int j = 1; j < enemy.size; j++) {
							newPositions[j] = m_currentArena.enemiesPositions[index + j];
						}
					}

					m_enemyBattlePositions.Add(new BattlePosition(newPawns, this, newPositions, index));
					index += enemy.size;
				}
			}
		}

	#region Inner Classes

		/// <summary>
		/// Pairs a pawn with the director that chooses its actions, and holds the speed bonus that
		/// grows while the pawn waits for its turn.
		/// </summary>
		public class QueueEntry {
			public IBattlePawn battlePawn;
			private IBattleDirector m_director;

			private float m_speedBoost;
			private int m_speedMultiplier;

			public QueueEntry(IBattlePawn pawn, IBattleDirector director) {
				battlePawn = pawn;
				m_director = director;
				m_speedBoost = 0;
				m_speedMultiplier = 0;
			}

			public float speed {
				get { return battlePawn.info.speed + m_speedBoost; }
			}

			/// <summary>
			/// After Reset, the next Update adds 0 and leaves the bonus at -1, so the pawn that
			/// just acted falls behind the others of equal base speed.
			/// </summary>
			public void Reset() {
				m_speedBoost = -1;
				m_speedMultiplier = 0;
			}

			/// <summary>
			/// Each call adds 0.1 times the current multiplier and then increments it. Starting
			/// from 0, successive calls give bonuses of 0, 0.1, 0.3 and 0.6.
			/// </summary>
			public void Update() {
				m_speedBoost += 0.1f * m_speedMultiplier;
				m_speedMultiplier++;
			}

			public void SelectAction() {
				m_director.SelectAction(battlePawn);
			}
		}

	#endregion
	}
}
