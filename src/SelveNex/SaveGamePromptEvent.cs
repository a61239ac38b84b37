/*
 * Shows a save prompt on the exploration HUD, bound to the action button; accepting it hides the
 * prompt and saves player progress.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class SaveGamePromptEvent : TriggerEvent 
	{
		[Header("Prompt")]

		[HideInInspector, SerializeField]
		public bool show;

		/// <summary>
		/// Prompt label; it is hidden from the default Inspector, so it is set only through
		/// serialized data.
		/// </summary>
		[HideInInspector, SerializeField]
		public string text = "Save Game";

		public override void Trigger(Collider collider, GameObject sender) 
		{
			Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(text, Prompt.Button.Action, HandleAcceptPrompt);
		}

		void HandleAcceptPrompt()
		{
			Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt(false);
			SelveNexGame.ATInstance.playerProgress.Save();
		}
	}
}
