/*
 * A Cinema Director global action, listed under Transitions, that starts the camera fade from
 * black on trigger. When no CameraController exists it logs an error and does nothing.
 */
using CinemaDirector;

namespace Sellaren.SelveNex
{
    [CutsceneItem("Transitions", "AT Fade From Black", CutsceneItemGenre.GlobalItem)]
    public class CinemaCutsceneFadeIn : CinemaGlobalAction
    {
        public override void Trigger()
        {
            if(!Singleton<CameraController>.HasInstance)
            {
                UnityEngine.Debug.LogError("ATCameraController instance not found.");
                return;
            }
            StartCoroutine(ATCameraController.ATInstance.FadeIn());
        }

        public override void End()
        {
        }
    }
}
