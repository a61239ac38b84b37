// Stand-in for TinyTween's ScaleFunc: an easing function mapping progress 0..1 to eased progress.
namespace TinyTween
{
    public delegate float ScaleFunc(float progress);
}
