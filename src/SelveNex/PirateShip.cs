using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// A ship with its pirate crew aboard. Boarding it starts the crew's battle; crew members ride
	/// on the ship's deck transform, and a ship whose crew got away sails off to their flee spot.
	/// </summary>
	public class PirateShip : BaseObject
	{
		[Tooltip("The transform the crew stands on; crew members are parented to it")]
		[SerializeField]
		private Transform m_shipTransform;

		[SerializeField]
		private BattleInfo m_battleInfo;

		private bool m_combatStarted = false;

		public Transform ShipTransform
		{
			get { return m_shipTransform; }
		}

		protected override void Awake()
		{
			base.Awake();

			// The music ID is resolved once, so starting the battle needs no lookup by name.
			m_battleInfo.battleMusicId = 0;
			if (!string.IsNullOrEmpty(m_battleInfo.battleMusic))
			{
				m_battleInfo.battleMusicId = Fabric.EventManager.GetIDFromEventName(m_battleInfo.battleMusic);
			}
		}

		/// <summary>
		/// Starts the battle with the crew once; a second call while it runs does nothing.
		/// </summary>
		public void BeginCombat(bool beenAmbushed)
		{
			if (m_combatStarted)
			{
				return;
			}

			SelveNexGame.ATInstance.StartBattle(m_battleInfo, beenAmbushed, false);
			SelveNexGame.ATInstance.battleController.OnBattleFinished += CombatFinished;
			m_combatStarted = true;
		}

		private void CombatFinished(bool playerWon)
		{
			m_combatStarted = false;
			SelveNexGame.ATInstance.battleController.OnBattleFinished -= CombatFinished;
		}

		/// <summary>
		/// Moves the ship, and the crew riding it, to where the crew fled.
		/// </summary>
		public void SetFleeTransform(Transform fleeTransform)
		{
			transform.position = fleeTransform.position;
			transform.rotation = fleeTransform.rotation;
		}
	}
}
