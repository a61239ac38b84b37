/*
 * Component exposing a serialized footstep surface that overrides the detected one, with None as
 * its default.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class FootstepSurfaceOverride : MonoBehaviour {
		[SerializeField]
		private StepSurfacesEnum m_footstepOverrideSurface = StepSurfacesEnum.None;

		public StepSurfacesEnum FootstepOverrideSurface {
			get {
				return m_footstepOverrideSurface;
			}
		}
	}
}
