/*
 * Contract for objects that receive collision enter and exit callbacks carrying Unity Collision
 * data.
 */
using UnityEngine;

namespace Sellaren
{
	public interface ICollisionCallbackInterface
	{
		void OnCollisionEnter(Collision collider);
		void OnCollisionExit(Collision collider);
	}
}
