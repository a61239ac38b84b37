/*
 * Manages one StatIcon per slot through a free list and an active list, and follows a battle
 * pawn's stat effect changes. Awake creates an icon for each slot. StartBattle subscribes to the
 * owner's OnStatEffectChanged, after which each added effect takes the first free icon and each
 * removal hides the first active icon of that type and frees it. EndBattle unsubscribes, moves all
 * active icons back to the free list and hides every slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex {
    public class StatIconsController : MonoBehaviour {
        [SerializeField]
        private StatIcon m_statIconrefab = null;

        [SerializeField]
        private GameObject[] m_slots = null;

        private List<StatIcon> m_availableIcons;
        private List<StatIcon> m_activeIcons;

        private IBattlePawn m_owner;

        private void Awake()
        {
            int length = m_slots.Length;

            m_availableIcons = new List<StatIcon>(length);
            m_activeIcons = new List<StatIcon>(length);

            // Icons enter the free list in slot order, so the first added effect fills slot 0.
            for (int i = 0; i < m_slots.Length; i++)
            {
                StatIcon newIcon = Instantiate<StatIcon>(m_statIconrefab);
                m_availableIcons.Add(newIcon);
                newIcon.transform.SetParent(m_slots[i].transform, false);
            }
        }

        public void StartBattle(IBattlePawn owner)
        {
            // A null owner leaves any earlier owner and its subscription in place.
            if (owner != null)
            {
                m_owner = owner;
                owner.info.OnStatEffectChanged += OnStatsChanged;
            }
        }

        public void EndBattle()
        {
            if (m_owner != null)
            {
                m_owner.info.OnStatEffectChanged -= OnStatsChanged;

                // Active icons are appended after the free ones, so the free list no longer
                // follows slot order.
                for (int i = 0; i < m_activeIcons.Count; i++)
                {
                    m_availableIcons.Add(m_activeIcons[i]);
                }

                for (int i = 0; i < m_availableIcons.Count; i++)
                {
                    m_availableIcons[i].transform.parent.gameObject.SetActive(false);
                }

                m_activeIcons.Clear();
            }
        }

        private void OnStatsChanged(bool add, StatBuffType buffType, StatModifierType modifierType, AttackType attackType)
        {
            // A None modifier is ignored for both adding and removing.
            if (modifierType == StatModifierType.None)
                return;

            if(add) {

                // Neutral effects get an icon but no buff pop-up.
                if(buffType != StatBuffType.Neutral)
                    CombatPopUpManager.Instance.ShowBuffPopUp(m_owner, modifierType, buffType);

                // When every slot is in use, the effect gets no icon and an error is logged.
                if (m_availableIcons.Count > 0)
                {
                    StatIcon availableIcon = m_availableIcons[0];
                    m_availableIcons.RemoveAt(0);
                    m_activeIcons.Add(availableIcon);
                    if (modifierType == StatModifierType.AttackGem)
                    {
                        availableIcon.Show(attackType);
                    }
                    else
                    {
                        availableIcon.Show(modifierType, buffType);
                    }
                }
                else
                {
                    Debug.LogError("There are not enough slots for another Status Effect");
                }
            }
            else {
                // Only the first active icon whose type matches is hidden. The freed icon goes to
                // the end of the free list.
                for (int i = 0; i < m_activeIcons.Count; ++i) {
                    if (m_activeIcons[i].currentType == modifierType) {                        
                        m_activeIcons[i].Hide();
                        m_availableIcons.Add(m_activeIcons[i]);
                        m_activeIcons.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }
}
