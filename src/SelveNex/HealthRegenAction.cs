/*
 * A defence option that starts the shared defence executor, then marks the owner's action as used.
 */
namespace Sellaren.SelveNex
{
	public class HealthRegenAction : DefenceAction
	{
	    public HealthRegenAction(IBattlePawn pawn)
	        : base(pawn, "TID_Combat_Menu_Main_HealthRegen")
	    {
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
	        base.ExecuteAction(endAction);
	        m_owner.info.usedAction = true;
	    }
	}
}
