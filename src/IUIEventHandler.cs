/*
 * Contract for objects that handle UI events passed in as UIEventBase instances.
 */
using UnityEngine;

namespace Sellaren
{
    public interface IUIEventHandler
	{
		void HandleEvent(UIEventBase uiEvent);
	}
}
