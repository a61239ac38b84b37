/*
 * The two possible pop-up outcomes: Confirm, with value 0, and Cancel, with value 1.
 */
namespace Sellaren
{
    public enum PopUpDialogResult
    {
        Confirm,
        Cancel,
    }
}
