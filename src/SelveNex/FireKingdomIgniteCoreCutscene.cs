/*
 * Does everything the base finish handler does, then swaps the fire kingdom textures and calls
 * TurnBlue on every current party member.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;
    using CinemaDirector;

    public class FireKingdomIgniteCoreCutscene : CinemaCutscene
    {
        protected override void HandleCutsceneFinished(object sender,CutsceneEventArgs e)
        {
            base.HandleCutsceneFinished(sender,e);
            Singleton<FireKingdomTextureSwapper>.Instance.SwapTextures();

            Party party = SelveNexGame.ATInstance.party;
            for (int i = 0; i < party.members.Count; ++i)
            {
                party.members[i].TurnBlue();
            }
        }
    }
}
