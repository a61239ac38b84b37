/*
 * A ScriptableObject asset that maps logical button ids to sprite indices in a TextMeshPro sprite
 * asset, choosing the input profile that matches the current input method. GetButtonInfo builds a
 * ButtonSpriteInfo from that profile's entries, and GetButtonSpriteText turns the result into an
 * inline sprite tag for rich text. A separate static switch converts button ids to InputManager
 * button flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Sellaren
{
    [Serializable]
    [CreateAssetMenu(menuName = "Sellaren/Input/Platform Buttons Database")]
    public class PlatformButtonsDatabase : ScriptableObject
    {
        public TMP_SpriteAsset spriteAsset;

        public List<InputProfile> inputProfiles;

        public PlatformButtonsDatabase()
        {
        }

        public ButtonSpriteInfo GetButtonInfo(ButtonId buttonId)
        {
            ButtonSpriteInfo buttonInfo = new ButtonSpriteInfo();

            // spriteName takes the sprite asset's own name, so the generated tag points at this
            // database's asset.
            buttonInfo.spriteName = spriteAsset.name;

            // These are the values callers get back when no profile or entry matches; failures are
            // logged, never thrown.
            buttonInfo.buttonIndex = -1;
            buttonInfo.keyName = string.Empty;

            // Any input method other than mouse and keyboard falls back to the Controller profile.
            InputProfileType currentProfileType = InputProfileType.Controller;
            if (Game.Instance.inputManager.currentInputMethod == InputManager.InputMethod.MouseKeyboard)
            {
                currentProfileType = InputProfileType.KeyboardMouse;
            }

            // Find returns the first profile of that type, so later profiles with the same type
            // are ignored.
            InputProfile profile = inputProfiles.Find(x => x.profileType == currentProfileType);

            if (profile == null)
            {
                Debug.LogError("Input profile with type " + currentProfileType + " not found for platform " + Application.platform);
                return buttonInfo;
            }

            List<PlatformButtonEntry> buttons = profile.buttons;

            int buttonIndex = buttons.FindIndex(x => x.buttonId == buttonId);

            if (buttonIndex >= 0)
            {
                // The entry's spriteIndex, not its position in the list, becomes the index used in
                // the sprite tag.
                buttonInfo.buttonIndex = buttons[buttonIndex].spriteIndex;
            }
            else
            {
                Debug.LogError("Button with Id " + buttonId.ToString() + " not found in buttons list for platform " + Application.platform + " with profile " + currentProfileType);
            }

            return buttonInfo;
        }

        public string GetButtonSpriteText(ButtonSpriteInfo buttonInfo)
        {
            // For a sprite asset named "Buttons" and index 3 this yields <sprite="Buttons"
            // index=3>; the not-found fallback yields index=-1.
            return "<sprite=\"" + buttonInfo.spriteName + "\" index=" + buttonInfo.buttonIndex + ">";
        }

        public static InputManager.ButtonFlags GetButtonFlagFromButtonId(ButtonId buttonId)
        {
            switch (buttonId)
            {
                case ButtonId.ButtonA:
                    return InputManager.ButtonFlags.ButtonA;
                case ButtonId.ButtonB:
                    return InputManager.ButtonFlags.ButtonB;
                case ButtonId.ButtonX:
                    return InputManager.ButtonFlags.ButtonX;
                case ButtonId.ButtonY:
                    return InputManager.ButtonFlags.ButtonY;
                case ButtonId.ButtonLeftBumper:
                    return InputManager.ButtonFlags.ButtonLB;
                case ButtonId.ButtonRightBumper:
                    return InputManager.ButtonFlags.ButtonRB;
                case ButtonId.ButtonStart:
                    return InputManager.ButtonFlags.ButtonStart;
                case ButtonId.ButtonBack:
                    return InputManager.ButtonFlags.ButtonSelect;
                case ButtonId.ButtonL3:
                    return InputManager.ButtonFlags.ButtonLeftStick;
                case ButtonId.ButtonR3:
                    return InputManager.ButtonFlags.ButtonRightStick;
                // Any id without a case here maps to None.
                default:
                    return InputManager.ButtonFlags.None;
            }
        }
    }
}
