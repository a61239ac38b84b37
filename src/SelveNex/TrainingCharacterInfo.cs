/*
 * Fills the character panel from a player pawn: name, XP text, level, portrait and XP fill bar.
 * Setup can be called again to refresh the panel, as TrainingHUD does after a confirm or a player
 * switch.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class TrainingCharacterInfo : UnscaledUpdateObject
	{
		[SerializeField] Image m_CharacterImage;
		[SerializeField] Image m_CharacterIconBG;
		[SerializeField] TextMeshProUGUI m_characterName;
		[SerializeField] TextMeshProUGUI m_characterXP;
		[SerializeField] Image m_XPFillImage;
		[SerializeField] TextMeshProUGUI m_characterLevel;

		public TextMeshProUGUI CharacterName { get { return m_characterName; } set { m_characterName = value; } }
		public Image CharacterImage { get { return m_CharacterImage; } set { m_CharacterImage = value; } }
		public TextMeshProUGUI CharacterXP { get { return m_characterXP; } set { m_characterXP = value; } }
		public TextMeshProUGUI CharacterLevel { get { return m_characterLevel; } set { m_characterLevel = value; } }

		public void Setup(ATPlayerPawn player)
		{
			var expInfo = (player.info as PlayerPawnInfo).upgradeInfo.expInfo;
            int xp = expInfo.currentValue;
			int level = expInfo.maxValue;
            int xpTotal = expInfo.GetNextLevelTotalValue();

			m_characterName.text = player.info.name;
            // A zero maxValue switches to a bare XP count and a full bar; otherwise XP is shown
            // against the next-level total, for example 40 and 100 give "40/100", and the bar uses
            // GetFillValue.
            if(level!=0)
            {
                m_characterXP.text = xp.ToString() + "/" + xpTotal.ToString();
            }
            else
            {
                m_characterXP.text = xp.ToString();
            }
			
			// The level number comes from playerProgress, not from expInfo.
			m_characterLevel.text = SelveNexGame.ATInstance.playerProgress.GetPlayerLevel(player.playerType).ToString();

			Singleton<PortraitIcons>.Instance.SetPortraitImage(player.playerType, PortraitIcons.PortraitIconTypes.IDLE, m_CharacterImage, m_CharacterIconBG);
			
			float xpFill = expInfo.GetFillValue();
			m_XPFillImage.fillAmount = level!=0 ? xpFill : 1;
		}

	}

}
