/*
 * Shared base for defence options. Every option uses the Defence executor and differs only by its
 * text id. None is available under the Flumped effect.
 */
namespace Sellaren.SelveNex
{
	public class DefenceAction : BattleAction
	{
	    public DefenceAction(IBattlePawn pawn, string id)
	        : base(pawn, BattleActionType.Defence, "Defence", id)
	    {
	    }

	    public override bool isAvailable
	    {
	        get { return base.isAvailable && !owner.info.CheckBunkEffect(BunkEffectType.Flumped); }
	    }
	}
}
