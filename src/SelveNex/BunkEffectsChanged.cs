/*
 * Delegate that passes a battle pawn, an add flag and the current list of effect modifiers.
 */
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public delegate void BunkEffectsChangedHandler(IBattlePawn pawn, bool add, List<BunkEffectModifier> currentBunkEffetcs);
}
