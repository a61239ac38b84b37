/*
 * Base UI event kinds: Derived is 0, then SetInputBarVisibility is 1 and NotifyCurrentInputActions
 * is 2.
 */
using UnityEngine;

namespace Sellaren
{
	public enum UIEventType
	{
		Derived,
		SetInputBarVisibility,
		NotifyCurrentInputActions,
	}
}
