/*
 * Drives a TextMeshPro label from a localization key. On Start it writes the translated text, and
 * the Translate overloads and SetText pass through UpdateFontSize. That method switches the label
 * to a dedicated size when the current language is zh or ko, and restores the captured original
 * sizes otherwise. The original size and maximum size are captured once, on the first OnEnable or
 * the first resize, whichever comes first.
 */
using TMPro;
using UnityEngine;

namespace Sellaren
{
    public class Localizable : MonoBehaviour
    {
        [SerializeField] private string m_ID = null;
        [SerializeField] private TextMeshProUGUI m_text = null;
        [SerializeField] private LocalizationType m_type = LocalizationType.Generic;
        [SerializeField] private bool m_translateAutomatically = true;
        [Tooltip("Special size when using Asian fonts, leave to -1 to strive for equality with non-Asian fonts.")]
        [SerializeField] private int m_asianFontSize = -1;

        /// <summary>
        /// The value -1 means no original size has been captured yet, and UpdateFontSize checks for
        /// it before restoring.
        /// </summary>
        private float m_normalSize = -1;
        private float m_normalMaxSize;

        private bool m_isInitialised = false;

        public TextMeshProUGUI Text
        {
            get { return m_text; }
            set { m_text = value; }
        }


        private void OnEnable()
        {
            // Capturing only once means a later enable cannot record an enlarged Asian size as the
            // normal size.
            if (!m_isInitialised)
            {
                Initialise();
            }
        }

        private void Initialise()
        {
            m_normalSize = m_text.fontSize;
            m_normalMaxSize = m_text.fontSizeMax;
            m_isInitialised = true;
        }

        private void Start()
        {
            Translate();
        }

        public void Translate()
        {
            // When automatic translation is off, Start leaves the authored text, and a caller has
            // to use a parameter overload or SetText instead.
            if (m_translateAutomatically)
            {
                m_text.text = TextUtils.Translate(m_ID, m_type);

                UpdateFontSize();
            }
        }

        public void Translate(int n)
        {
            m_text.text = TextUtils.Translate(m_ID, m_type, n);

            UpdateFontSize();
        }

        /// <summary>
        /// Uses the argument as the key in place of m_ID, without storing it.
        /// </summary>
        public void Translate(string s)
        {
            m_text.text = TextUtils.Translate(s, m_type);

            UpdateFontSize();
        }

        public void Translate(string[] s)
        {
            m_text.text = TextUtils.Translate(m_ID, m_type, s);

            UpdateFontSize();
        }

        public void Translate(string s, int n)
        {
            m_text.text = TextUtils.Translate(s, m_type, n);

            UpdateFontSize();
        }

        public void Translate(string s, int[] n)
        {
            m_text.text = TextUtils.Translate(s, m_type, n);

            UpdateFontSize();
        }

        /// <summary>
        /// Shows the raw key with no translation and no font-size update, and a later parameterless
        /// Translate uses this new key.
        /// </summary>
        public void SetID(string id)
        {
            m_ID = id;
            m_text.text = id;
        }

        public void SetText(string text)
        {
            m_text.text = text;
            UpdateFontSize();
        }

        private void UpdateFontSize()
        {
            if (!m_isInitialised)
            {
                Initialise();
            }

            m_text.fontSize = m_asianFontSize;	// force a font resize

            if (m_asianFontSize != -1)
            {
                // Only the exact codes zh and ko trigger the special size.
                if ((TextUtils.CurrentLanguage.CompareTo("zh") == 0 || TextUtils.CurrentLanguage.CompareTo("ko") == 0))
                {
                    if (m_normalSize == -1)
                    {
                        m_normalMaxSize = m_text.fontSizeMax;
                        m_normalSize = m_text.fontSize;
                    }
                    m_text.fontSizeMax = m_asianFontSize;						// better fit when looking at mediocre special fonts
                    m_text.fontSize = m_asianFontSize;
                    return;
                }
            }
            // For other languages, or when no Asian size is set, this puts back the captured
            // sizes, undoing both the forced resize above and any earlier Asian sizing.
            if (m_normalSize != -1)
            {
                m_text.fontSize = m_normalSize;
                m_text.fontSizeMax = m_normalMaxSize;
            }

        }
    }
}
