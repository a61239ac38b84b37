// Stand-in for TinyTween's Vector3Tween: tweens a Vector3.
using UnityEngine;

namespace TinyTween
{
    public class Vector3Tween : Tween<Vector3>
    {
        protected override Vector3 Lerp(Vector3 start, Vector3 end, float progress)
        {
            return new Vector3(
                start.x + (end.x - start.x) * progress,
                start.y + (end.y - start.y) * progress,
                start.z + (end.z - start.z) * progress);
        }
    }
}
