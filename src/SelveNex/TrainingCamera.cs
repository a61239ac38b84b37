/*
 * Switches training camera shots by setting Animator triggers keyed by hashed names. StartTraining
 * subscribes to the training controller's state changes and saves the ATCameraController camera's
 * field of view. EndTraining unsubscribes and restores that value, so the two calls are made as a
 * pair and in that order. States Player1 to Player4 each fire the matching trigger, and
 * SwitchToDefaultCamera fires Default.
 */
using UnityEngine;

using Sellaren;

namespace Sellaren.SelveNex
{
	public class TrainingCamera : MonoBehaviour
	{
		private int m_defaultID = Animator.StringToHash("Default");
		private int m_playerID1 = Animator.StringToHash("Player1");
		private int m_playerID2 = Animator.StringToHash("Player2");
		private int m_playerID3 = Animator.StringToHash("Player3");
		private int m_playerID4 = Animator.StringToHash("Player4");

		private Animator m_stateMachine;
		private float m_savedFOV;


		public void Awake()
		{
			// The Animator is taken from this same GameObject.
			m_stateMachine = GetComponent<Animator>();
		}

		private void OnTrainingStateChanged(TrainingController.States newState, TrainingController.States lastState)
		{
			// States other than Player1 to Player4 set no trigger, so the current shot stays in
			// place.
			switch(newState)
			{
			case TrainingController.States.Player1:
				m_stateMachine.SetTrigger(m_playerID1);
				break;
			case TrainingController.States.Player2:
				m_stateMachine.SetTrigger(m_playerID2);
				break;
			case TrainingController.States.Player3:
				m_stateMachine.SetTrigger(m_playerID3);
				break;
			case TrainingController.States.Player4:
				m_stateMachine.SetTrigger(m_playerID4);
				break;
			}
		}

		public void SwitchToDefaultCamera()
		{
			m_stateMachine.SetTrigger(m_defaultID);
		}

		private void OnActionSelectionStateChanged(TrainingController.States newState, TrainingController.States lastState, IBattlePawn currentPawn)
		{

			switch (newState)
			{
			case TrainingController.States.Idle:
			default:
				break;
			}
		}

		public void StartTraining()
		{
			TrainingController trainingController = SelveNexGame.ATInstance.trainingController;
			trainingController.OnTrainingStateChanged += OnTrainingStateChanged;

			Camera camera = ATCameraController.ATInstance.GetComponent<Camera>();
			m_savedFOV = camera.fieldOfView;
		}

		public void EndTraining()
		{
			TrainingController trainingController = SelveNexGame.ATInstance.trainingController;
			trainingController.OnTrainingStateChanged -= OnTrainingStateChanged;

			Camera camera = ATCameraController.ATInstance.GetComponent<Camera>();
			// Restores the field of view captured in StartTraining.
			camera.fieldOfView = m_savedFOV;
		}
	}
}
