/*
 * Bit flags for effects. All has its own bit, 256, separate from the eight other flags.
 */
using System;

namespace Sellaren.SelveNex
{
	[Flags]
	public enum BunkEffectType
	{
		None = 0,
		PooBrain = 1,
		Sleepy = 2,
		Boggled = 4,
		Shocked = 8,
		Flumped = 16,
		FlipOut = 32,
		Freeze = 64,
		Overheat = 128,
		All = 256
	}
}
