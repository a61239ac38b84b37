/*
 * A defence option that starts the shared executor, then sets the owner's blocking state and marks
 * the action as used.
 */
namespace Sellaren.SelveNex
{
	public class BlockAction : DefenceAction
	{
	    public BlockAction(IBattlePawn pawn)
	        : base(pawn, "TID_Combat_Menu_Main_Block")
	    {
	    }

	    public override bool isAvailable
	    {
	        // A non-player pawn may block only when more than one pawn is in enemyTeam, so a lone
	        // enemy never blocks.
	        get { return base.isAvailable && owner.info.canBlock && (m_owner.team == Team.Player || (m_battle.enemyTeam.Count > 1)); }
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
	        base.ExecuteAction (endAction);
	        owner.bsm.isBlocking = true;

	        m_owner.info.usedAction = true;
	    }
	}
}
