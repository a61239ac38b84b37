// Stand-in for TextMeshPro's TMP_SpriteAsset: a sprite asset the game only refers to; holds no sprites.
namespace TMPro
{
    public class TMP_SpriteAsset : TMP_Asset
    {
    }
}
