// Stand-in for TextMeshPro's TMP_Asset: the base of its font and sprite assets; holds nothing.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
    }
}
