using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector
{
	/// <summary>
	/// Interface for cutscene project's ActorTrack
	/// </summary>
	public interface IMultiActorTrack
	{
		/// <summary>
		/// List form of IActorTrack.Actor, for tracks bound to several transforms.
		/// </summary>
		List<Transform> Actors { get; }
	}
}
