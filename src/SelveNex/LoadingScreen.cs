using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Lives in the "Loading" scene, which stays open once a load has opened it. Shows itself
    /// while the game world is being loaded or unloaded (worldLoadedFirstTime false) and, once the
    /// world is up, streaming has settled and it has shown for its minimum time, hides and raises
    /// OnFinished. Runs in unscaled time, since the game is paused while loading.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
        [SerializeField]
        private float m_minimumDisplayTime = 1.0f;

        private AnimatorWrapper m_animator;
        private int m_animHashVisible = Animator.StringToHash("Visible");

        private bool m_isActive;
        private float m_displayTime;

        public event Action OnFinished;

        public bool IsActive { get { return m_isActive; } }

        private void Awake()
        {
            m_animator = GetComponent<AnimatorWrapper>();
        }

        private void Update()
        {
            SelveNexGame game = SelveNexGame.ATInstance;
            if (game == null)
            {
                return;
            }

            if (!m_isActive)
            {
                if (!game.worldLoadedFirstTime)
                {
                    SetActive(true);
                }
                return;
            }

            m_displayTime += Time.unscaledDeltaTime;

            if (game.worldLoadedFirstTime && !Singleton<StreamDirector>.Instance.isBusy && m_displayTime >= m_minimumDisplayTime)
            {
                SetActive(false);

                if (OnFinished != null)
                {
                    OnFinished();
                }
            }
        }

        private void SetActive(bool active)
        {
            m_isActive = active;
            m_displayTime = 0f;

            SelveNexGame.ATInstance.loadingScreenVisible = active;

            if (m_animator != null)
            {
                m_animator.SetBool(m_animHashVisible, active);
            }
        }
    }
}
