/*
 * Shows a translated subtitle for the span of a cutscene action when the player's config enables
 * subtitles. Trigger fires a show event, and End fires a hide event that carries the same
 * translated text.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	[CinemaDirector.CutsceneItem("SelveNex", "Subtitle", CinemaDirector.CutsceneItemGenre.ActorItem)]
	public class ShowSubtitles : CinemaDirector.CinemaActorAction
	{
		[SerializeField]
		private string m_localizationText;

		public override void Trigger(GameObject Actor)
		{
			if (SelveNexGame.ATInstance.playerConfig.showSubtitles == false)
			{
				return;
			}

			// Spaces are stripped from the stored key itself, so End translates the
			// already-stripped key.
			m_localizationText = m_localizationText.Replace(" ", string.Empty);

			string text = TextUtils.Translate(m_localizationText, LocalizationType.Cutscenes);
			SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.ShowSubtitleEvent(text));
		}

		public override void End(GameObject Actor)
		{
			if (SelveNexGame.ATInstance.playerConfig.showSubtitles == false)
			{
				return;
			}

			string text = TextUtils.Translate(m_localizationText, LocalizationType.Cutscenes);
			SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.HideSubtitleEvent(text));
		}
	}
}
