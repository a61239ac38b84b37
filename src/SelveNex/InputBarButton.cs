/*
 * One prompt on the input bar: a sprite-text glyph for the button, a translated action name, and a
 * highlight object that Awake hides and whose active state is the highlight state.
 */
namespace Sellaren.SelveNex
{
    using TMPro;
    using UnityEngine;

    public class InputBarButton : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI buttonImageText;
        [SerializeField]
        private Localizable buttonNameText;
        [SerializeField]
        private GameObject m_highlight;

        private void Awake()
        {
            this.EnableHighlight(false);
        }

        public void SetButtonImageText(string text)
        {
            this.buttonImageText.text = text;
        }

        public void SetText(string textId)
        {
            // The id goes to the Localizable component for translation rather than being shown as
            // given.
            this.buttonNameText.Translate(textId);
        }

        public void EnableHighlight(bool enable)
        {
            this.m_highlight.SetActive(enable);
        }

        public bool IsHighlighted()
        {
            return this.m_highlight.activeSelf;
        }
    }
}
