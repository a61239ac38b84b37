/*
 * Contract for objects that expose a single fixed-step update method, DoFixedUpdate.
 */
using UnityEngine;

namespace Sellaren
{
	public interface IFixedUpdateObject
	{
		void DoFixedUpdate();
	}
}
