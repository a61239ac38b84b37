/*
 * Fires its handlers when an object on a supported layer enters the collider and its exit handlers
 * when that object leaves, each with its own delay. It registers itself with every handler at
 * Start and tracks objects inside so enter and exit fire once per visit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
	[RequireComponent(typeof(Collider))]
	public class EventTrigger : EventTriggerBase
    {
        [HideInInspector, SerializeField]
        public List<TriggerEvent> exitHandlers = new List<TriggerEvent>();
        [SerializeField]
        protected LayerMask m_supportedLayers;

        private List<GameObject> m_triggerHistory = new List<GameObject>();
	    [SerializeField]
	    private float m_exitHandlersCallDelay;

		public override string GetNodeID()
		{
			return "eventTriggerNode";
		}

		protected override void Start()
		{
            base.Start();

            // Null exit handlers are dropped first; with no handlers and no exit handlers left,
            // the whole GameObject is destroyed.
            exitHandlers.RemoveAll((item)=>{ return item == null; });

            if (this.handlers.Count == 0 && exitHandlers.Count == 0)
			{
				Object.Destroy(this.gameObject);

				return;
			}

			for (int i = 0; i < this.handlers.Count; i++)
			{
				this.handlers[i].RegisterEventTrigger(this.gameObject);
			}
			for (int i = 0; i < this.exitHandlers.Count; i++)
			{
				this.exitHandlers[i].RegisterEventTrigger(this.gameObject);
			}
		}

		protected override bool CanTrigger(Collider collider)
		{
			// A null collider passes the layer test; otherwise the layer bit must be in the mask,
			// so an object on layer 8 needs 1 << 8 = 256 set in m_supportedLayers.
			return base.CanTrigger(collider) && (collider == null || (collider != null && (m_supportedLayers & 1 << collider.gameObject.layer) != 0));
		}

		void OnTriggerEnter(Collider collider)
		{
			// An object already in the history fires no enter handlers again until its exit is
			// processed.
			if (this.CanTrigger(collider) && !m_triggerHistory.Contains(collider.gameObject))
			{
                m_triggerHistory.Add(collider.gameObject);
				this.CallTriggers(this.m_handlersCallDelay, this.handlers, collider);
			}
		}

        void OnTriggerExit(Collider collider)
		{
			if (this.CanTrigger(collider) && m_triggerHistory.Contains(collider.gameObject))
			{
                this.CallTriggers(this.m_exitHandlersCallDelay, this.exitHandlers, collider);
                m_triggerHistory.Remove(collider.gameObject);
			}
		}
		
        protected override void OnDisable()
		{
            base.OnDisable();
            // Clearing the history means objects inside while disabled get no exit handlers and
            // fire enter handlers again on their next entry.
            m_triggerHistory.Clear();
		}

        public void SetSupportedLayers( int layerMask )
        {
            m_supportedLayers = ( LayerMask )layerMask;
        }
    }
}
