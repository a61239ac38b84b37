/*
 * Serializable choice between a controller input profile and a keyboard-and-mouse input profile.
 */
using UnityEngine;

namespace Sellaren
{
    [System.Serializable]
    public enum InputProfileType
    {
        Controller,
        KeyboardMouse
    }
}
