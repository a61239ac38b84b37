// Stand-in for Fabric's event notification callback, as EventManager.PostEventNotify takes it.
using UnityEngine;

namespace Fabric
{
    public delegate void OnEventNotify(EventNotificationType type, string eventName, object info, GameObject gameObject);
}
