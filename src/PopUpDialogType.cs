/*
 * Pop-up button layouts: Ok, YesNo, or None, numbered 0 to 2.
 */
namespace Sellaren
{
    public enum PopUpDialogType
    {
        Ok,
        YesNo,
        None
    }
}
