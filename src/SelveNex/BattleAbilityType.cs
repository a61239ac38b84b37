/*
 * Battle ability choices numbered in sequence from 0 rather than as bit flags. For example,
 * Ability1 is 2, SuperAbility is 14, and Ability4, declared last, is 18.
 */
namespace Sellaren.SelveNex
{
    public enum BattleAbilityType
    {
        BasicAttack,
        SpecialAbilityRoot,
        Ability1,
        Ability1_Sub1,
        Ability1_Sub2,
        Ability1_Sub3,
        Ability2,
        Ability2_Sub1,
        Ability2_Sub2,
        Ability2_Sub3,
        Ability3,
        Ability3_Sub1,
        Ability3_Sub2,
        Ability3_Sub3,
        SuperAbility,
        UseItem,
        Defence,
        Flee,
        Ability4
    }
}
