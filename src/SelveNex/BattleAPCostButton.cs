/*
 * Shows an integer cost as text on a badge and hides the badge's whole game object whenever that
 * cost is zero.
 */
using TMPro;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class BattleAPCostButton : BaseObject
	{
        [SerializeField]
        private TextMeshProUGUI m_text;

        public TextMeshProUGUI Text {
            get { return m_text;} 
            set{ m_text = value; }
        }

        public void SetAPCost(int cost)
        {
            // The text is written even for zero, so the badge already shows the right value when a
            // later nonzero cost reactivates it.
            if (gameObject) {
                gameObject.SetActive (cost != 0);
                if (m_text) {
                    m_text.text = cost.ToString ();
                }
            }
        }
    }
}
