/*
 * An ability paid for with action points. APCost from the table sets the cost. Availability also
 * needs enough points in the owner team's pool, and executing deducts the cost.
 */
namespace Sellaren.SelveNex
{
	public class SpecialAbilityAction : AbilityAction
	{
		protected AbilitiesList m_specialAbilityType;
		private int m_cost;
		
		private string m_description;

		public SpecialAbilityAction(IBattlePawn pawn, string name, AbilitiesList specialAbilityType = 0)
			: base (pawn, BattleActionType.SpecialAbility, name)
		{
			m_specialAbilityType = specialAbilityType;
			m_description = null;
		}

		public override int cost
		{
	        // CheapActions lowers the cost by one, so 3 becomes 2.
	        get { return m_owner.info.CheckItemEffect(ItemEffectType.CheapActions) ? m_cost - 1 : m_cost; }
	        set { m_cost = 0; }
		}

		public AbilitiesList specialAbilityType
		{
			get { return m_specialAbilityType; }
		}

		public override string description
		{
			get
			{
				if (m_description == null)
				{
					// Translated once from m_id plus _Description, then cached.
					m_description = TextUtils.Translate(m_id + "_Description", LocalizationType.Combat);
	            }

				return m_description;
			}
		}

		public override bool isAvailable
		{
			get { return base.isAvailable && !m_owner.info.CheckBunkEffect(BunkEffectType.PooBrain) && hasEnoughPoints(); }
	    }

	   private bool hasEnoughPoints()
	   {
	       if (isUnlocked)
	       {
	           // Player pawns pay from actionPoints and all other pawns from enemyActionPoints.
	           return (m_owner.team == Team.Player ? (cost <= m_battle.actionPoints) : (cost <= m_battle.enemyActionPoints));
	       }
	       return false;
	   }

	    protected override void InitializeData(Google2u.AbilitiesRow abilityData)
	    {
	        base.InitializeData(abilityData);

			// Runs inside the AbilityAction constructor, before this class's constructor body.
			m_cost = abilityData.APCost;
	    }

	    public override void ExecuteAction(EndActionCallBack endAction)
		{
			base.ExecuteAction (endAction);

	        // cost is read at this point, so the CheapActions discount applies as of execution
	        // time.
	        m_battle.ChangeActionPoints(-cost);
		}
	}
}
