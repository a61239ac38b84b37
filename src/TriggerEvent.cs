/*
 * Base class for trigger handlers: subclasses implement Trigger, gates override
 * RegisterEventTrigger to learn their senders, and ToString adds the object name.
 */
using UnityEngine;

namespace Sellaren
{
    public abstract class TriggerEvent : BaseObject
	{
        public abstract void Trigger(Collider collider, GameObject sender);

        public virtual void RegisterEventTrigger(GameObject eventTrigger)
        {
        }

        public virtual string GetNodeID()
        {
            return string.Empty;
        }

        public override string ToString()
		{
			string text = this.GetType().ToString();
			return text + " (" + base.gameObject.name + ")";
		}
	}
}
