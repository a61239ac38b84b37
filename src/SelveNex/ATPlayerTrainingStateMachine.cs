/*
 * Drives a player pawn's training animation through a four-state machine. Awake caches the pawn's
 * player type; OnEnable uses it to show the Jake model, starts in Idle and subscribes to the
 * training controller's selection changes. A selection change sends the deselected pawn to Idle
 * and the selected pawn to PickAbility. While in PickAbility, each update eases the animator's
 * pick angle toward the controller's angle while the stick is outside a dead zone. OnDisable
 * unsubscribes and swaps back to the JakeX model, but only if OnEnable made the swap.
 */
using UnityEngine;

using Sellaren;

namespace Sellaren.SelveNex
{
	[RequireComponent(typeof(ATPlayerPawn))]
	public class ATPlayerTrainingStateMachine : StateMachine
	{
		/// <summary>
		/// Smoothing time for SmoothDamp in seconds; a smaller value makes the animator angle catch
		/// up with the stick faster.
		/// </summary>
		[SerializeField] private float m_pickAnimChangeSpeed = 0.1f;

		public enum States
		{
			Idle,
			PickAbility,
			Upgrading,
			UpgradeReaction,
		}
		
		/// <summary>
		/// Animator parameter hashes are computed once per instance so that updates avoid string
		/// lookups.
		/// </summary>
		int m_animPickID = Animator.StringToHash("IsPicking");
		int m_animPickAngle = Animator.StringToHash("PickAngle");

		GameObject m_jakeModel;
		GameObject m_jakeXModel;
		ATPlayerPawn.PlayerType m_playerType;
		Animator m_animator;
		ATInputManager m_input;
		float m_pickAngle;
		float m_pickAngleChangeVelocity;
		TrainingController m_trainingController;
		/// <summary>
		/// True only when OnEnable had to activate the Jake model itself, so OnDisable reverts only
		/// a swap this component made.
		/// </summary>
		bool m_modelSwapOccurred;
		
		protected override void Awake()
		{
			base.Awake();

			this.InitializeStates<States>();
			
			m_animator = GetComponent<Animator>();
			ATPlayerPawn pawn = this.gameObject.GetComponent<ATPlayerPawn>();
			if (pawn != null)
			{
				m_playerType = pawn.playerType;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// InitJakeModels needs m_playerType, which Awake sets before the first OnEnable runs.
			InitJakeModels();

			currentState = States.Idle;
			SwapToJakeModel();
			
			m_trainingController = SelveNexGame.ATInstance.trainingController;
			m_trainingController.OnPlayerSelectionChanged += HandlePlayerSelectionChanged;
		}

		protected override void Start()
		{
			base.Start();
			// The input manager is fetched in Start, after the first OnEnable, so GetPickAngle has
			// to handle a null m_input.
			m_input = SelveNexGame.ATInstance.atInputManager;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			SwapToJakeXModel();
			
			// Unsubscribes from the controller cached in OnEnable, so the handler is not
			// registered twice across enable cycles.
			m_trainingController.OnPlayerSelectionChanged -= HandlePlayerSelectionChanged;
		}

		public override void DoUpdate()
		{
			SMUpdate();
		}
		
		protected void SetAnimationState(States state)
		{
			switch (state)
			{
				case States.Idle:
				{
					break;
				}
				case States.PickAbility:
				{
					float angle = GetPickAngle();
					// SmoothDamp keeps its velocity in m_pickAngleChangeVelocity between frames,
					// so the angle eases instead of snapping to the target.
					m_pickAngle = Mathf.SmoothDamp(m_pickAngle, angle, ref m_pickAngleChangeVelocity, m_pickAnimChangeSpeed);
					m_animator.SetFloat(m_animPickAngle, m_pickAngle);
					break;
				}
				case States.Upgrading:
				{
					break;
				}
				case States.UpgradeReaction:
				{
					break;
				}
				default:
				{
					break;
				}
			}
		}

		void InitJakeModels()
		{
			// Only a Jake pawn looks up the two models; other types leave both fields null, and
			// both swap methods check the type before using them.
			if (m_playerType == ATPlayerPawn.PlayerType.Jake)
			{
				Transform jake = SelveNexGame.ATInstance.party.jake.transform;
				if (jake != null)
				{
					m_jakeModel = jake.Find("Jake_MASTER").gameObject;
					m_jakeXModel = jake.Find("JakeX_MASTER").gameObject;
				}
			}
		}

		void SwapToJakeModel()
		{
			if (m_playerType == ATPlayerPawn.PlayerType.Jake)
			{
				// If the Jake model is already active, nothing is swapped and the flag stays
				// false, so the models are left as they were found.
				m_modelSwapOccurred = !m_jakeModel.activeSelf;
				if (m_modelSwapOccurred)
				{
					m_modelSwapOccurred = true;
					m_jakeModel.SetActive(true);
					m_jakeXModel.SetActive(false);
				}
			}
		}
		
		void SwapToJakeXModel()
		{
			if (m_playerType == ATPlayerPawn.PlayerType.Jake && m_jakeXModel.activeSelf == false && m_modelSwapOccurred)
			{
				m_jakeXModel.SetActive(true);
				m_jakeModel.SetActive(false);
			}
		}
		
		
		protected void Idle_EnterState()
		{
			m_animator.SetBool(m_animPickID, false);
		}
		
		protected void PickAbility_Update()
		{
			SetAnimationState(States.PickAbility);
		}

		void HandlePlayerSelectionChanged(ATPlayerPawn.PlayerType oldPlayer, ATPlayerPawn.PlayerType newPlayer)
		{
			// The two checks are independent, so if the old and new types are equal the pawn ends
			// in PickAbility.
			if (m_playerType == oldPlayer)
			{
				currentState = States.Idle;
			}

			if (m_playerType == newPlayer)
			{
				currentState = States.PickAbility;
			}
		}

		private float GetPickAngle()
		{
			if (m_input != null)
			{
				float mag = m_input.move.magnitude;
				// Example: a move of (0.1, 0.1) has magnitude of about 0.14, which is in the dead
				// zone, so IsPicking is cleared and the current angle is returned. SmoothDamp then
				// has no distance to cover and holds the angle.
				bool deadZone = mag < 0.2f;
				if (!deadZone)
				{
					float angle = m_trainingController.Angle();
					m_animator.SetBool(m_animPickID, true);
					return angle;
				}
				m_animator.SetBool(m_animPickID, false);
				return m_pickAngle;
			}
			return m_pickAngle;
		}
	}
}
