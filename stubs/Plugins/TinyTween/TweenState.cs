// Stand-in for TinyTween's TweenState: whether a tween is running or stopped.
namespace TinyTween
{
    public enum TweenState
    {
        Running,
        Stopped
    }
}
