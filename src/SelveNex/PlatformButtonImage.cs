/*
 * Writes the sprite text for a configured button id into a TextMeshPro field, looking it up in the
 * platform buttons database. It fills the text in Awake, subscribes to the input manager's input
 * method change event there, and unsubscribes in OnDestroy.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PlatformButtonImage : MonoBehaviour
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI buttonImageText;

        [SerializeField]
        private ButtonId buttonId;

        private void Awake()
        {
            UpdateButtonImage();

            Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent += OnInputMethodChanged;
        }

        private void UpdateButtonImage()
        {
            PlatformButtonsDatabase buttonsDB = SelveNexGame.ATInstance.atInputManager.buttonsDB;
            ButtonSpriteInfo info = buttonsDB.GetButtonInfo(buttonId);
            buttonImageText.text = buttonsDB.GetButtonSpriteText(info);
        }

        private void OnDestroy()
        {
            // Checks the singleton and input manager first so that during teardown, when either
            // may already be gone, unsubscribing doesn't touch a missing object.
            if (Singleton<Game>.HasInstance && Singleton<Game>.Instance.inputManager != null)
            {
                Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent -= OnInputMethodChanged;
            }
        }

        /// <summary>
        /// The new input method isn't used; the text is simply looked up again.
        /// </summary>
        private void OnInputMethodChanged(InputManager.InputMethod inputMethod)
        {
            UpdateButtonImage();
        }
    }
}
