// Stand-in for UnityEngine's RectTransform and Canvas: they keep the size, pivot, camera and sorting the game sets; no layout or drawing.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = Vector2.zero;
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        // The local rectangle: the size is sizeDelta (anchors taken as meeting at one point),
        // placed so that the pivot sits at the origin.
        public Rect rect
        {
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public bool overrideSorting { get; set; }
    }
}
