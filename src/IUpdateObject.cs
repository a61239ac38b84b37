/*
 * Contract for objects that expose a single per-frame update method, DoUpdate.
 */
using UnityEngine;

namespace Sellaren
{
	public interface IUpdateObject
	{
		void DoUpdate();
	}
}
