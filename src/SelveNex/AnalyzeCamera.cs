/*
 * Drives a state-driven Cinemachine rig during the analyze phase of a battle. Begin subscribes to
 * the AnalyzeController, aims the child virtual cameras at the enemies and enables the rig. Each
 * character selection sets the Animator's TargetID and fires Traverse so the rig moves to that
 * enemy's view. The end event disables the rig and unsubscribes.
 */
using UnityEngine;
using Cinemachine;

namespace Sellaren.SelveNex
{
	public class AnalyzeCamera : BaseObject
	{
		[SerializeField] private CinemachineStateDrivenCamera m_camera = null;

		private SelveNexGame m_game = null;
		private Animator m_animator = null;
		private AnalyzeController m_analyzeController = null;

		private int m_animTraverseID = Animator.StringToHash("Traverse");
		private int m_animTargetID = Animator.StringToHash("TargetID");

		protected override void Start()
		{
			m_camera.enabled = false;

			m_game = SelveNexGame.ATInstance;
			m_animator = GetComponent<Animator>();
		}

		public void Begin( AnalyzeController analyzeController )
		{
			m_analyzeController = analyzeController;
			// Removing newly constructed delegates in OnAnalyzeEnd works because delegate equality
			// compares target and method.
			m_analyzeController.OnSelectNewCharacter += new AnalyzeController.OnSelectNewCharacterHandler( OnSelectNewCharacter );
			m_analyzeController.OnAnalyzeEnd += new AnalyzeController.OnAnalyzeEventHandler( OnAnalyzeEnd );

			InitializeLookats();

			m_camera.enabled = true;
		}

		void InitializeLookats()
		{
			// Passing true includes inactive children; child order is matched to enemy order by
			// index.
			CinemachineVirtualCamera[] lookAts = GetComponentsInChildren<CinemachineVirtualCamera>( true );

			// We're ASSUMING there are more lookats than enemies.
			for ( int i = 0; i < m_game.battleController.enemyTeam.Count && i < lookAts.Length; ++i )
			{
				AnalyzeParameters analyzeParams = GetParameters( m_game.battleController.enemyTeam[i] );
				if ( analyzeParams != null )
				{
					// An AnalyzeParameters LookAt is preferred; without one the enemy's root
					// transform is used.
					lookAts[i].LookAt = analyzeParams.LookAt;
				}
				else
				{
					lookAts[i].LookAt = m_game.battleController.enemyTeam[i].go.transform;
				}
			}
		}

		AnalyzeParameters GetParameters( IBattlePawn pawn )
		{
			return pawn.go.GetComponent<AnalyzeParameters>();
		}

		/// <summary>
		/// Returns a 1-based index matched by the info object's instance ID, e.g. the first enemy
		/// gives 1; -1 means the pawn is not in the enemy team.
		/// </summary>
		int GetEnemyIndex( IBattlePawn pawn )
		{
			IBattlePawn[] enemies = m_game.battleController.enemyTeam.ToArray();
			for ( int i = 0; i < enemies.Length; ++i )
			{
				if ( enemies[i].info.GetInstanceID() == pawn.info.GetInstanceID() )
				{
					return i+1;
				}
			}
			return -1;
		}

		void ChangeState( IBattlePawn pawn )
		{
			m_animator.SetInteger( m_animTargetID, GetEnemyIndex( pawn ) );
			m_animator.SetTrigger( m_animTraverseID );
		}

		void OnSelectNewCharacter( IBattlePawn pawn )
		{
			ChangeState( pawn );
		}

		void OnAnalyzeEnd()
		{
			m_camera.enabled = false;
			m_analyzeController.OnSelectNewCharacter -= new AnalyzeController.OnSelectNewCharacterHandler( OnSelectNewCharacter );
			m_analyzeController.OnAnalyzeEnd -= new AnalyzeController.OnAnalyzeEventHandler( OnAnalyzeEnd );
		}
	}
}
