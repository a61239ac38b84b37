/*
 * Groups a player's special ability with three sub-abilities named name_Sub1 to name_Sub3, for
 * example Ability1_Sub1. Lock state comes from the upgrade manager, using the player type and the
 * group's AbilitiesList entry. Executing the group runs the sub-ability at index
 * m_selectedSubAbility.
 */
namespace Sellaren.SelveNex
{
	public class PlayerSpecialAbilityAction : BattleAction
	{    
		private AbilitiesList m_specialAbilityType;
	    private SpecialSubAbilityAction[] m_subabilities = new SpecialSubAbilityAction[3];
	    private int m_selectedSubAbility;
	    private ATPlayerPawn.PlayerType m_playerType;

	    public PlayerSpecialAbilityAction(IBattlePawn pawn, string name, ATPlayerPawn.PlayerType playerType)
			: base (pawn, BattleActionType.SpecialAbility, name, pawn.info.ID + '_' + name)
		{
	        m_playerType = playerType;
			m_specialAbilityType = BattleActionList.GetAbilitiesList(name);

	        for (int i = 1; i <= 3; ++i)
	        {
	            string name2 = name + "_Sub" + i;
	            AbilitiesList type = BattleActionList.GetAbilitiesList(name2);
	            // Each sub-ability is a full action of its own and binds to the executor whose id
	            // matches its sub name.
	            SpecialSubAbilityAction action = new SpecialSubAbilityAction(pawn, name2, type, m_playerType);
	            m_subabilities[i - 1] = action;
	        }
		}

	    public override bool isUnlocked
	    {
	        get
	        {
	            if (m_owner.team == Team.Player)
	            {
	                // The constructor sets m_actionType to SpecialAbility, so player pawns always
	                // reach the lock check.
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

	    public override bool isAvailable
	    {
	        // Unlike the base, this ignores the executor's availability; only the lock and the
	        // PooBrain effect count.
	        get { return isUnlocked && !m_owner.info.CheckBunkEffect(BunkEffectType.PooBrain); }
	    }

	    public SpecialSubAbilityAction[] subAbilities
	    {
	        get { return m_subabilities; }
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
	        m_subabilities[m_selectedSubAbility].ExecuteAction(endAction);
	    }
	}
}
