/*
 * Shows a popup dialog through the UI bus and pauses the game. Each trigger sets the dialog data's
 * result handler, which unpauses the game and fires the confirm or cancel event with this object
 * as the sender.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ShowPopupDialogEvent : TriggerEvent 
	{
		[SerializeField]
		private PopUpDialogData m_dialogData;

		[SerializeField]
		private TriggerEvent m_onDialogConfirmed;

		[SerializeField]
		private TriggerEvent m_onDialogCanceled;

		public override void Trigger(Collider collider, GameObject sender) 
		{
			m_dialogData.resultHandler = new PopUpResultHandler(DialogResultHandler);

			SelveNexGame atGame =  SelveNexGame.ATInstance;
			atGame.uiEventBus.FireEvent(new ATUIEvent.ShowPopupDialogEvent(m_dialogData));
			atGame.PauseGame();
        }

		protected void DialogResultHandler(PopUpDialogResult result)
		{
			SelveNexGame.ATInstance.UnpauseGame();

			// Any result other than Confirm or Cancel only unpauses the game.
			switch (result)
			{
				case PopUpDialogResult.Confirm:
					if (m_onDialogConfirmed != null) m_onDialogConfirmed.Trigger(null, gameObject);
					break;
				case PopUpDialogResult.Cancel:
					if (m_onDialogCanceled != null) m_onDialogCanceled.Trigger(null, gameObject);
					break;
			}
		}
	}
}
