/*
 * A fallback rule that is always available and uses the base random target selection.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Basic : AIBattleBehaviour
	{
	    public AIBattleBehaviour_Basic(IBattlePawn owner)
			: base(owner, AICombatBehaviourTypes.Normal)
		{
		}

		public override bool IsAvailable()
		{
			return true;
		}
	}
}
