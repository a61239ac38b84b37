/*
 * Fires the assigned ChangeFriendlinessEvent, or a sibling one, once player progress says the
 * banana guards are friendly. If progress has not loaded yet, it waits for the load to complete.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class CheckBananaGuardFriendliness : MonoBehaviour
	{
		[SerializeField]
		private ChangeFriendlinessEvent m_eventIfFriendly;

		private void Awake()
		{
			if(m_eventIfFriendly == null)
			{
				m_eventIfFriendly = GetComponent<ChangeFriendlinessEvent>();
			}

			if(!SelveNexGame.ATInstance.playerProgress.isLoaded)
			{
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				InitAfterLoad();
			}
		}
	
		private void OnPlayerProgressLoaded()
		{
			// Unsubscribes first so a later load notice cannot run InitAfterLoad again.
			SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;

			InitAfterLoad();
		}

		private void InitAfterLoad()
		{
			if(SelveNexGame.ATInstance.playerProgress.ckBananaGuardsAreFriendly && m_eventIfFriendly != null)
			{
				m_eventIfFriendly.Trigger(null, null);
			}
		}
	}
}
