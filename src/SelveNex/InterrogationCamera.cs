/*
 * The constructor ignores its room, and Update leaves position and rotation unchanged.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class InterrogationCamera
	{
		private Transform m_mainAnchor;


		public InterrogationCamera(InterrogationRoom room)
		{
		}

		public void Update(ref Vector3 position, ref Quaternion rotation)
		{
		}
	}
}
