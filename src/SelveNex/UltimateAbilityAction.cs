/*
 * The ultimate ability. It starts its executor directly and marks the action as used, except for
 * Marceline, whose action stays unused.
 */
namespace Sellaren.SelveNex
{
	public class UltimateAbilityAction : AbilityAction
	{
	    public UltimateAbilityAction(IBattlePawn pawn)
	        : base(pawn, BattleActionType.UltimateAbility, "SuperAbility")
	    {
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
	        // Calls the executor directly, bypassing AbilityAction.ExecuteAction and the
	        // unconditional usedAction it sets.
	        m_actionExecutor.ExecuteAction(endAction);

	        if ((m_owner as ATPlayerPawn).playerType != ATPlayerPawn.PlayerType.Marceline) // special case
	        {
	            m_owner.info.usedAction = true;
	        }
	    }
	}
}
