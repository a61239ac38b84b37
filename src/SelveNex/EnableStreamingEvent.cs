/*
 * Switches scene streaming on the stream director.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class EnableStreamingEvent : TriggerEvent
	{
		[SerializeField]
		private ChangeState m_newState;
		public override void Trigger( Collider collider, GameObject sender )
		{
			// The new setting comes from Utils.GetNewValue, given m_newState and the current
			// streaming flag.
			bool enableSceneStreaming = Utils.GetNewValue( m_newState, Singleton< StreamDirector >.Instance.isSceneStreamingEnabled );
			Singleton< StreamDirector >.Instance.EnableSceneStreaming( enableSceneStreaming );
		}
	}
}
