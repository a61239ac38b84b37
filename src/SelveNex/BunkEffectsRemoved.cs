/*
 * Delegate that passes a BunkEffectType flags value, which may combine several effects.
 */
namespace Sellaren.SelveNex
{
	public delegate void BunkEffectsRemoved(BunkEffectType bunkEffects);
}
