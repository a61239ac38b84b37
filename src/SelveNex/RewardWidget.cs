/*
 * Animated reward text: Awake caches the animator and hides the object, Show activates it, fires
 * the Show trigger, sets the text and the Item bool, and Hide only fires the Hide trigger, leaving
 * the object active.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class RewardWidget : MonoBehaviour
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI m_text;

        private Animator m_animator;

        private int m_showID = Animator.StringToHash("Show");

        private int m_hideID = Animator.StringToHash("Hide");

        private int m_itemID = Animator.StringToHash("Item");

        private void Awake()
        {
            m_animator = GetComponent<Animator>();

            gameObject.SetActive(false);
        }

        public void Show(string text)
        {
            gameObject.SetActive(true);

            m_animator.SetTrigger(m_showID);

            m_text.text = text;
            m_animator.SetBool(m_itemID, true);
        }

        public void Hide()
        {
            m_animator.SetTrigger(m_hideID);
        }
    }
}
