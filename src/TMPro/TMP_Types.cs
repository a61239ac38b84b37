/*
 * TextMeshPro support types: caret sides, distance transform progress, text element and tween
 * contracts, masking modes, font weight pairs, page and sprite layout records, tag attribute
 * records and render flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum CaretPosition
    {
        None,
        Left,
        Right
    }

    public enum Compute_DistanceTransform_EventTypes
    {
        Processing,
        Completed
    }

    /// <summary>
    /// Rebuild(CanvasUpdate) matches the UnityEngine.UI canvas rebuild signature and GetInstanceID
    /// matches UnityEngine.Object's, so a Unity UI component can satisfy those members without new
    /// code.
    /// </summary>
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        void Rebuild(CanvasUpdate update);
        int GetInstanceID();
    }

    /// <summary>
    /// TweenValue is handed a float progress, duration and ignoreTimeScale describe timing, and
    /// ValidTarget returns a bool check on the target.
    /// </summary>
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
    }

    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }

    public enum MaskingTypes
    {
        MaskOff,
        MaskHard,
        MaskSoft
    }

    [Serializable]
    public struct TMP_FontWeights
    {
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }

    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }

    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }

    public enum TMP_TextElementType
    {
        Character,
        Sprite
    }

    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }

    /// <summary>
    /// Values 1, 2 and 4 occupy separate bits, with None at 0.
    /// </summary>
    public enum TagType
    {
        None = 0x0,
        NumericalValue = 0x1,
        StringValue = 0x2,
        ColorValue = 0x4,
    }

    public enum TagUnits
    {
        Pixels,
        FontUnits,
        Percentage
    }

    /// <summary>
    /// Render is 0xFF, that is 255 with all eight low bits set; DontRender is 0.
    /// </summary>
    public enum TextRenderFlags
    {
        DontRender = 0x0,
        Render = 0xFF,
    }

    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect
    }

    public enum VertexSortingOrder
    {
        Normal,
        Reverse
    }
}
