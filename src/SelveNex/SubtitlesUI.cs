/*
 * A subtitle panel that starts hidden, appears when given text, and hides either unconditionally
 * or only when the text being hidden is still the one on screen.
 */
using UnityEngine;
using TMPro;

namespace Sellaren.SelveNex
{
    public class SubtitlesUI : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI m_text;

        protected void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show(string subtitleText)
        {
            gameObject.SetActive(true);
            m_text.text = subtitleText;
        }

        public void Hide(string subtitleText = null)
        {
            // A hide call carrying an older line leaves a newer subtitle visible, because its text
            // no longer matches.
            bool shouldHide = subtitleText == null || subtitleText.Equals(m_text.text);
            if (shouldHide)
            {
                m_text.text = string.Empty;
                gameObject.SetActive(false);
            }
        }
    }
}
