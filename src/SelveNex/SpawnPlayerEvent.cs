using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Spawn a player specified by type at the party leader's position.
    /// </summary>
    public class SpawnPlayerEvent : TriggerEvent
    {
        [SerializeField]
        private ATPlayerPawn.PlayerType playerType = ATPlayerPawn.PlayerType.Marceline;

        public override void Trigger(Collider collider, GameObject sender)
        {
            SelveNexGame atGame = SelveNexGame.ATInstance;

            // Spawn player
            ATPlayerPawn player = atGame.SpawnPlayer(playerType, atGame.party.leader.position);
            // The new pawn joins as a follower, so the current leader keeps control.
            player.SetLeader(false);

            // Unlock player
            atGame.RegisterPartyMember(player);
            atGame.playerProgress.Unlock(playerType);
        }
    }
}
