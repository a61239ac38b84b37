/*
 * Asset that maps a footstep type and a surface to a Fabric event ID; the outer array is indexed
 * by footstep type and each inner array by surface.
 */
using UnityEngine;
using MyBox;

namespace Sellaren.SelveNex {
	[CreateAssetMenu(menuName = "SelveNex/Audio/Footstep Sound Object")]
	public class FootstepSoundObject : ScriptableObject {
		[System.Serializable]
		private class FootstepSoundWrapper {
			[SerializeField]
			private string[] m_footstepEvents = null;
			/// <summary>
			/// Read-only in the inspector; GetID indexes it directly, so an out-of-range surface
			/// throws IndexOutOfRangeException.
			/// </summary>
			[SerializeField]
			[ReadOnly]
			private int[] m_footstepEventIDs = null;

			public int GetID(int index) {
				return m_footstepEventIDs[index];
			}
		}

		[SerializeField]
		private FootstepSoundWrapper[] m_footstepSoundEvents = null;

		public int GetFootstepEventID(FootstepEventType footstepType, StepSurfacesEnum surfaceType) {
			// Both enums are cast to ints and used as array positions, so the array order must
			// match the enum values.
			return m_footstepSoundEvents[(int)footstepType].GetID((int)surfaceType);
		}
	}
}
