namespace Sellaren
{
    /// <summary>
    /// Represents the current state of the Replay System
    /// </summary>
    public enum RecordState
    {
        /// <summary>
        /// Idle is 0, so an unset state reads as Idle.
        /// </summary>
        Idle,
        Pause,
        Record,
        Replay,
    }
}
