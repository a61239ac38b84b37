/*
 * Delegate that reports a finished battle, with playerWon true when the player won.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public delegate void BattleFinishedHandler(bool playerWon);
}
