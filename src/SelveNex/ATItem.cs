using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATItem : MonoBehaviour
	{
		[SerializeField]
		private string m_itemID;

		void OnTriggerEnter(Collider collider)
		{
			// The item id is the Animator string hash of m_itemID, so it must match the ids the
			// manager uses.
			Singleton<ATItemsManager>.Instance.AddItem(Animator.StringToHash(m_itemID), 1);
			Destroy(gameObject);
		}
	}
}
