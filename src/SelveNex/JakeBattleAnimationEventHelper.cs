/*
 * Forwards animation events from this object to jake's battle state machine.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakeBattleAnimationEventHelper : MonoBehaviour
	{
		private void HandleBattleAnimationEvent(string param)
		{
			SelveNexGame.ATInstance.party.jake.bsm.HandleBattleAnimationEvent(param);
		}
	}
}
