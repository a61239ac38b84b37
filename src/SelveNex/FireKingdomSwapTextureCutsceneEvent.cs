/*
 * Cutscene global event that swaps the Fire Kingdom textures through the FireKingdomTextureSwapper
 * singleton, and does nothing if none exists.
 */
using CinemaDirector;

namespace Sellaren.SelveNex
{
    [CutsceneItem("SelveNex/Fire Kingdom", "Swap Fire Kingdom Textures", CutsceneItemGenre.GlobalItem)]
    public class FireKingdomSwapTextureCutsceneEvent : CinemaGlobalEvent 
    {
        public override void Trigger() 
        {
            if (Singleton<FireKingdomTextureSwapper>.HasInstance)
            {
                Singleton<FireKingdomTextureSwapper>.Instance.SwapTextures();
            }
        }
    }
}
