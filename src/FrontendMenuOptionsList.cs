/*
 * Builds a menu's option widgets and tracks which option is selected. Options are built from
 * serialized definitions when the menu is instantiated; each option reports selection changes back
 * through OnOptionSelectionStateChanged, which is the main writer of m_selectedIndex.
 * SetSelectedOptionIndex does not write that field for a valid index: it only asks the EventSystem
 * to select the option's GameObject. Input actions go first to the selected option and then to the
 * base menu, and the input-bar list adds the selected option's visible, active actions. Losing
 * focus saves the selection so regaining focus can restore it, and opening the menu resets it to
 * the default index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Sellaren
{
    public class FrontendMenuOptionsList : FrontendMenu
    {
        [SerializeField]
        protected List<MenuOptionDef> optionDefinitions;
        [SerializeField]
        protected FrontendMenuOption optionPrefab;
        [SerializeField]
        protected Transform optionsContainer;

        /// <summary>
        /// Options in list order. An option's MenuIndex matches its position here because
        /// CreateOption assigns m_optionsList.Count and AddOption then appends it.
        /// </summary>
        protected List<FrontendMenuOption> m_optionsList = new List<FrontendMenuOption>();
        /// <summary>
        /// Index of the option that last reported itself selected, or Invalid. Only
        /// OnOptionSelectionStateChanged, the invalid branch of SetSelectedOptionIndex and
        /// ClearOptions write it.
        /// </summary>
        private MenuOptionIndex m_selectedIndex = MenuOptionIndex.Invalid;
        /// <summary>
        /// Written by OnLostFocus, consumed by OnGotFocus and then set back to Invalid.
        /// </summary>
        private MenuOptionIndex m_onLostFocusSelectedIndex = MenuOptionIndex.Invalid;
        /// <summary>
        /// Option that ResetSelectedOption picks when the list is non-empty. It starts at 0, and
        /// ClearOptions returns it to 0.
        /// </summary>
        private MenuOptionIndex m_defaultIndex = new MenuOptionIndex(0);

        protected override void SetMenuActive(bool active, bool keepGameObjectVisible = false)
        {
            base.SetMenuActive(active, keepGameObjectVisible);

            // Enables option components after the base menu state changes; see SetOptionsEnabled
            // for how the selected option is shown.
            SetOptionsEnabled(active);
        }

        public override void OnMenuInstantiated()
        {
            base.OnMenuInstantiated();

            // Options are built once, when the menu is instantiated, not on every open.
            BuildOptionsList();
        }

        protected override void OnMenuOpen()
        {
            base.OnMenuOpen();

            // Each open starts from the default option rather than the last selection.
            ResetSelectedOption();
        }

        public override void OnLostFocus()
        {
            base.OnLostFocus();

            m_onLostFocusSelectedIndex = m_selectedIndex;
        }

        public override void OnGotFocus()
        {
            base.OnGotFocus();

            // If nothing was selected at focus loss, the saved value is Invalid and this call
            // clears the selection.
            SetSelectedOptionIndex((int)m_onLostFocusSelectedIndex);
            m_onLostFocusSelectedIndex = MenuOptionIndex.Invalid;
        }

        /// <summary>
        /// Returns the base menu's action list with the selected option's actions appended. An
        /// action is added only when it is both shown on the input bar and active; an option with
        /// null actions adds none.
        /// </summary>
        protected override List<InputActionTagIndex> GetAvailableInputActions()
        {
            List<InputActionTagIndex> buttonTags = base.GetAvailableInputActions();

            if (m_selectedIndex.IsValid())
            {
                List<MenuActionDef> selectionActions = m_optionsList[(int)m_selectedIndex].OptionActions;

                if (selectionActions != null)
                {
                    int selectionActionsCount = selectionActions.Count;
                    for (int i = 0; i < selectionActionsCount; ++i)
                    {
                        if (selectionActions[i].showOnInputBar && selectionActions[i].active)
                        {
                            buttonTags.Add(selectionActions[i].inputActionTagIndex);
                        }
                    }
                }
            }

            return buttonTags;
        }

        protected override void OnInputAction(InputActionEventData inputEvent)
        {
            // Input is dropped while the menu is closing or inactive.
            if (m_closing || !m_isActive)
            {
                return;
            }

            // First try to run any action via the active option
            if (m_selectedIndex.IsValid())
            {
                // The option returns true when it consumed the action, which stops the menu from
                // handling it as well.
                if (m_optionsList[(int) m_selectedIndex].OnInputAction((inputEvent)))
                {
                    return;
                }
            }

            // If the active option doesn't take the input action, handle it via the menu (default)
            base.OnInputAction(inputEvent);
        }

        /// <summary>
        /// Falls back to this menu's own transform when no container is assigned.
        /// </summary>
        protected virtual Transform GetOptionsContainer(FrontendMenuOption option)
        {
            if (optionsContainer)
            {
                return optionsContainer;
            }
            return transform;
        }

        /// <summary>
        /// Creates one option per definition in optionDefinitions order. Calling AddOption straight
        /// after CreateOption keeps each MenuIndex equal to the definition's position.
        /// </summary>
        protected virtual void BuildOptionsList()
        {
            for (int optionIndex = 0; optionIndex < optionDefinitions.Count; ++optionIndex)
            {
                MenuOptionDef optionDef = optionDefinitions[optionIndex];

                // Create menu option for this def
                FrontendMenuOption menuOption = CreateOption(optionPrefab, optionDef.actions, optionDef.textId);

                // Add the option to the list
                AddOption(menuOption);
            }
        }

        /// <summary>
        /// Instantiates the prefab, wires it to this menu and parents it under the container, but
        /// does not add it to m_optionsList. Callers must call AddOption before the next
        /// CreateOption, or two options get the same MenuIndex. For example, with two options in
        /// the list, the new one gets MenuIndex 2.
        /// </summary>
        protected virtual FrontendMenuOption CreateOption(FrontendMenuOption prefab, List<MenuActionDef> actions, string textId)
        {
            FrontendMenuOption option = Instantiate(prefab);

            option.Owner = this;
            option.MenuIndex = new MenuOptionIndex(m_optionsList.Count);
            option.OptionActions = actions;
            option.SetText(textId);

            // The Selectable starts disabled; SetOptionsEnabled turns it on when the menu becomes
            // active.
            option.Selectable.enabled = false;

            // Add the new option to the options list container
            option.transform.SetParent(GetOptionsContainer(option), false);

            // Selection changes and executed actions from the option flow back into this menu.
            option.onOptionSelectionStateChanged += OnOptionSelectionStateChanged;
            option.onOptionActionExecuted += ExecuteMenuAction;

            return option;
        }

        protected OptionSlider AddSliderOption(FrontendMenuOption sliderOptionPrefab, string textId, SliderValueChangedHandler OnSliderValueChanged, TwoStepOptionActiveStatusChangedHandler OnSliderActiveStatusChanged, float defaultValue)
        {
            // The prefab must carry an OptionSlider for this cast to succeed. Slider options get
            // no action list (null).
            OptionSlider sliderOption = CreateOption(sliderOptionPrefab, null, textId) as OptionSlider;
            sliderOption.SetValue(defaultValue);
            sliderOption.OnSliderValueChanged += OnSliderValueChanged;
            sliderOption.OnActiveStatusChanged += OnSliderActiveStatusChanged;

            AddOption(sliderOption);

            return sliderOption;
        }

        protected OptionSpinner AddSpinnerOption(FrontendMenuOption spinnerOptionPrefab, string textId, List<string> spinnerValuesList, bool localizeValues, SpinnerValueChangedHandler OnSpinnerValueChanged, TwoStepOptionActiveStatusChangedHandler OnSpinnerActiveStatusChanged, int defaultIndex)
        {
            OptionSpinner spinnerOption = CreateOption(spinnerOptionPrefab, null, textId) as OptionSpinner;
            // The spinner is initialised at value 0, and SetValue then moves it to the requested
            // default index.
            spinnerOption.InitValues(spinnerValuesList, localizeValues, 0);
            spinnerOption.SetValue(defaultIndex);
            spinnerOption.OnValueChanged += OnSpinnerValueChanged;
            spinnerOption.OnActiveStatusChanged += OnSpinnerActiveStatusChanged;

            AddOption(spinnerOption);

            return spinnerOption;
        }

        /// <summary>
        /// Removes and destroys every option from the front of the list until it is empty. Each
        /// option is detached before Destroy because Unity destroys objects at the end of the
        /// frame; detaching takes it out of the container at once. Selection and default index are
        /// reset afterwards.
        /// </summary>
        protected void ClearOptions()
        {
            while (m_optionsList.Count > 0)
            {
                FrontendMenuOption option = m_optionsList[0];

                option.transform.SetParent(null);
                Destroy(option.gameObject);
                m_optionsList.RemoveAt(0);
            }

            m_selectedIndex = MenuOptionIndex.Invalid;
            m_defaultIndex = new MenuOptionIndex(0);
        }

        protected void SetOptionsEnabled(bool enabled)
        {
            int listSize = m_optionsList.Count;
            for (int optionIndex = 0; optionIndex < listSize; ++optionIndex)
            {
                if (optionIndex == (int)m_selectedIndex)
                {
                    // Only the selected option changes its look. While enabled it animates
                    // transitions; while disabled it has no transition and is shown pressed. For
                    // example, disabling with option 1 selected leaves option 1 pressed with
                    // Transition.None.
                    m_optionsList[optionIndex].Selectable.transition = enabled ? Selectable.Transition.Animation : Selectable.Transition.None;
                    m_optionsList[optionIndex].SetPressed(!enabled);
                }

                // The chained assignment sets the option component and its Selectable to the same
                // state.
                m_optionsList[optionIndex].enabled = m_optionsList[optionIndex].Selectable.enabled = enabled;
            }
        }

        protected void AddOption(FrontendMenuOption newOption)
        {
            m_optionsList.Add(newOption);
        }

        /// <summary>
        /// Reports are ignored while the menu is inactive. Any deselect report clears the
        /// selection, whichever option sent it, so a deselect followed by a select leaves the newly
        /// selected option current.
        /// </summary>
        protected void OnOptionSelectionStateChanged(MenuOptionIndex optionIndex, bool selected)
        {
            if (!m_isActive)
            {
                return;
            }

            MenuOptionIndex prevSelectedIndex = m_selectedIndex;

            if (selected)
            {
                m_selectedIndex = optionIndex;
            }
            else
            {
                m_selectedIndex = MenuOptionIndex.Invalid;
            }

            OnSelectedOptionIndexChanged(prevSelectedIndex, m_selectedIndex);

            // Input-bar actions depend on the selected option, so they are refreshed after every
            // change.
            OnAvailableInputActionsUpdated();
        }

        /// <summary>
        /// Hook for subclasses; it runs before the input actions are refreshed.
        /// </summary>
        protected virtual void OnSelectedOptionIndexChanged(MenuOptionIndex prevIndex, MenuOptionIndex newIndex) {}

        protected void ResetSelectedOption()
        {
            // An empty list passes Invalid, which clears the selection.
            SetSelectedOptionIndex((int)(m_optionsList.Count > 0 ? m_defaultIndex : MenuOptionIndex.Invalid));
        }

        protected void SetDefaultOptionIndex(int optionIndex)
        {
            m_defaultIndex = new MenuOptionIndex(optionIndex);
        }

        /// <summary>
        /// Clears the EventSystem selection first. A valid, in-range index then selects that
        /// option's GameObject, and m_selectedIndex follows once the option reports the change. An
        /// out-of-range index only logs, and an invalid index clears m_selectedIndex directly.
        /// </summary>
        protected void SetSelectedOptionIndex(int optionIndex)
        {
            EventSystem.current.SetSelectedGameObject(null);

            MenuOptionIndex indexToUse = new MenuOptionIndex(optionIndex);
            if (indexToUse.IsValid())
            {
                if ((int)indexToUse >= 0 && (int)indexToUse < m_optionsList.Count)
                {
                    EventSystem.current.SetSelectedGameObject(m_optionsList[(int) indexToUse].gameObject);
                }
                else
                {
                    Debug.Log("FrontendMenuOptionsList::SetSelectedOptionIndex - index (" + indexToUse + ") out of range (0 - " + m_optionsList.Count + ")");
                }
            }
            else
            {
                // Reset to no selected option
                m_selectedIndex = MenuOptionIndex.Invalid;

                OnAvailableInputActionsUpdated();
            }
        }

        /// <summary>
        /// Returns null when no option is selected.
        /// </summary>
        protected FrontendMenuOption GetSelectedOption()
        {
            if (m_selectedIndex.IsValid())
            {
                return m_optionsList[(int)m_selectedIndex];
            }

            return null;
        }

        protected MenuOptionIndex GetSelectedOptionIndex()
        {
            return m_selectedIndex;
        }
    }
}
