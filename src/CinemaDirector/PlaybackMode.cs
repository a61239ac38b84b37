namespace CinemaDirector
{
	/// <summary>
	/// Defines different playback modes for a <seealso cref="CinemaDirector.Cutscene"/>.
	/// </summary>
	public enum PlaybackMode
	{
		/// <summary>
		/// Cutscene is turned off and will not Play under any conditions.
		/// </summary>
		Disabled,
		/// <summary>
		/// Cutscene will only Play in the Play loop (Interact, completely destroying all editor transitions into that state).
		/// </summary>
		Runtime,
		/// <summary>
		/// Cutscene will only Play in the edit mode loop (Editor, Does not save any of the effects of its editing when it transitions to another state).
		/// </summary>
		EditMode,
		/// <summary>
		/// Cutscene will Play in both edit mode and runtime, reverting all of its changes when transitioning to a new state.
		/// </summary>
		RuntimeAndEdit
	}
}
