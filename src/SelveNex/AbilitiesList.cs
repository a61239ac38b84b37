/*
 * Bit flags, so values combine with OR. For example, Ability1 | Ability1_Sub2 is 1 + 4 = 5, and
 * Player takes bit 4096.
 */
namespace Sellaren.SelveNex
{
    [System.Flags]
    public enum AbilitiesList
    {
    	None = 0,
    	Ability1 = 1,
    	Ability1_Sub1 = 2,
    	Ability1_Sub2 = 4,
    	Ability1_Sub3 = 8,
    	Ability2 = 16,
    	Ability2_Sub1 = 32,
    	Ability2_Sub2 = 64,
    	Ability2_Sub3 = 128,
    	Ability3 = 256,
    	Ability3_Sub1 = 512,
    	Ability3_Sub2 = 1024,
        Ability3_Sub3 = 2048, 
        Player = 4096,
    }
}
