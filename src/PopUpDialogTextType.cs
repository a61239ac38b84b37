/*
 * States whether pop-up text is given as a text ID or as plain text.
 */
namespace Sellaren
{
    public enum PopUpDialogTextType
    {
        TextId,
        PlainText
    }
}
