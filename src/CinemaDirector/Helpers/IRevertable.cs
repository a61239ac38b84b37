namespace CinemaDirector.Helpers
{
    /// <summary>
    /// An interface which defines an object as being able to revert itself.
    /// </summary>
    internal interface IRevertable
    {
        /// <summary>
        /// Snapshot for reverting, with separate revert modes for editor and runtime.
        /// </summary>
        RevertInfo[] CacheState();
        RevertMode EditorRevertMode { get; set; }
        RevertMode RuntimeRevertMode { get; set; }
    }
}
