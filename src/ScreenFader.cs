using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren
{
    /// <summary>
    /// Fades the screen to black and back by the alpha of a full-screen image. Starts faded out,
    /// like the camera. Fades run in unscaled time, so they also run while the game is paused.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        [SerializeField]
        private Image m_fadeImage = null;

        [SerializeField]
        private float m_fadeDuration = 0.5f;

        /// <summary>
        /// 0 shows the scene, 1 is black.
        /// </summary>
        private float m_fadeAmount = 1f;

        public bool isFadedIn { get { return m_fadeAmount <= 0f; } }
        public bool isFadedOut { get { return m_fadeAmount >= 1f; } }

        public Coroutine FadeOut()
        {
            return StartCoroutine(Fade(1f));
        }

        public Coroutine FadeIn()
        {
            return StartCoroutine(Fade(0f));
        }

        /// <summary>
        /// Stops any fade and jumps to its end.
        /// </summary>
        public void ResetFade(bool fadedOut)
        {
            StopAllCoroutines();
            SetFadeAmount(fadedOut ? 1f : 0f);
        }

        private IEnumerator Fade(float target)
        {
            while (m_fadeAmount != target)
            {
                float step = m_fadeDuration > 0f ? Time.unscaledDeltaTime / m_fadeDuration : 1f;
                SetFadeAmount(Mathf.MoveTowards(m_fadeAmount, target, step));
                yield return null;
            }
        }

        private void SetFadeAmount(float amount)
        {
            m_fadeAmount = amount;

            if (m_fadeImage != null)
            {
                Color color = m_fadeImage.color;
                color.a = amount;
                m_fadeImage.color = color;
                m_fadeImage.enabled = amount > 0f;
            }
        }
    }
}
