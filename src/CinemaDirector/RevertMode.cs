namespace CinemaDirector
{
	/// <summary>
	/// Defines the different behavioural styles of the GameObject in CinemaDirector's Editor mode.
	/// </summary>
	public enum RevertMode
	{
		/// <summary>
		///     This GameObject will be reverted to its initial state when the track
		/// goes out of scope.
		/// </summary>
		Revert,

		/// <summary>
		/// This GameObject will finalize its current state.
		/// </summary>
		Finalize
	}
}
