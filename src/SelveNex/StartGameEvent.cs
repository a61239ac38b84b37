/*
 * When triggered, calls the game's LoadGame with "Overworld" as the argument.
 */
namespace Sellaren.SelveNex
{
    public class StartGameEvent : TriggerEvent
    {
        public override void Trigger(UnityEngine.Collider collider, UnityEngine.GameObject sender)
        {
            SelveNexGame.ATInstance.LoadGame("Overworld");
        }
    }
}
