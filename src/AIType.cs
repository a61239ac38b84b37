/*
 * Declares the kinds of AI; Gnome is the only member and has the explicit value 0.
 */
namespace Sellaren
{
    public enum AIType
    {
        Gnome = 0,
    }
}
