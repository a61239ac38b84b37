/*
 * Delegate type with no parameters and no result, named for menu manager initialization callbacks.
 */
namespace Sellaren
{
    public delegate void MenuManagerInitializedHandler();
}
