/*
 * Binds party members to fixed arena slots and parks the arena in world space. Start fills slots 0
 * to 3 with the party's finn, jake, marceline and bmo pawns, leaving a slot's pawn unset when that
 * member is null. It then spawns the HUD under the arena and hands the arena to the training
 * controller, so m_playerPositions needs at least four entries.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	[System.Serializable]
	public class TrainingPositionInfo
	{
		public Transform transform;
		[System.NonSerialized]
		public ATPlayerPawn associatedPawn;
	}

	public class TrainingArena : MonoBehaviour
	{
		[SerializeField] private TrainingCamera m_trainingCamera;
		[SerializeField] private TrainingPositionInfo[] m_playerPositions;
		[SerializeField] private Transform m_scenery;
		[SerializeField] private TrainingHUD m_trainingHUDPrefab;

		public TrainingCamera TrainingCamera { get { return m_trainingCamera; } }
		public TrainingPositionInfo[] PlayerPositions { get { return m_playerPositions; } }

		private void Start()
		{
			var party = SelveNexGame.ATInstance.party;

			if(party.finn != null)
			{
				m_playerPositions[0].associatedPawn	=	party.finn;
			}
			if(party.jake != null)
			{
				m_playerPositions[1].associatedPawn	=	party.jake;
			
			}
			if(party.marceline != null)
			{
				m_playerPositions[2].associatedPawn	=	party.marceline;
			
			}
			if(party.bmo != null)
			{
				m_playerPositions[3].associatedPawn	=	party.bmo;
			
			}

			Instantiate(m_trainingHUDPrefab,transform);		//parent to arena (makes sense on several different levels).
			SelveNexGame.ATInstance.trainingController.SetArena(this);

		}

		public void Setup(Vector3 position)
		{
			// Keeps x and z, drops y and lifts the result by 835; for example (10, 4, -2) becomes
			// (10, 835, -2).
			transform.position = Vector3.Scale( position,new Vector3(1,0,1)) + Vector3.up*835; //magic number hack to move it up out of the way!
			m_scenery.position = transform.position;
		}
	}
}
