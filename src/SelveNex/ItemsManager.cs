using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;
using UnityEngine.Assertions;
using Debug = Sellaren.Debug;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Values follow member order, so inserting or reordering members renumbers every later member.
    /// </summary>
    public enum ItemType
    {
        Healing,
        Cure,
        Defence,
        Attack,
        Specials,
        EnemySpecific
    }

    /// <summary>
    /// List of full item effect types.
    /// The counterpart in StatModifierType only covers the individual stat modifiers instead.
    /// Full item effect types use a separate list to be able to store and switch between multiple
    /// item effects to use.
    /// </summary>
    [Flags]
    public enum ItemEffectType
    {
        None = 0,
        /// <summary>
        /// Each member is its own bit, so effects combine with | and are tested with &amp;. A new
        /// member needs the next free shift, 1 &lt;&lt; 25. Shifts above 30 reach the int sign bit.
        /// </summary>
        Healing = 1 << 0,
        CheapActions = 1 << 1,
        Skunk = 1 << 2,
        AntiSkronk = 1 << 3,
        AgilityBuff = 1 << 4,
        AgilityDebuff = 1 << 5,
        BasicAttackTypeBuff = 1 << 6,
        BasicAttackBuff = 1 << 7,
        SpecialAttackBuff = 1 << 8,
        LuckDebuff = 1 << 9,
        Reverso = 1 << 10,
        DoubleTurn = 1 << 11,
        Inspiratopn = 1 << 12,
        SpeedBoost = 1 << 13,
        Shield = 1 << 14,
        FlameShield = 1 << 15,
        IceShield = 1 << 16,
        ElectroShield = 1 << 17,
        RighteousnessShield = 1 << 18,
        JinxShield = 1 << 19,
        SpeedyShield = 1 << 20,
        MegaShield = 1 << 21,
        BasicAttackDefenceDeBuff = 1 << 22,
        RandomOne = 1 << 23,
        JamesBaxter = 1 << 24,
    }

    /// <summary>
    /// ItemShopAmountRangeEntry stores this id by number, so reordering members remaps existing
    /// entries to other amounts.
    /// </summary>
    public enum ItemShopAmountId
    {
        Max,
        Plentiful,
        Normal,
        Little,
        LastOne
    }

    [Serializable]
    public struct ItemShopAmountRangeEntry
    {
        public ItemShopAmountId id;
        public int min;
        public int max;
    }

    /// <summary>
    /// ItemShopStockChanceEntry stores this id by number, so reordering members remaps existing
    /// chance entries.
    /// </summary>
    public enum ItemShopStockChanceId
    {
        VeryCommon,
        Common,
        Uncommon,
        Rare,
        VeryRare,
        SuperRare
    }

    [Serializable]
    public struct ItemShopStockChanceEntry
    {
        public ItemShopStockChanceId id;
        public int value;
    }
}
