/*
 * Runs an item use. ExecuteAction plays the item sound and starts the use animation. The UseItem
 * animation event applies the item and unblocks the executor. Execute waits out the effect
 * duration and the End event before ending the action.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class UseItemExecutor : ActionExecutor
	{
	    private float m_effectDuration;
	    private ATInventoryItem m_currentItem;
	    private bool m_animationIsOver;

		public UseItemExecutor()
		{
		}
	    public ATInventoryItem currentItem
	    {
			set { m_currentItem = value; }
		}

		public override void ExecuteAction(EndActionCallBack endAction)
		{
			base.ExecuteAction (endAction);

	        Fabric.EventManager.Instance.PostEvent(m_currentItem.sndEvent, Fabric.EventAction.PlaySound);
	        m_action.owner.bsm.UseItem((m_action as UseItemAction).currentTargetType);
	    }

	    protected override IEnumerator Execute()
	    {
	        // m_effectDuration is read after base.Execute. It holds the value from the UseItem
	        // event if that event has fired, otherwise the previous value.
	        m_blocked = true;
	        m_animationIsOver = false;

			yield return base.Execute();
	        
			yield return new WaitForSeconds(m_effectDuration);
	        // Waits one frame at a time until HandleAnimationEvent receives End.
	        while (!m_animationIsOver)
	        {
	            yield return null;
	        }

	        StartCoroutine(EndAction());
	    }

	    public override void HandleAnimationEvent(string key)
	    {
	        switch (key)
	        {
	            case "UseItem":
	                m_effectDuration = m_currentItem.UseItem(m_action.owner, currentTargets);
	                this.m_blocked = false;
	                break;

	            case "End":
	                m_animationIsOver = true;
	                break;
	        }
	    }
	}
}
