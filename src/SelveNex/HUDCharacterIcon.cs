/*
 * Shows one party member's HUD portrait. SetCharacter binds the icon to a pawn from the game's
 * party and then picks the ability or standard look. Both Show methods set the portrait image, the
 * ability flag, the animator bool and the glow object together, so they stay in step. SetCharacter
 * must run before anything that reads the pawn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class HUDCharacterIcon : MonoBehaviour
	{
		// Inspector
		[SerializeField]
		private Image m_portrait, m_portraitBG;

		// Ref
		private ATPlayerPawn m_pawnRef;
		/// <summary>
		/// Fetched in Awake, so the Show methods need Awake to have run first.
		/// </summary>
		private Animator m_animator;

		// State
		private bool m_showingAbilityPortrait;

		// Refs
		[SerializeField]
		private GameObject m_abilityGlow;

		// Anims
		private int m_animAbilityNearbyID = Animator.StringToHash("AbilityNearby");

		public ATPlayerPawn.PlayerType Character
		{
			// Reads the bound pawn, so it is only valid after SetCharacter.
			get { return m_pawnRef.playerType; }
		}

		public bool IsShowingAbilityPortrait
		{
			get { return m_showingAbilityPortrait; }
		}

		protected void Awake ()
		{
			m_animator = GetComponent<Animator>();
		}

		public void SetCharacter (ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
				// Any unlisted player type falls back to the Finn pawn.
				default:
					m_pawnRef = SelveNexGame.ATInstance.party.finn;
					break;
				case ATPlayerPawn.PlayerType.Jake:
					m_pawnRef = SelveNexGame.ATInstance.party.jake;
					break;
				case ATPlayerPawn.PlayerType.BMO:
					m_pawnRef = SelveNexGame.ATInstance.party.bmo;
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					m_pawnRef = SelveNexGame.ATInstance.party.marceline;
					break;
			}

			// A leader always gets the standard portrait, even when it can use its secondary
			// ability.
			if (m_pawnRef.canUseSecondaryAbility && !m_pawnRef.IsLeader)
			{
				ShowAbilityPortrait();
			}
			else
			{
				ShowStandardPortrait();
			}
		}

		public void ShowStandardPortrait ()
		{
			float hpPrcnt = m_pawnRef.info.currentHealthPrcnt;

			// Bounds are inclusive: 0.25 shows ALMOSTSKRONKED, 0.5 or 0.75 shows MINORDAMAGE, and
			// 0.76 shows IDLE.
			if (hpPrcnt <= 0.25f)
			{
				Singleton<PortraitIcons>.Instance.SetPortraitImage(m_pawnRef.playerType, PortraitIcons.PortraitIconTypes.ALMOSTSKRONKED, m_portrait, m_portraitBG);
			}
			else if (hpPrcnt <= 0.75f)
			{
				Singleton<PortraitIcons>.Instance.SetPortraitImage(m_pawnRef.playerType, PortraitIcons.PortraitIconTypes.MINORDAMAGE, m_portrait, m_portraitBG);
			}
			else
			{
				Singleton<PortraitIcons>.Instance.SetPortraitImage(m_pawnRef.playerType, PortraitIcons.PortraitIconTypes.IDLE, m_portrait, m_portraitBG);
			}

			m_showingAbilityPortrait = false;

			m_animator.SetBool(m_animAbilityNearbyID, false);

			m_abilityGlow.SetActive(false);
		}

		public void ShowAbilityPortrait ()
		{
			Singleton<PortraitIcons>.Instance.SetPortraitImage(m_pawnRef.playerType, PortraitIcons.PortraitIconTypes.ABILITYNEARBY, m_portrait, m_portraitBG);
			m_showingAbilityPortrait = true;

			m_animator.SetBool(m_animAbilityNearbyID, true);

			m_abilityGlow.SetActive(true);
		}

	}
}
