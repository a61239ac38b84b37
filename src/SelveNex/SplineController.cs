using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Sets up a SplineInterpolator from a list of transforms, spreading them evenly over the
	/// duration, so the whole path takes Duration seconds.
	/// </summary>
	public class SplineController : MonoBehaviour
	{
		[Tooltip("Seconds to travel the whole path")]
		[SerializeField]
		private float m_duration = 1.0f;

		public float Duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}

		public void SetupSplineInterpolator(SplineInterpolator interpolator, Transform[] points)
		{
			interpolator.ClearPoints();

			float step = points.Length > 1 ? m_duration / (points.Length - 1) : 0.0f;
			for (int i = 0; i < points.Length; i++)
			{
				interpolator.AddPoint(points[i].position, points[i].rotation, step * i);
			}
		}
	}
}
