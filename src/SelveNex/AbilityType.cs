/*
 * Ability kinds numbered implicitly in declaration order. The seven general kinds take 0 to 6, the
 * twelve numbered abilities take 7 to 18, and the four ultimates take 19 to 22. Inserting a member
 * renumbers every member after it.
 */
namespace Sellaren.SelveNex
{
	public enum AbilityType
	{
		AbilityType_Heart,
		AbilityType_Dodge,
		AbilityType_Accuracy,
		AbilityType_Attack,
		AbilityType_Blocking,
		AbilityType_PowerUp,
		AbilityType_HealthRegen,
		AbilityType_FinnAbility1,
		AbilityType_FinnAbility2,
		AbilityType_FinnAbility3,
		AbilityType_JakeAbility1,
		AbilityType_JakeAbility2,
		AbilityType_JakeAbility3,
		AbilityType_BmoAbility1,
		AbilityType_BmoAbility2,
		AbilityType_BmoAbility3,
		AbilityType_MarcelineAbility1,
		AbilityType_MarcelineAbility2,
		AbilityType_MarcelineAbility3,
		AbilityType_FinnAbilityUltimate,
		AbilityType_JakeAbilityUltimate,
		AbilityType_BmoAbilityUltimate,
		AbilityType_MarcelineAbilityUltimate
	}
}
