/*
 * Contract for objects that expose a single late-update method, DoLateUpdate.
 */
using UnityEngine;

namespace Sellaren
{
	public interface ILateUpdateObject
	{
		void DoLateUpdate();
	}
}
