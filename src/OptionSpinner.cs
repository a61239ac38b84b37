/*
 * Implements a menu option that cycles through a list of strings, wraps at both ends and shows the
 * selected entry either as given or translated. Activate turns off the Selectable's navigation so
 * left and right reach OnMove, and Deactivate restores the navigation saved in Awake. InitValues
 * has to run before any move or SetValue, because the value list is only created there. Each
 * selection change plays a highlight sound when a MenuManager with audio exists and raises
 * OnValueChanged with the new index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;

namespace Sellaren
{
    public class OptionSpinner : FrontendMenuOption, ITwoStepMenuOption, IMoveHandler
    {
        [SerializeField] private TextMeshProUGUI m_valueText;

        /// <summary>
        /// Holds the navigation as configured on the Selectable, saved in Awake and put back by
        /// Deactivate.
        /// </summary>
        private Navigation m_navigation;
        private Navigation m_nullNavigation = new Navigation();

        private List<string> m_values;
        private int m_selectedValueIndex;
        private bool m_localizeValues;

        private bool m_active;

        public event SpinnerValueChangedHandler OnValueChanged;
        public event TwoStepOptionActiveStatusChangedHandler OnActiveStatusChanged;

        protected override void Awake()
        {
            base.Awake();

            m_navigation = Selectable.navigation;
            m_nullNavigation.mode = Navigation.Mode.None;
        }

        public void Activate()
        {
            m_active = true;
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Highlight, gameObject);
            }

            // A new Navigation with mode None keeps the selection from moving to other options
            // while the spinner is active.
            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.None;
            Selectable.navigation = navigation;

            if (OnActiveStatusChanged != null)
            {
                OnActiveStatusChanged(m_active);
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
                OnActiveStatusChanged(m_active);
            }
        }

        void IMoveHandler.OnMove(AxisEventData eventData)
        {
            // Before Activate, move events are left to the regular navigation.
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

        public void InitValues(List<string> values, bool localize, int defaultValueIndex = 0)
        {
            // Copies the caller's list, so later changes to it do not affect the spinner; the
            // default index has to lie inside the list because it is shown immediately.
            m_values = new List<string>(values);
            m_localizeValues = localize;
            m_selectedValueIndex = defaultValueIndex;

            SetValue(m_selectedValueIndex);
        }

        private void PrevValue()
        {
            m_selectedValueIndex -= 1;
            if (m_selectedValueIndex < 0)
            {
                // Wraps from the first entry to the last, so index 0 of three values becomes 2.
                m_selectedValueIndex = m_values.Count - 1;
            }

            SetValue(m_selectedValueIndex);
        }

        private void NextValue()
        {
            // Modulo wraps the last index back to 0, so index 2 of three values becomes 0.
            m_selectedValueIndex = (m_selectedValueIndex + 1) % m_values.Count;

            SetValue(m_selectedValueIndex);
        }

        public void SetValue(int valueIndex)
        {
            // The highlight sound plays on every change, including the first call from InitValues.
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Highlight, gameObject);
            }
            // Localized values are used as Generic translation keys; otherwise the string is shown
            // as stored.
            m_valueText.text = m_localizeValues ? TextUtils.Translate(m_values[valueIndex], LocalizationType.Generic) : m_values[valueIndex];
            if (OnValueChanged != null)
            {
                OnValueChanged(valueIndex);
            }
        }
    }
}
