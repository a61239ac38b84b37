// Stand-in for TinyTween's FloatTween: tweens a float.
namespace TinyTween
{
    public class FloatTween : Tween<float>
    {
        protected override float Lerp(float start, float end, float progress)
        {
            return start + (end - start) * progress;
        }
    }
}
