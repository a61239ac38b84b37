namespace CinemaDirector
{
	/// <summary>
	/// Defines the different behavioural styles of all tracks in CinemaDirector.
	/// </summary>
	public enum TimelineTrackGenre
	{
		/// <summary>
		/// Specifies Global Tracks
		/// </summary>
		GlobalTrack,
		/// <summary>
		/// Specifies Actor tracks
		/// </summary>
		ActorTrack,
		/// <summary>
		/// Specifies Multi-actor tracks.
		/// </summary>
		MultiActorTrack,
		/// <summary>
		/// Specifies Character Track
		/// </summary>
		CharacterTrack,
		/// <summary>
		/// Specifies Shot Track
		/// </summary>
		ShotTrack
	}
}
