/*
 * Contract for objects that expose a single unscaled update method, DoUnscaledUpdate.
 */
using UnityEngine;

namespace Sellaren
{
	public interface IUnscaledUpdateObject
	{
		void DoUnscaledUpdate();
	}
}
