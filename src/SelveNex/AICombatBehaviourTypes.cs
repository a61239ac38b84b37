/*
 * Eleven AI combat behaviour variants, numbered implicitly from Normal at 0 to ExtendInputWindow
 * at 10.
 */
namespace Sellaren.SelveNex
{
    public enum AICombatBehaviourTypes
    {
        Normal,
        Opportunist,
        Retaliater,
        Avenger,
        Grudge,
        PowerMaker,
        Guarded,
        SelfishBooster,
        PartyBooster,
        BossBooster,
        ExtendInputWindow,
    }
}
