using UnityEngine.EventSystems;

namespace Sellaren {
	
	/// <summary>
	/// User action event handler. Can be attached to any GameObject to aupport automatic delegation of input events.
	/// </summary>
	public interface IInputActionHandler : IEventSystemHandler
	{
	    /// <summary>
		/// Handler for action events
		/// </summary>
	    void OnInputAction(InputActionEventData inputEvent);
	}

}
