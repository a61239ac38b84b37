using System;

namespace Sellaren
{
    /// <summary>
    /// A popup dialog's own input action; choosing it closes the dialog with popUpResult.
    /// </summary>
    [Serializable]
    public class PopUpMenuActionDef
    {
        public InputActionTagIndex inputActionTagIndex;
        public PopUpDialogResult popUpResult;
        public bool showOnInputBar = true;
        public bool active = true;
    }
}
