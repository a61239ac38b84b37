/*
 * AI battle behaviour that passes its owner and type to the base class.
 */
namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Inventory : AIBattleBehaviour
	{
		public AIBattleBehaviour_Inventory(IBattlePawn owner, AICombatBehaviourTypes type) : base(owner, type) { }

		//-------  Public  -------//

		public override bool IsAvailable()
		{
			// Availability ignores the owner and the battle state, so this always reports true.
			return true;
		}
	}
}
