// Stand-in for Fabric's DialogAudioLoadedFrom: where a dialog component's audio comes from.
namespace Fabric
{
    public enum DialogAudioLoadedFrom
    {
        Resources
    }
}
