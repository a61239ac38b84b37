/*
 * Saves player progress when triggered, and skips the save when the game singleton or its player
 * progress doesn't exist.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Force a save from the code.
    /// </summary>
    [System.Serializable]
    public class TriggerForceSave : TriggerEvent
    {
        public override void Trigger(Collider collider, GameObject sender)
        {
            if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress != null)
            {
                SelveNexGame.ATInstance.playerProgress.Save();
            }
        }
    }
}
