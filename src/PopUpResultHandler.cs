/*
 * Delegate that receives a PopUpDialogResult, either Confirm or Cancel.
 */
namespace Sellaren
{
    public delegate void PopUpResultHandler(PopUpDialogResult result);
}
