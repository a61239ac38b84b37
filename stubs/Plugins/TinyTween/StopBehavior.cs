// Stand-in for TinyTween's StopBehavior: whether a stopped tween stays where it is or jumps to its end.
namespace TinyTween
{
    public enum StopBehavior
    {
        AsIs,
        ForceComplete
    }
}
