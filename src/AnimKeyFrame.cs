/*
 * Internal keyframe sample that holds a time plus the position, rotation and scale at that time.
 */
using UnityEngine;

namespace Sellaren {
	internal struct AnimKeyFrame {
		public float time;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
	}
}
