// Stand-in for Fabric's namespace Fabric.Internal.Threading, which the game only imports: one type so the namespace exists.
namespace Fabric.Internal.Threading
{
    internal static class ThreadingNamespace
    {
    }
}
