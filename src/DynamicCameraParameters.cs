/*
 * Groups tuning values for automatic camera realignment and speed-based camera pull-back into one
 * container with defaults; it holds data only and has no behavior of its own.
 */
using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Marking the class serializable lets Unity save these values and show them in the Inspector
	/// when a component holds a field of this type.
	/// </summary>
	[System.Serializable]
	public class DynamicCameraParameters
	{
		[Tooltip("Should the Camera reset on time passed or movement?")]
		public bool alignBasedOnTime = false;
		[Tooltip("The duration after which we reset the camera")]
		public float automaticAlignmentTimeout = 0.0f;
		[Tooltip("The minimum speed we must be moving in order to reset the camera")]
		public float automaticAlignmentMinSpeed = 0.0f;
		[Tooltip("How fast we want to reset the camera")]
		public float automaticAlignmentDuration = 3.0f;
		[Tooltip("The angle turned after which we recenter the camera")]
		public float thresholdTurnAlignment = 15.0f;
		[Tooltip("Added distance to the camera due to the target's speed")]
		public float speedAddedDistance = 6.0f;
		[Tooltip("Speed of the camera pulling further with the target's speed")]
		public float cameraPullSpeed = 10.0f;
		/// <summary>
		/// Given as a percentage from 0 to 100, not as a fraction.
		/// </summary>
		[Tooltip("Speed Factor to start pulling the camera(0-100)")]
		public int speedPercentageToPullCamera = 1;
	}
}
