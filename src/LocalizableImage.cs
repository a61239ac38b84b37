/*
 * Replaces a UI Image's sprite with a localized one looked up by key and resizes the Image to the
 * sprite's pixel rectangle; Start does this with the stored key when auto-translate is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren
{
    public class LocalizableImage : MonoBehaviour
    {
        [SerializeField]
        private string m_ID;
        [SerializeField]
        private bool m_autoTranslate = true;


        void Start()
        {
            Translate();
        }

        public void Translate()
        {
            if (m_autoTranslate)
            {
                Translate(m_ID);
            }
        }

        public void Translate(int n)
        {
            // Appends the number to the stored key, so key Logo with n 2 looks up Logo2.
            Translate(m_ID + n.ToString());
        }

        public void Translate(string id)
        {
            Sprite newSprite = TextUtils.TranslateImage(id);

            // When no sprite comes back, the current sprite and size stay unchanged.
            if (newSprite)
            {
                Image image = GetComponent<Image>();
                image.sprite = newSprite;
                image.rectTransform.sizeDelta = new Vector2(newSprite.rect.width, newSprite.rect.height);
            }
        }
    }
}
