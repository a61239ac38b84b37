// Stand-in for Fabric's EventAction: what a posted event asks for (the actions the game posts).
namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound,
        SetSwitch
    }
}
