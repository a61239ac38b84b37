/*
 * Serializable spawn entry for one AI type. It holds a start delay, how many to spawn and how far
 * apart in time, an optional first waypoint of an entry path, and filler settings with a radius.
 */
using UnityEngine;
using UnityEngine.Serialization;

using Sellaren.SelveNex;


namespace Sellaren {
	[System.Serializable]
	public class AISpawnSettings {
		public AIType	aiType;
		public float	startDelay = 0;


		[Tooltip( "Set this to true to force the enemy to follow the path till the end before engaging the player" )]
		public bool followEntryPathTillEnd;
		
		[Tooltip( "The first waypoint of the path the enemy will follow after spawning" )]
		public Waypoint	entryPathWaypoint;

		[Tooltip( "Enable this to have the AI Director use this one if there is room for more enemies" )]
		public bool isFiller;

		public int count = 1;
		public float delayBetweenSpawns = 0.5f;

		public float fillerRadius = 20.0f;
		/// <summary>
		/// Excluded from serialization, so it is zero in every loaded instance until code assigns
		/// it at runtime.
		/// </summary>
		[System.NonSerialized] public float sqrFillerRadius;
	}
}
