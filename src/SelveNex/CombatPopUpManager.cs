/*
 * Queues and shows combat pop-ups drawn from the HUD pool: pool 0 for generic text, pool 1 for
 * status effects and pool 4 for stats. Hits, misses, blocks, free text and status-effect cure,
 * resist or immune results go straight into the shown list. Stat changes, damage-type notices,
 * applied status effects and any other generic type go into a delayed queue. A coroutine, started
 * when a pop-up joins an empty queue, waits until the shown list clears. It then moves queued
 * pop-ups over without letting two shown pop-ups share a pawn. Each pop-up leaves the shown list
 * through HidePopUp when its own timer ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class CombatPopUpManager : Singleton<CombatPopUpManager>
    {
        public enum BunkEffectPopUpType { Apply, Cure, Immune, Resist }

        private List<CombatPopUp> m_popUpList = new List<CombatPopUp>(6);
        private List<CombatPopUp> m_delayedPopUpList = new List<CombatPopUp>(8);

        private string m_bunkEfftctId = "TID_BattleText_StatusEffect_";
        private string m_curedId = "TID_BattleText_Attack_Cured";
        private string m_resistId = "TID_BattleText_Attack_Resist";

        private string m_attackId = "TID_BattleText_Defence_Attack";
        private string m_speedId = "TID_BattleText_Defence_Speed";
        private string m_agilityId = "TID_BattleText_Defence_Agility";
        private string m_specialAttackId = "TID_BattleText_Defence_Special";
        private string m_defenceId = "TID_BattleText_Defence_Defence";
        private string m_upId = "TID_BattleText_Defence_Up";
        private string m_downId = "TID_BattleText_Defence_Down";

        /// <summary>
        /// Localized strings built once in Awake from the ids above.
        /// </summary>
        private string m_resistText;
        private string m_curedText;
        private string m_attackUpText;
        private string m_speedUpText;
        private string m_agilityUpText;
        private string m_specialUpText;
        private string m_defenceUpText;
        private string m_attackDownText;
        private string m_speedDownText;
        private string m_agilityDownText;
        private string m_specialDownText;
        private string m_defenceDownText;

        /// <summary>
        /// True while anything is showing or waiting in the queue.
        /// </summary>
        public bool isPopUping
        {
            get { return m_popUpList.Count != 0 || m_delayedPopUpList.Count != 0; }
        }

        public bool queueIsEmpty
        {
            get { return m_delayedPopUpList.Count == 0; }
        }

        public void StartBattle()
        {
            enabled = true;
        }

        public void EndBattle()
        {
            enabled = false;
        }

        public void ShowDamagePopUp(IBattlePawn pawn, int damage, DamageType damageType, bool blocked, bool overskronked)
        {
            // Overskronked wins over blocking. Otherwise a blocking pawn gives Blocked when the
            // blocked flag is set and BlockedHit when it is not. A pawn with no bsm, or one that
            // is not blocking, gives StandartHit.
            GenericPopUpType popType = GenericPopUpType.Overskronked;
            if (!overskronked)
            {
                if (pawn.bsm != null)
                {
                    if (pawn.bsm.isBlocking)
                    {
                        popType = blocked ? GenericPopUpType.Blocked : GenericPopUpType.BlockedHit;
                    }
                    else
                    {
                        popType = GenericPopUpType.StandartHit;
                    }
                }
                else
                {
                    popType = GenericPopUpType.StandartHit;
                }
            }

            ShowPopUp(pawn, popType, damage);
        }

        public void ShowPopUp(IBattlePawn pawn, GenericPopUpType popUpType, int value = 0)
        {
            // Pool 0 holds generic pop-ups; the numeric value reaches Init as a string.
            GenericCombatPopUp popUp = (GenericCombatPopUp)Singleton<HUDPool>.Instance.GetFromPool(0, Vector3.zero, false);
            popUp.Init(pawn, (int)popUpType, value.ToString());
            // The types listed here show at once; every other generic type waits in the delayed
            // queue.
            switch (popUpType)
            {
                case GenericPopUpType.Blocked:
                case GenericPopUpType.BlockedHit:
                case GenericPopUpType.Miss:
                case GenericPopUpType.NoEffect:
                case GenericPopUpType.Overskronked:
                case GenericPopUpType.StandartHit:
                case GenericPopUpType.Charging:
                case GenericPopUpType.Blocking:
                    m_popUpList.Add(popUp);
                    popUp.Show();
                    break;
                default:
                    // Checked before the Add. Once the queue holds anything, a coroutine is
                    // already draining it, so only a pop-up joining an empty queue starts a new
                    // one.
                    if (queueIsEmpty)
                    {
                        StartCoroutine(ShowDelayedPopUps());
                    }
                    m_delayedPopUpList.Add(popUp);
                    break;
            }
        }

        public void ShowTextPopUp(IBattlePawn pawn, string text)
        {
            GenericCombatPopUp popUp = (GenericCombatPopUp)Singleton<HUDPool>.Instance.GetFromPool(0, Vector3.zero, false);
            // Free text reuses the Overskronked type and skips the queue.
            popUp.Init(pawn, (int)GenericPopUpType.Overskronked, text);
            m_popUpList.Add(popUp);
            popUp.Show();
        }

        protected override void Awake()
        {
            base.Awake();
            // Each stat string is the translated stat name, a space, and the translated up or down
            // word.
            string up = TextUtils.Translate(m_upId, LocalizationType.Combat);
            m_attackUpText = TextUtils.Translate(m_attackId, LocalizationType.Combat) + ' ' + up;
            m_speedUpText = TextUtils.Translate(m_speedId, LocalizationType.Combat) + ' ' + up;
            m_agilityUpText = TextUtils.Translate(m_agilityId, LocalizationType.Combat) + ' ' + up;
            m_specialUpText = TextUtils.Translate(m_specialAttackId, LocalizationType.Combat) + ' ' + up;
            m_defenceUpText = TextUtils.Translate(m_defenceId, LocalizationType.Combat) + ' ' + up;

            string down = TextUtils.Translate(m_downId, LocalizationType.Combat);
            m_attackDownText = TextUtils.Translate(m_attackId, LocalizationType.Combat) + ' ' + down;
            m_speedDownText = TextUtils.Translate(m_speedId, LocalizationType.Combat) + ' ' + down;
            m_agilityDownText = TextUtils.Translate(m_agilityId, LocalizationType.Combat) + ' ' + down;
            m_specialDownText = TextUtils.Translate(m_specialAttackId, LocalizationType.Combat) + ' ' + down;
            m_defenceDownText = TextUtils.Translate(m_defenceId, LocalizationType.Combat) + ' ' + down;

            // The trailing space lets ShowBunkEffectPopUp append the effect name.
            m_resistText = TextUtils.Translate(m_resistId, LocalizationType.Combat) + ' ';
            m_curedText = TextUtils.Translate(m_curedId, LocalizationType.Combat) + ' ';
        }

        public override void DoUpdate()
        {
            if (m_popUpList.Count > 0)
            {
                // Reactivates the oldest shown pop-up if something has switched it off.
                if (!m_popUpList[0].gameObject.activeSelf)
                {
                    m_popUpList[0].gameObject.SetActive(true);
                }
            }
        }

        public void ShowDamagePopUp(IBattlePawn pawn, DamageType damageType, AttackType attackType)
        {
            // Damage types not listed keep Positive.
            StatsCombatPopUp.StatPopUpType popUpType = StatsCombatPopUp.StatPopUpType.Positive;
            switch (damageType)
            {
                case DamageType.VeryWeak:
                    popUpType = StatsCombatPopUp.StatPopUpType.ExtraNegative;
                    break;
                case DamageType.Weak:
                    popUpType = StatsCombatPopUp.StatPopUpType.VeryNegative;
                    break;
                case DamageType.Strong:
                    popUpType = StatsCombatPopUp.StatPopUpType.VeryPositive;
                    break;
                case DamageType.Critical:
                    popUpType = StatsCombatPopUp.StatPopUpType.ExtraPositive;
                    break;
            }

            StatsCombatPopUp popUp = (StatsCombatPopUp)Singleton<HUDPool>.Instance.GetFromPool(4, Vector3.zero, false);
            Sprite spr = Singleton<InGameUI>.Instance.BattleHUD.GetAttackTypeIcon(attackType);
            popUp.SetIcon(spr);
            popUp.Init(pawn, (int)popUpType, string.Empty);
            if (queueIsEmpty)
            {
                StartCoroutine(ShowDelayedPopUps());
            }
            m_delayedPopUpList.Add(popUp);
        }

        public void ShowBuffPopUp(IBattlePawn pawn, StatModifierType statType, StatBuffType buffType)
        {
            string text = GetStatPopUpText(statType, buffType);
            // An empty string means the stat or buff type has no text, and then no pop-up is made.
            if (text != string.Empty)
            {
                // Any buff type other than Positive takes the Negative style; GetStatPopUpText
                // only returns text for Positive and Negative.
                StatsCombatPopUp.StatPopUpType popType = (buffType == StatBuffType.Positive) ? StatsCombatPopUp.StatPopUpType.Positive : StatsCombatPopUp.StatPopUpType.Negative;
                StatsCombatPopUp popUp = (StatsCombatPopUp)Singleton<HUDPool>.Instance.GetFromPool(4, Vector3.zero, false);
                popUp.Init(pawn, (int)popType, text);
                Sprite spr = Singleton<InGameUI>.Instance.BattleHUD.GetStatEffectIcon(statType);
                popUp.SetIcon(spr);

                if (queueIsEmpty)
                {
                    StartCoroutine(ShowDelayedPopUps());
                }

                m_delayedPopUpList.Add(popUp);
            }
        }

        public void ShowBunkEffectPopUp(IBattlePawn pawn, BunkEffectType bunkEffectType, BunkEffectPopUpType popUpType)
        {
            // Applying an effect queues a status-effect pop-up; cure, resist and immune results
            // show at once as generic text.
            if (popUpType == BunkEffectPopUpType.Apply)
            {
                BunkEffectPopUp popUp = (BunkEffectPopUp)Singleton<HUDPool>.Instance.GetFromPool(1, Vector3.zero, false);
                popUp.Init(pawn, (int)bunkEffectType, string.Empty);

                if (queueIsEmpty)
                {
                    StartCoroutine(ShowDelayedPopUps());
                }

                m_delayedPopUpList.Add(popUp);
            }
            else
            {
                GenericCombatPopUp popUp = (GenericCombatPopUp)Singleton<HUDPool>.Instance.GetFromPool(0, Vector3.zero, false);

                string text = string.Empty;
                switch (popUpType)
                {
                    case BunkEffectPopUpType.Cure:
                        text = m_curedText;
                        break;
                    case BunkEffectPopUpType.Resist:
                        text = m_resistText;
                        break;
                }

                // Example: a cure shows the cured text, a space and the effect name. Immune has no
                // prefix and shows the effect name alone.
                text += TextUtils.Translate(m_bunkEfftctId + bunkEffectType.ToString(), LocalizationType.Combat);

                popUp.Init(pawn, (int)GenericPopUpType.Overskronked, text);
                m_popUpList.Add(popUp);
                popUp.Show();
            }
        }

        IEnumerator ShowDelayedPopUps()
        {
            // Engage one frame lag to ensure if a stat pop up is where the list
            // gives priority.
            yield return null;
            // Waits for every immediately shown pop-up to finish before any queued one appears.
            while (m_popUpList.Count != 0)
            {
                yield return null;
            }

            yield return null;
            while (m_delayedPopUpList.Count > 0)
            {
                // Walks backwards so RemoveAt does not shift entries still to be visited. A pop-up
                // shown in this pass joins m_popUpList, so for each pawn the latest-queued pop-up
                // shows first and holds back the earlier ones for that pawn.
                for (int i = m_delayedPopUpList.Count - 1; i >= 0; i--)
                {
                    bool same = false;
                    CombatPopUp delayedPopUp = m_delayedPopUpList[i];
                    for (int j = 0; j < m_popUpList.Count; j++)
                    {
                        if (delayedPopUp.pawn == m_popUpList[j].pawn)
                        {
                            same = true;
                            break;
                        }
                    }

                    if (!same)
                    {
                        m_delayedPopUpList.RemoveAt(i);
                        delayedPopUp.Show();
                        m_popUpList.Add(delayedPopUp);
                    }
                }
                // Repeats once per frame until the queue is empty; held-back pop-ups retry after
                // the pop-up for their pawn is hidden.
                yield return null;
            }
        }

        public void HidePopUp(CombatPopUp popUp)
        {
            // Returns the pop-up to the pool index matching its type; a type not listed here is
            // only removed from the shown list.
            switch (popUp.popUpType)
            {
                case PopUpType.Generic:
                    Singleton<HUDPool>.Instance.ReturnToPool(0, popUp);
                    break;
                case PopUpType.BunkEffect:
                    Singleton<HUDPool>.Instance.ReturnToPool(1, popUp);
                    break;
                case PopUpType.Stats:
                    Singleton<HUDPool>.Instance.ReturnToPool(4, popUp);
                    break;
            }

            m_popUpList.Remove(popUp);
        }

        /// <summary>
        /// Returns string.Empty for any stat or buff type not handled below.
        /// </summary>
        private string GetStatPopUpText(StatModifierType statType, StatBuffType buffType)
        {
            if (buffType == StatBuffType.Negative)
            {
                switch (statType)
                {
                    case StatModifierType.Agility:
                        return m_agilityDownText;
                    case StatModifierType.BasicAttack:
                        return m_attackDownText;
                    case StatModifierType.Defence:
                        return m_defenceDownText;
                    case StatModifierType.SpecialAttack:
                        return m_specialDownText;
                    case StatModifierType.Speed:
                        return m_speedDownText;
                }
            }
            else if (buffType == StatBuffType.Positive)
            {
                switch (statType)
                {
                    case StatModifierType.Agility:
                        return m_agilityUpText;
                    case StatModifierType.BasicAttack:
                        return m_attackUpText;
                    case StatModifierType.Defence:
                        return m_defenceUpText;
                    case StatModifierType.SpecialAttack:
                        return m_specialUpText;
                    case StatModifierType.Speed:
                        return m_speedUpText;
                }
            }

            return string.Empty;
        }
    }
}
