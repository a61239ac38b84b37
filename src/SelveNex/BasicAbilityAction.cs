/*
 * The basic attack. Its name, BasicAttack, selects both its table row and its upgrade power.
 */
namespace Sellaren.SelveNex
{
	public class BasicAbilityAction : AbilityAction
	{
	    public BasicAbilityAction(IBattlePawn pawn)
	        : base(pawn, BattleActionType.BasicAbility, "BasicAttack")
	    {
	    }
	}
}
