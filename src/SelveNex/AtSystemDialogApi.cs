/*
 * Opens yes/no and OK popups by firing a ShowPopupDialogEvent on the game's UI event bus and
 * tracks whether one of its dialogs is open. Each Open method sets the open flag before firing the
 * event, and the popup's result callback clears it before the caller's callback runs. Init and
 * Update do nothing, and pauseSupported always reports true.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class AtSystemDialogApi
    {
        /// <summary>
        /// Set by either Open method and cleared by whichever popup reports a result first, so
        /// after two overlapping opens the first close already clears it.
        /// </summary>
        bool m_dialogOpen = false;

        public void Init()
        {
        }

        public void Update()
        {
        }

        public void OpenYesNoDialog(string titleTextId, string bodyTextId, Action<SystemDialogResult> callback = null)
        {
            m_dialogOpen = true;
            var popUpDialogData = new PopUpDialogData(titleTextId, bodyTextId, PopUpDialogTextType.TextId, PopUpDialogType.YesNo, (result) =>
            {
                m_dialogOpen = false;
                if (callback != null)
                {
                    // Confirm becomes Yes and Cancel becomes No; any other popup result becomes
                    // Undefined.
                    SystemDialogResult systemDialogResult = ConvertPopUpDialogResultToSystemDialogResult(result);
                    callback(systemDialogResult);
                }
            });
            var e = new ATUIEvent.ShowPopupDialogEvent(popUpDialogData);
            SelveNexGame.ATInstance.uiEventBus.FireEvent(e);
        }

        public void OpenOkDialog(string titleTextId, string bodyTextId, Action callback = null)
        {
            m_dialogOpen = true;
            var popUpDialogData = new PopUpDialogData(titleTextId, bodyTextId, PopUpDialogTextType.TextId, PopUpDialogType.Ok, (result) =>
            {
                m_dialogOpen = false;
                if (callback != null)
                {
                    // The popup's result value is not passed on for OK dialogs.
                    callback();
                }
            });
            var e = new ATUIEvent.ShowPopupDialogEvent(popUpDialogData);
            SelveNexGame.ATInstance.uiEventBus.FireEvent(e);
        }

        /// <summary>
        /// Because this is always true, SystemDialogManager's Pause and Unpause never reach its
        /// pauser.
        /// </summary>
        public bool pauseSupported { get { return true; } }

        public bool dialogOpen { get { return m_dialogOpen; } }

        private static SystemDialogResult ConvertPopUpDialogResultToSystemDialogResult(PopUpDialogResult popUpDialogResult)
        {
            switch (popUpDialogResult)
            {
                case PopUpDialogResult.Confirm:
                    return SystemDialogResult.Yes;
                case PopUpDialogResult.Cancel:
                    return SystemDialogResult.No;
            }
            return SystemDialogResult.Undefined;
        }
    }
}
