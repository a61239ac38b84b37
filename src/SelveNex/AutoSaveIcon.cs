/*
 * Shows an autosave indicator on demand and hides it again when the animator's Active parameter
 * turns false. Show activates the object, listens for changes to Active and sets Visible. The
 * listener removes itself and deactivates the object once Active goes false.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class AutoSaveIcon : MonoBehaviour
	{
		[SerializeField]
		private AnimatorWrapper m_animator;

		private int m_animHashVisible = Animator.StringToHash("Visible");
		private int m_animHashActive = Animator.StringToHash("Active");
		private int m_animHashLoop = Animator.StringToHash("LoopAnim");
		
		void Start()
		{
			m_animator.SetBool(m_animHashLoop, false);
			
			gameObject.SetActive(false);
		}

		void OnActiveParamChanged(int paramHash)
		{
			if (paramHash == m_animHashActive)
			{
				if (!m_animator.GetBool(m_animHashActive))
				{
					m_animator.RemoveParameterListener(m_animHashActive, OnActiveParamChanged);
					
					gameObject.SetActive(false);
				}
			}
		}

		public void Show()
		{
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
				m_animator.AddParameterListener(m_animHashActive, OnActiveParamChanged);

				// Visible follows whether this component is enabled.
				m_animator.SetBool(m_animHashVisible, (enabled));
			}
		}
	}
}
