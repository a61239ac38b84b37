using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Moves its transform along a smooth curve through timed points (Catmull-Rom), optionally
	/// turning it through the points' rotations, once or over and over.
	/// </summary>
	public class SplineInterpolator : MonoBehaviour
	{
		public enum eWrapMode
		{
			ONCE,
			LOOP,
		}

		public delegate void OnEndCallback();

		private struct SplineNode
		{
			public Vector3 position;
			public Quaternion rotation;
			public float time;
		}

		private List<SplineNode> m_nodes = new List<SplineNode>();
		private OnEndCallback m_onEndCallback;
		private bool m_rotations;
		private eWrapMode m_wrapMode = eWrapMode.ONCE;
		private float m_currentTime;
		private bool m_running;

		public void ClearPoints()
		{
			m_nodes.Clear();
			m_running = false;
		}

		public void AddPoint(Vector3 position, Quaternion rotation, float time)
		{
			SplineNode node;
			node.position = position;
			node.rotation = rotation;
			node.time = time;
			m_nodes.Add(node);
		}

		/// <summary>
		/// Starts from the first point. With ONCE the callback runs when the last point is
		/// reached; with LOOP the path starts over and never ends.
		/// </summary>
		public void StartInterpolation(OnEndCallback endCallback, bool rotations, eWrapMode mode)
		{
			m_onEndCallback = endCallback;
			m_rotations = rotations;
			m_wrapMode = mode;
			m_currentTime = 0.0f;
			m_running = m_nodes.Count > 0;
		}

		private void Update()
		{
			if (!m_running)
			{
				return;
			}

			m_currentTime += UpdateManager.deltaTime;

			float endTime = m_nodes[m_nodes.Count - 1].time;
			if (m_currentTime >= endTime)
			{
				if (m_wrapMode == eWrapMode.LOOP && endTime > 0.0f)
				{
					m_currentTime = Mathf.Repeat(m_currentTime, endTime);
				}
				else
				{
					Place(m_nodes.Count - 1, 1.0f);
					m_running = false;
					if (m_onEndCallback != null)
					{
						m_onEndCallback();
					}
					return;
				}
			}

			int segment = 0;
			while (segment < m_nodes.Count - 2 && m_currentTime >= m_nodes[segment + 1].time)
			{
				segment++;
			}

			float segmentStart = m_nodes[segment].time;
			float segmentLength = m_nodes[Mathf.Min(segment + 1, m_nodes.Count - 1)].time - segmentStart;
			float t = segmentLength > 0.0f ? (m_currentTime - segmentStart) / segmentLength : 1.0f;
			Place(segment, t);
		}

		/// <summary>
		/// Puts the transform t of the way along the segment that starts at node index.
		/// </summary>
		private void Place(int index, float t)
		{
			int last = m_nodes.Count - 1;
			Vector3 p0 = m_nodes[Mathf.Max(index - 1, 0)].position;
			Vector3 p1 = m_nodes[index].position;
			Vector3 p2 = m_nodes[Mathf.Min(index + 1, last)].position;
			Vector3 p3 = m_nodes[Mathf.Min(index + 2, last)].position;

			float t2 = t * t;
			float t3 = t2 * t;
			transform.position = 0.5f * ((2.0f * p1) +
				(p2 - p0) * t +
				(2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 +
				(3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);

			if (m_rotations)
			{
				transform.rotation = Quaternion.Slerp(m_nodes[index].rotation, m_nodes[Mathf.Min(index + 1, last)].rotation, t);
			}
		}
	}
}
