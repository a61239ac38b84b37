using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATItem : MonoBehaviour
	{
		[SerializeField]
		private string m_itemID;

		void OnTriggerEnter(Collider collider)
		{
			// m_itemID names an ItemsList member, whose value is the item id the manager uses.
			Singleton<ATItemsManager>.Instance.AddItem((int)System.Enum.Parse(typeof(ATItemsManager.ItemsList), m_itemID), 1);
			Destroy(gameObject);
		}
	}
}
