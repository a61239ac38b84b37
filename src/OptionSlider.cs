/*
 * Implements a menu slider that holds a value from 0 to 1 in fixed steps and is edited in two
 * steps. Activate captures left and right input by turning off the Selectable's navigation, OnMove
 * then steps the value, and Deactivate restores the navigation saved in Awake. Each value change,
 * whether from input or from SetValue, updates the percentage label and the fill image and raises
 * OnSliderValueChanged. Menu sounds play only when a MenuManager instance with an audio manager
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace Sellaren
{
    public class OptionSlider : FrontendMenuOption, ITwoStepMenuOption, IMoveHandler
    {
        [SerializeField] private TextMeshProUGUI m_valueText;
        [SerializeField] private RectTransform m_fill;
        [SerializeField] private int m_valueSubdivisions = 10;
        /// <summary>
        /// Holds the navigation as configured on the Selectable, saved in Awake so that Deactivate
        /// can restore it after Activate replaces it.
        /// </summary>
        private Navigation m_navigation;
        /// <summary>
        /// Its mode is set to None in Awake, and assigning it while active keeps left and right
        /// from moving the selection to neighbouring options.
        /// </summary>
        private Navigation m_nullNavigation = new Navigation();

        private bool m_active;
        private float m_normalizedValue;
        private float m_step;
        private Image m_fillImage;

        public event TwoStepOptionActiveStatusChangedHandler OnActiveStatusChanged;
        /// <summary>
        /// Reports the value as a percentage, so a normalized 0.5 reads as 50.
        /// </summary>
        public float Value { get { return m_normalizedValue * 100; } }
        public float NormalizedValue { get { return m_normalizedValue; } }

        public event SliderValueChangedHandler OnSliderValueChanged;

        protected override void Awake()
        {
            base.Awake();

            m_navigation = Selectable.navigation;
            m_nullNavigation.mode = Navigation.Mode.None;
            // With the default 10 subdivisions each step is 0.1, giving eleven positions from 0 to
            // 1.
            m_step = 1.0f / m_valueSubdivisions;
            m_fillImage = m_fill.gameObject.GetComponent<Image>();
        }

        public void Activate()
        {
            m_active = true;
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Highlight, gameObject);
            }
            Selectable.navigation = m_nullNavigation;

            if (OnActiveStatusChanged != null)
            {
                OnActiveStatusChanged(true);
            }
        }

        public void Deactivate()
        {
            m_active = false;
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Back, gameObject); ;
            }
            Selectable.navigation = m_navigation;

            if (OnActiveStatusChanged != null)
            {
                OnActiveStatusChanged(false);
            }
        }

        void IMoveHandler.OnMove(AxisEventData eventData)
        {
            // Move events are ignored until Activate, and before that the regular navigation
            // handles them.
            if (!m_active)
            {
                return;
            }

            if (eventData.moveDir == MoveDirection.Left)
            {
                PrevValue();
            }

            if (eventData.moveDir == MoveDirection.Right)
            {
                NextValue();
            }
        }

        private void PrevValue()
        {
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                // The error sound marks a press at the lower bound; the clamp below keeps the
                // value at 0, and the change event is still raised.
                if (m_normalizedValue <= 0)
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Error, gameObject);
                }
                else
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Highlight, gameObject);
                }
            }
            // Clamps to the range 0 to 1, so from 0.05 with a step of 0.1 the result is 0 rather
            // than -0.05.
            SetValue(Mathf.Clamp(m_normalizedValue - m_step, 0f, 1f));
        }

        private void NextValue()
        {
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                // This mirrors PrevValue at the upper bound: at 1 the error sound plays and the
                // clamp keeps the value at 1.
                if (m_normalizedValue >= 1)
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Error, gameObject);
                }
                else
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Highlight, gameObject);
                }
            }
            SetValue(Mathf.Clamp(m_normalizedValue + m_step, 0f, 1f));
        }

        private void OnValueChanged(float value)
        {
            // N0 rounds the percentage to a whole number for the label, so 0.7 shows as 70.
            m_valueText.text = (m_normalizedValue * 100).ToString("N0");
            m_fillImage.fillAmount = m_normalizedValue;

            if (OnSliderValueChanged != null)
            {
                OnSliderValueChanged(m_normalizedValue);
            }
        }

        /// <summary>
        /// Stores the value as given, with no clamping or snapping to the step grid, so a later
        /// step moves from that exact value.
        /// </summary>
        public void SetValue(float value)
        {
            m_normalizedValue = value;
            OnValueChanged(m_normalizedValue);
        }
    }
}
