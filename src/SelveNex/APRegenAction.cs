/*
 * A defence option that starts the shared defence executor and then marks the owner's action as
 * used.
 */
namespace Sellaren.SelveNex
{
	public class APRegenAction : DefenceAction
	{
	    public APRegenAction(IBattlePawn pawn)
	        : base(pawn, "TID_Combat_Menu_Main_APRegen")
	    {
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
	        base.ExecuteAction(endAction);
	        m_owner.info.usedAction = true;
	    }
	}
}
