/*
 * Serializable requested change, in order: no change, enable, disable, or toggle.
 */
namespace Sellaren
{
    [System.Serializable]
    public enum ChangeState
    {
        NoChange,
        Enable,
        Disable,
        Toggle
    }
}
