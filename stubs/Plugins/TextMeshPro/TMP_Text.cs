// Stand-in for TextMeshPro's TMP_Text: keeps the text and font sizes the UI sets and reads back; lays out and draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = string.Empty;
        [SerializeField]
        private float m_fontSize = 36f;
        [SerializeField]
        private float m_fontSizeMax = 72f;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }

        public void SetText(string text)
        {
            m_text = text;
        }
    }
}
