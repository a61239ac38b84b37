// Stand-in for Fabric's AudioComponentState: whether a Fabric component is playing.
namespace Fabric
{
    public enum AudioComponentState
    {
        Stopped,
        Playing
    }
}
