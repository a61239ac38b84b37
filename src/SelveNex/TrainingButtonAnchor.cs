/*
 * Spawns a training button prefab as a child of this anchor and initializes it with the index it
 * is given.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class TrainingButtonAnchor : MonoBehaviour
	{
		TrainingButton m_button;
		public TrainingButton Button { get { return m_button; } set { m_button = value; } }

		public void Init(int i, TrainingButton buttonPrefab)
		{
			m_button = Instantiate(buttonPrefab, transform);
            m_button.transform.SetParent(transform);
			m_button.InitButtonData(i);
		}

	}
}
