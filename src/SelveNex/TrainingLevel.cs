/*
 * Serializable data for one training level: max points, cost, unlock number and two level images,
 * with only the cost exposed through a property.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class TrainingLevel
    {
        [SerializeField] uint m_MaxPoints;
        [SerializeField] uint m_Cost;
        public uint Cost { get { return m_Cost; } set { m_Cost = value; } }

        [SerializeField] uint m_LevelUnlockNumber;
        [SerializeField] Image m_LevelImage;
        [SerializeField] Image m_LevelImageBG;
    }

}
