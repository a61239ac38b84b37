/*
 * Shows and hides a loading indicator through animator bools, deactivating its GameObject only
 * once Active turns false after a hide request.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class LoadingTicker : MonoBehaviour
	{
		[SerializeField]
		private AnimatorWrapper m_animator;

		private int m_animHashVisible = Animator.StringToHash("Visible");

		private int m_animHashActive = Animator.StringToHash("Active");

		private void Start()
		{
			// Starts inactive until SetEnabled(true) turns it on.
			base.gameObject.SetActive(value: false);
		}

		private void OnActiveParamChanged(int paramHash)
		{
			if (paramHash == m_animHashActive && !m_animator.GetBool(m_animHashActive))
			{
				// Removed here because each hide request adds it again.
				m_animator.RemoveParameterListener(m_animHashActive, OnActiveParamChanged);
				base.gameObject.SetActive(value: false);
			}
		}

		public void SetEnabled(bool enabled)
		{
			if (enabled)
			{
				base.gameObject.SetActive(value: true);
				SelveNexGame.ATInstance.loadingTickerVisible = true;
			}
			else
			{
				// Deactivation waits for the animator to clear Active, so the hide animation can
				// play first.
				m_animator.AddParameterListener(m_animHashActive, OnActiveParamChanged);
				SelveNexGame.ATInstance.loadingTickerVisible = false;
			}
			m_animator.SetBool(m_animHashVisible, enabled);
		}
	}
}
