// Stand-in for TextMeshPro's TMP_FontAsset: a font asset the game only refers to; holds no glyphs.
namespace TMPro
{
    public class TMP_FontAsset : TMP_Asset
    {
    }
}
