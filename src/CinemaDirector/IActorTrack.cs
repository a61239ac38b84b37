using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Interface for cutscene project's ActorTrack
	/// </summary>
	public interface IActorTrack
	{
		/// <summary>
		/// The single actor transform of the track; IMultiActorTrack exposes a list instead.
		/// </summary>
		Transform Actor { get; }
	}
}
