using UnityEngine;

/// <summary>
/// File containing all Controller buttons for all platforms
/// </summary>
namespace Sellaren
{
    /// <summary>
    /// Values follow declaration order, so add new buttons last to keep serialized numbers stable.
    /// </summary>
    [System.Serializable]
    public enum ButtonId
    {
        /// <summary>
        /// Zero value, so unassigned fields read as None.
        /// </summary>
        None,
        ButtonA,
        ButtonB,
        ButtonX,
        ButtonY,
        ButtonLeftBumper,
        ButtonRightBumper,
        ButtonLeftTrigger,
        ButtonRightTrigger,
        ButtonBack,
        ButtonStart,
        LeftStick,
        RightStick,

        // Not used ButtonL3 and ButtonR3 but automatically managed by unity
        ButtonL3,
        ButtonR3,

        //Keep these with the digital triggers (for keyboard)
        ButtonLeftTriggerUI,
        ButtonRightTriggerUI
    }
}
