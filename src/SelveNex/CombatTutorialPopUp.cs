/*
 * Shows a combat tutorial pop-up with a localized title, description and icon, and plays its show
 * and hide animations. SetUp fills the content directly, while Show activates the object and, for
 * status-effect tutorials, replaces that content with text keys and an icon built from the effect
 * type. Show also swaps the icon's animation clip and highlights the button when one is assigned.
 * Hide plays the hide trigger and presses the button while the object is active, and otherwise
 * just deactivates it. Hide relies on the Animator cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class CombatTutorialPopUp : MonoBehaviour
	{
		[SerializeField]
		private Image m_icon;

		[SerializeField]
		private Localizable m_title;

		[SerializeField]
		private Localizable m_text;

		[SerializeField]
		private Animator m_button;

		[SerializeField]
		private Animator m_iconAnimator;

		private Animator m_animator;

		/// <summary>
		/// Trigger names are hashed once per instance so that each SetTrigger call avoids a string
		/// lookup.
		/// </summary>
		private int m_hideID = Animator.StringToHash("Hide");

		private int m_highlightedID = Animator.StringToHash("Highlighted");

		private int m_pressedID = Animator.StringToHash("Pressed");

		private RuntimeAnimatorController m_iconBaseController;

		private void Start()
		{
			m_animator = GetComponent<Animator>();
		}

		public void SetUp(string titileId, string descriptionId, Sprite icon)
		{
			m_title.Translate(titileId);
			m_text.Translate(descriptionId);
			m_icon.sprite = icon;
		}

		public void Show(CombatTutorialHUD.CombatTutorialType tutorialType, AnimationClip iconAnimation, BunkEffectType bunkEffect)
		{
			gameObject.SetActive(value: true);
			// This runs after any SetUp content and overwrites it. For an effect named X the title
			// key is "TID_BattleText_StatusEffect_X" and the description key adds "_Desc".
			if (tutorialType == CombatTutorialHUD.CombatTutorialType.BunkEffectInfo)
			{
				string text = "TID_BattleText_StatusEffect_" + bunkEffect.ToString();
				m_title.Translate(text);
				m_text.Translate(text + "_Desc");
				m_icon.sprite = Singleton<InGameUI>.Instance.BattleHUD.GetBunkEffectIcon(bunkEffect);
			}
			if (m_iconAnimator != null)
			{
				// The controller is captured only on the first Show, before it is replaced, so
				// later calls wrap the original controller rather than a previous override.
				if (m_iconBaseController == null)
				{
					m_iconBaseController = m_iconAnimator.runtimeAnimatorController;
				}
				AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(m_iconBaseController);
				List<KeyValuePair<AnimationClip, AnimationClip>> list = new List<KeyValuePair<AnimationClip, AnimationClip>>(1);
				// Each call builds a fresh override controller from the icon's first controller and
				// swaps only its first clip, so the icon's state machine must keep the clip to
				// replace at index 0.
				list.Add(new KeyValuePair<AnimationClip, AnimationClip>(animatorOverrideController.animationClips[0], iconAnimation));
				animatorOverrideController.ApplyOverrides(list);
				m_iconAnimator.runtimeAnimatorController = animatorOverrideController;
			}
			if (m_button != null)
			{
				m_button.SetTrigger(m_highlightedID);
			}
		}

		public void Hide()
		{
			// An inactive object's animator cannot play the hide transition, so an inactive pop-up
			// is deactivated at once.
			if (base.gameObject.activeInHierarchy)
			{
				m_animator.SetTrigger(m_hideID);
				if (m_button != null)
				{
					m_button.SetTrigger(m_pressedID);
				}
			}
			else
			{
				Disable();
			}
		}

		private void Disable()
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
