/*
 * Drives one training button level's visuals through animator parameters, hashed once per
 * instance, and exposes its icon, background colour and text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class TrainingButtonLevel : MonoBehaviour
	{
		[SerializeField] Image m_iconImage;
		public Image IconImage { get { return m_iconImage; } set { m_iconImage = value; } }
		[SerializeField] Image m_background;

		public Color BackgroundColor { get { return m_background.color; } set { m_background.color = value; } }

		[SerializeField] TextMeshProUGUI m_text;
		public string Text { get { return m_text.text; } set { m_text.text = value; } }

		[SerializeField] Animator m_animator;

		/// <summary>
		/// Mirrors the last SetLocked call and starts false, so Highlight does nothing until
		/// SetLocked(false) has run.
		/// </summary>
		bool m_unlocked;

		int m_LockedID		=	Animator.StringToHash("Locked");
		int m_HiddenID		=	Animator.StringToHash("Hidden");
		int m_HighlightID	=	Animator.StringToHash("Highlight");

		public void SetHidden(bool set)
		{
			m_animator.SetBool(m_HiddenID	,	set);
		}

		public void SetLocked(bool set)
		{
			m_unlocked = !set;
			m_animator.SetBool(m_LockedID	,	set);
		}

		public void Highlight()
		{
			if(m_unlocked)
			{
				m_animator.SetTrigger(m_HighlightID);
			}
		}

		public void ResetAnimator()
		{
			// Rebind resets the animator to its default state and re-binds its animated
			// properties.
			m_animator.Rebind();
		}
	}
}
