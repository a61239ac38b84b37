/*
 * Basic attack that shows flame effects from animation events: "StartFlame" and "StartTrail" turn
 * on the flame and trail objects, and "StopVFX" turns both off. Init also subscribes to the player
 * director's selection state changes. When this owner steps back from target selection to
 * sub-ability selection, both effects are switched off.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class MarcelinePyro : BasicAbility
	{
		#region Vairables
		[SerializeField]
		private GameObject m_flameVFX;

		[SerializeField]
		private GameObject m_flameTrail;
		#endregion

		public override void Init(BattleAction action)
		{
			base.Init(action);
			m_battle.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionChanged;
		}

		private void OnActionSelectionChanged(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
		{
			if (currentPawn == m_action.owner)
			{
				if (newState == PlayerBattleDirector.States.SelectSubAbility && lastState == PlayerBattleDirector.States.SelectTarget)
				{
					m_flameVFX.SetActive(false);
					m_flameTrail.SetActive(false);
				}
			}
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "StartFlame":
					m_flameVFX.SetActive(true);
					break;
				case "StartTrail":
					m_flameTrail.SetActive(true);
					break;
				case "StopVFX":
					m_flameVFX.SetActive(false);
					m_flameTrail.SetActive(false);
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion
	}
}
