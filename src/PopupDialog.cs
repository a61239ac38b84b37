/*
 * Shows one reusable confirmation dialog described by PopUpDialogData. Show saves any data already
 * being shown on m_dialogDataStack and pushes the dialog through MenuManager. OnMenuOpen rebuilds
 * the texts, custom input actions and OK or Yes/No buttons from the current data, and
 * OnClosingMenu restores the most recently saved data. Actions carry PopUpDialogResult values cast
 * into MenuActionType; ExecuteMenuAction turns them back into a result, which closes the dialog
 * and is passed to the data's handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    [Serializable]
    public class PopUpDialogData
    {
        /// <summary>
        /// Values serialized under the name given in FormerlySerializedAs still load into this
        /// field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("titleTextId")]
        public string titleText;
        [UnityEngine.Serialization.FormerlySerializedAs("bodyTextId")]
        public string bodyText;
        /// <summary>
        /// Decides whether the title and body are translated as text ids or shown as given.
        /// </summary>
        public PopUpDialogTextType dialogTextType;
        public PopUpDialogType dialogType;

        [HideInInspector]
        public PopUpResultHandler resultHandler;

        /// <summary>
        /// Optional extra input actions; null adds none.
        /// </summary>
        public List<PopUpMenuActionDef> customActions;

        public PopUpDialogData(string titleText, string bodyText, PopUpDialogTextType textType, PopUpDialogType dialogType, PopUpResultHandler resultHandler, List<PopUpMenuActionDef> customActions = null)
        {
            this.titleText = titleText;
            this.bodyText = bodyText;
            dialogTextType = textType;
            this.dialogType = dialogType;
            this.resultHandler = resultHandler;
            this.customActions = customActions;
        }
    }

    // The currently used confirmation dialog. If we need to have a backup confirmation dialog that can be shown while
    // the main popup dialog is open it will need to be duplicated somewhere.
    public class PopupDialog : FrontendMenuOptionsList, IMenuActionDefiner
    {
        [SerializeField]
        private Localizable m_titleText;
        [SerializeField]
        private Localizable m_bodyText;
        [SerializeField]
        private MenuOptionDef[] m_okOptionDefs;
        [SerializeField]
        private MenuOptionDef[] m_yesNoOptionDefs;

        private PopUpResultHandler m_popupResultHandler;
        private PopUpDialogData m_dialogData;
        /// <summary>
        /// Reset to Cancel on every open, so a dialog closed without a choice reports Cancel.
        /// </summary>
        private PopUpDialogResult m_result;
        /// <summary>
        /// Data pushed aside by later Show calls, restored last in, first out.
        /// </summary>
        private List<PopUpDialogData> m_dialogDataStack = new List<PopUpDialogData>();

        /// <summary>
        /// Tells menu code that this dialog's action indices are PopUpDialogResult values.
        /// </summary>
        Type IMenuActionDefiner.GetActionIndexType()
        {
            return typeof(PopUpDialogResult);
        }

        public void Show(PopUpDialogData dialogData)
        {
            // Data already being shown is kept so it can be restored after the new dialog closes.
            if (m_dialogData != null)
            {
                m_dialogDataStack.Add(m_dialogData);
            }

            m_dialogData = dialogData;
            MenuManager.Instance.PushMenu(typeof(PopupDialog));
        }

        protected override void OnMenuOpen()
        {
            base.OnMenuOpen();
            // Actions and buttons from the previous dialog are removed before anything is rebuilt,
            // including when the data turns out to be null.
            globalActionDefinitions.Clear();
            ClearOptions();

            if(m_dialogData == null)
            {
                Debug.LogError("PopUpDialogData null!");
                return;
            }

            m_result = PopUpDialogResult.Cancel;
            m_popupResultHandler = m_dialogData.resultHandler;

            // Get the texts and text from the dialog data
            if (m_titleText == null)
            {
                Debug.LogError("Missing reference to popup title localizable.");
            }
            else
            {
                // For TextId, both strings are treated as keys for Translate; any other text type
                // is shown literally.
                if (m_dialogData.dialogTextType == PopUpDialogTextType.TextId)
                {
                    m_titleText.Translate(m_dialogData.titleText);
                }
                else
                {
                    m_titleText.SetText(m_dialogData.titleText);
                }
            }

            if (m_bodyText == null)
            {
                Debug.LogError("Missing reference to popup body localizable.");
            }
            else
            {
                if (m_dialogData.dialogTextType == PopUpDialogTextType.TextId)
                {
                    m_bodyText.Translate(m_dialogData.bodyText);
                }
                else
                {
                    m_bodyText.SetText(m_dialogData.bodyText);
                }
            }

            // Create input actions for the popup data
            if(m_dialogData.customActions != null)
            {
                int customActionsCount = m_dialogData.customActions.Count;
                for (int i = 0; i < customActionsCount; ++i)
                {
                    PopUpMenuActionDef popupActionDef = m_dialogData.customActions[i];

                    MenuActionDef actionDef = new MenuActionDef();
                    actionDef.inputActionTagIndex = popupActionDef.inputActionTagIndex;
                    // The result is stored as the action index through an int cast, which
                    // ExecuteMenuAction reverses.
                    actionDef.menuAction = new MenuActionType((int)popupActionDef.popUpResult);
                    actionDef.showOnInputBar = popupActionDef.showOnInputBar;
                    actionDef.active = popupActionDef.active;

                    globalActionDefinitions.Add(actionDef);
                }
            }

            // Set up the menu options
            if(m_dialogData.dialogType != PopUpDialogType.None)
            {
                // Ok uses the OK definitions; any other type except None uses the Yes/No
                // definitions.
                MenuOptionDef[] optionDefArray = m_dialogData.dialogType == PopUpDialogType.Ok ? m_okOptionDefs : m_yesNoOptionDefs;
                foreach (MenuOptionDef optionDef in optionDefArray)
                {
                    // Same wiring as CreateOption, always with optionPrefab. Assigning MenuIndex
                    // from the current count before AddOption keeps indices equal to positions.
                    FrontendMenuOption menuOption = Instantiate(optionPrefab);

                    menuOption.Owner = this;
                    menuOption.MenuIndex = new MenuOptionIndex(m_optionsList.Count);
                    menuOption.OptionActions = optionDef.actions;
                    menuOption.SetText(optionDef.textId);

                    // Add the new option to the options list container
                    menuOption.transform.SetParent(GetOptionsContainer(menuOption), false);

                    menuOption.onOptionSelectionStateChanged += OnOptionSelectionStateChanged;
                    menuOption.onOptionActionExecuted += ExecuteMenuAction;

                    AddOption(menuOption);
                }

                // Yes/No dialogs select the second option (index 1) by default; OK dialogs select
                // the first.
                SetDefaultOptionIndex(m_dialogData.dialogType == PopUpDialogType.YesNo ? 1 : 0);
            }
            else
            {
                // No buttons exist here, so ResetSelectedOption ends with no selection.
                SetDefaultOptionIndex((int)MenuOptionIndex.Invalid);
            }

            ResetSelectedOption();
        }

        protected override void OnClosingMenu()
        {
            base.OnClosingMenu();

            // Restores the newest saved data, or null when nothing was saved.
            if (m_dialogDataStack.Count > 0)
            {
                m_dialogData = m_dialogDataStack[m_dialogDataStack.Count - 1];
                m_dialogDataStack.RemoveAt(m_dialogDataStack.Count - 1);
            }
            else
            {
                m_dialogData = null;
            }
        }

        protected override void ExecuteMenuAction(MenuActionType actionType)
        {
            // Only Confirm and Cancel close the dialog; any other action value is ignored.
            switch ((PopUpDialogResult)(int)actionType)
            {
                case PopUpDialogResult.Confirm:
                    OnPopUpResult(PopUpDialogResult.Confirm);
                    break;
                case PopUpDialogResult.Cancel:
                    OnPopUpResult(PopUpDialogResult.Cancel);
                    break;
            }
        }

        private void OnPopUpResult(PopUpDialogResult result)
        {
            m_result = result;
            CloseMenu();
        }

        /// <summary>
        /// The handler and result are copied before the base close, because closing can reopen this dialog with
        /// queued data and overwrite m_popupResultHandler and m_result. The handler runs after the menu has
        /// closed.
        /// </summary>
        protected override void CloseMenuInternal()
        {
            // Copy the handler and result to local variables before calling the base.
            PopUpResultHandler resultHandler = m_popupResultHandler;
            PopUpDialogResult result = m_result;
            base.CloseMenuInternal();

            if (resultHandler != null)
            {
                resultHandler(result);
            }
        }
    }
}
