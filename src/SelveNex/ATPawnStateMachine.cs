/*
 * Runs a pawn's top-level game mode (exploration, battle or training) and swaps its animator
 * controller to match. Awake registers the InGameState states and finds the Animator. Start
 * installs the default controller and enters Exploration unless the game is already in battle. The
 * Start*State methods set currentState, and the handlers below forward update ticks to the
 * matching child state machine. Battle, training and interrogation controllers are loaded by name
 * from Resources in a coroutine, so the animator swap lands a few frames after the state change,
 * and exits restore m_animationController.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Sellaren.SelveNex {
	public class ATPawnStateMachine : StateMachine {
		[SerializeField] private RuntimeAnimatorController m_animationController;
		[SerializeField] private string m_battleAnimationControllerName;
		[SerializeField] private string m_interrogationAnimationControllerName;
		[SerializeField] private StateMachine m_mainStateMachine;
		[SerializeField] private BattleStateMachine m_battleStateMachine;
		[SerializeField] private ATPlayerTrainingStateMachine m_trainingStateMachine;
		[SerializeField] private ATAIStateMachine m_aiStateMachine;
		[SerializeField] protected Animator m_animator;

		protected override void Awake() {
			base.Awake();

			// Initialize all standard states here
			InitializeStates<InGameState>();
			
			// p4 001677790
			var isNull = (m_animator == null);
			// The null test runs before GetComponent, which always replaces the serialized
			// reference. The log therefore shows only whether the inspector reference was empty
			// and whether the lookup then found an Animator.
			m_animator = GetComponent<Animator>();
			if (isNull) {
				Debug.Log("On Awake, animator for "+name+" was null, and now is "+(m_animator == null ? "" : "not")+" null");
			}
		}

		private void OnValidate() {
		}

		protected override void Start() { 
			base.Start();

			// validate arguments
			if (m_mainStateMachine == null) {
			}

			if (m_animator) {
				if (!m_animator.isInitialized) {
					m_animator.Rebind();
				}

				if (m_animationController == null) {
					Debug.LogError("[AC] No animation controller assigned to the ATPawnStateMachine component on " + ObjectInformation);
				}
				else {
					m_animator.runtimeAnimatorController = m_animationController;
				}
			}
			else {
				Debug.LogError("No animator serialized for " + ObjectInformation);
			}
			
			// In battle no state is entered here, and currentState is left for a later Start*State
			// call.
			if (SelveNexGame.ATInstance.inGameState != InGameState.Battle) {
				currentState = InGameState.Exploration;
			}
		}
		
		public void StartExplorationState() {
			currentState = InGameState.Exploration;
		}
		
		public void StartBattleState() {
			// Without a battle state machine the pawn falls back to Exploration. That way this
			// method never reaches Battle_EnterState, which uses m_battleStateMachine without a
			// check.
			currentState = m_battleStateMachine ? InGameState.Battle : InGameState.Exploration;
		}

		public void StartTrainingState() {
			currentState = InGameState.Training;
		}
		
		public void StartInterrogationState() {
			LoadAnimatorFromResources(m_interrogationAnimationControllerName);
		}

		// to be used with Interrogation_EnterState
		public void EndInterrogationState() {
			// Q: is this necessary or even correct?  Other places don't unload assets in this way, but other assets don't come from Resources folder
			Resources.UnloadAsset(m_animator.runtimeAnimatorController);
			m_animator.runtimeAnimatorController = m_animationController;
		}
		
		public void StartCutscene() {
			if (m_aiStateMachine) {
				m_aiStateMachine.StartCutscene();
			}
		}

		#region ExplorationState handlers
		/// <summary>
		/// Restores the default controller, then turns on the main state machine. If none is
		/// assigned, this component disables itself instead.
		/// </summary>
		protected void Exploration_EnterState() {
			if (m_animator) {
				m_animator.runtimeAnimatorController = m_animationController;
			}
			if (m_mainStateMachine) {
				m_mainStateMachine.enabled = true;
			}
			else {
				enabled = false;
			}
		}
		
		protected void Exploration_Update() {
			m_mainStateMachine.SMUpdate();
		}
		
		protected void Exploration_LateUpdate() {
			m_mainStateMachine.LateSMUpdate();
		}
		
		protected void Exploration_ExitState() {
			if (m_mainStateMachine) {
				m_mainStateMachine.enabled = false;
			}
			else {
				enabled = true;
			}
		}
		#endregion

		#region BattleState handlers
		/// <summary>
		/// The AI is told about the battle first. The battle controller then arrives
		/// asynchronously, so the battle state machine can start updating before the animator swap
		/// completes.
		/// </summary>
		protected void Battle_EnterState() {
			if (m_aiStateMachine) {
				m_aiStateMachine.StartBattle();
			}
			
			LoadAnimatorFromResources(m_battleAnimationControllerName);

			m_battleStateMachine.enabled = true;
		}

		protected void Battle_Update() {
			m_battleStateMachine.SMUpdate();
		}

		protected void Battle_ExitState() {
			m_battleStateMachine.enabled = false;
			
			if (m_animator) { // battle animator is loaded on start of each battle, so do cleanup here
				Resources.UnloadAsset(m_animator.runtimeAnimatorController);
				m_animator.runtimeAnimatorController = m_animationController;
			}
			
			if (m_aiStateMachine) {
				m_aiStateMachine.EndBattle();
			}
		}
		#endregion
		
		#region Training State handlers
		protected void Training_EnterState() {
			LoadAnimatorFromResources(m_battleAnimationControllerName);
		}
		
		protected void Training_Update() {
			m_trainingStateMachine.SMUpdate();
		}
		#endregion
		
		#region Interrogation State handlers
		protected void Interrogation_EnterState() {
			if (m_animator) {
				StartInterrogationState();
			}
		}
		#endregion

		private delegate void ResourceLoadHandler(RuntimeAnimatorController obj);
		/// <summary>
		/// Assigns the named controller when the asynchronous load reports success and logs an
		/// error otherwise. In both cases it tells TransitionController that this object no longer
		/// waits on a resource. With no animator, nothing is loaded or deregistered.
		/// </summary>
		private void LoadAnimatorFromResources(string animatorName) {
			if (m_animator) {
				// This synchronous load of the same name supplies the controller that the callback
				// assigns. The asynchronous result only decides success or failure.
				RuntimeAnimatorController interrogationAnimator = Resources.Load<RuntimeAnimatorController>(animatorName);
				StartCoroutine(LoadResourceAsync(animatorName, (RuntimeAnimatorController runtimeAnimator) => {
					if (runtimeAnimator != null) {
						m_animator.runtimeAnimatorController = interrogationAnimator;
					}
					else {
						Debug.LogError("Resource-loading \"" + animatorName + "\" animator for " + gameObject.name + " in scene " + gameObject.scene.name + " was not successful.", this);
					}
					// normally we've already done this in the pause menu when starting the level, but to be safe we'll do it here, too
					Singleton<TransitionController>.Instance.DeregisterWaitForResource(gameObject.GetInstanceID());
				}));
			}
		}

		/// <summary>
		/// Polls once per frame until the request is done, then passes the asset to the callback,
		/// or null if it is not a RuntimeAnimatorController. An empty name ends the coroutine at
		/// once and the callback never runs.
		/// </summary>
		private IEnumerator LoadResourceAsync(string resourceName, ResourceLoadHandler callback) {
			if (resourceName.Length != 0) {
				ResourceRequest request = Resources.LoadAsync<RuntimeAnimatorController>(resourceName);
				while (!request.isDone) {
					yield return null;
				}
				callback(request.asset as RuntimeAnimatorController);
			}
		}

		/// <summary>
		/// Builds a quoted name-and-scene label for log messages. It falls back to the name alone
		/// if reading the scene throws.
		/// </summary>
		private string ObjectInformation {
			get {
				try {
					return "\"" + name + "\" in \"" + gameObject.scene.name + "\"";
				} catch {
					return "\"" + name + "\"";
				}
			}
		}
	}
}
