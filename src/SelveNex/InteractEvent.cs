/*
 * Starts an interaction with the AI pawn that owns this trigger. It shows a copy of the first
 * dialog that can activate. When that dialog finishes, OnInteractionEventFinished is raised so
 * listeners know the interaction is over.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class InteractEvent : TriggerEvent
	{
		private ATAIPawn m_ownerPawn;

		internal event InteractionEventFinishedHandler OnInteractionEventFinished;
		internal delegate void InteractionEventFinishedHandler();

		Dialog m_currentDialog;
		Quest m_currentQuest;

		protected override void Awake()
		{
			base.Awake();
			// Found once in this object or its parents. Trigger dereferences it without a null
			// check.
			m_ownerPawn = GetComponentInParent<ATAIPawn>();
		}

		public override void Trigger( Collider collider, GameObject sender )
		{
			foreach ( var dialog in m_ownerPawn.GetDialogs() )
			{
				// The first activatable dialog in the pawn's order wins. The return skips the
				// quest scan.
				if ( dialog.CanActivate() )
				{
					ShowDialog( dialog );
					return;
				}
			}

			var quests = m_ownerPawn.GetQuests();
			int count = quests.Count;
			for (int i = 0; i < count; i++)
			{
				Debug.Log("checking quest: #" + i);

				Quest quest = quests[i];

				if (quest.CanActivate() && !SelveNexGame.ATInstance.playerProgress.questLog.HasActivatedQuest(quest))
				{
					return;
				}
			}
			return;
		}

		private void HandleFinishedCutscene( Cutscene cutscene )
		{
			Debug.Log("cutscene finished");

			m_currentQuest.Activate();
			m_currentQuest = null;
		}

		private Dialog ShowDialog( Dialog dialog )
		{
			m_currentDialog = dialog;

			// m_currentDialog is replaced with a copy, and the finish handler is subscribed on
			// the copy, so unsubscribe acts on the same object.
			m_currentDialog = Instantiate(dialog);
			m_currentDialog.OnDialogFinished += HandleInteractionEventFinished;

			Debug.Log( "Start dialog: '" + dialog.name + "', currIdx: " + m_currentDialog.idx );
			m_currentDialog.Show();

			return m_currentDialog;

		}

		private void HandleInteractionEventFinished()
		{
			if ( m_currentDialog != null )
			{
				// Unsubscribing stops the finished copy from calling this handler again.
				m_currentDialog.OnDialogFinished -= HandleInteractionEventFinished;
			}

			// We need to signal that we are done with this interaction.
			if ( OnInteractionEventFinished != null )
			{
				// Raised after the dialog finishes. Listeners are told even if no dialog was
				// tracked.
				OnInteractionEventFinished();
			}
		}
	}
}
