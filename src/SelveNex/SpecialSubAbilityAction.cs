/*
 * One sub-ability of a player special ability. It is locked or unlocked per player type and its
 * own AbilitiesList entry.
 */
namespace Sellaren.SelveNex
{
	public class SpecialSubAbilityAction : SpecialAbilityAction
	{
	    public SpecialSubAbilityAction(IBattlePawn pawn, string name, AbilitiesList specialAbilityType, ATPlayerPawn.PlayerType playerType)
	       : base(pawn, name, specialAbilityType)
	    {
	        // Overwrites the player type that InitializeData took from the table's Owner column.
	        m_playerType = playerType;
	    }

	    public override bool isUnlocked
	    {
	        get
	        {
	            if (m_owner.team == Team.Player)
	            {
	                // m_actionType is SpecialAbility here, so player pawns always go through the
	                // lock check.
	                switch (m_actionType)
	                {
	                    case BattleActionType.SpecialAbility:
	                    case BattleActionType.SubAbility:
	                        return !Singleton<UpgradeManager>.Instance.GetAbilityLocked(m_playerType, m_specialAbilityType);
	                    default:
	                        return true;
	                }
	            }
	            return true;
	        }
	    }
	}
}
