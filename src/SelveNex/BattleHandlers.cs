using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Turn handler delegate.
    /// </summary>
    public delegate void BattleNewTurn(IBattlePawn currentPawn);

    /// <summary>
    /// State changed handler delegate.
    /// </summary>
    public delegate void BattleStateHandler(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn);
}
