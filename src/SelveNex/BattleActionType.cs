/*
 * Battle action kinds. None is declared last with value 9, so default(BattleActionType) is Flee.
 */
namespace Sellaren.SelveNex
{
	public enum BattleActionType
	{
		Flee,
		SpecialAbility,
		BasicAbility,
		UseItem,
		Defence,
		SubAbility,
		UltimateAbility,
		Confirm,
		Cancel,
		None,
	}
}
