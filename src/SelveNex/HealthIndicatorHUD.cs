/*
 * Shows a battle pawn's health as a row of pooled heart icons plus current/max text and a shadow
 * copy of that text. StartBattle subscribes to the owner's hurt and heal events, builds one heart
 * per total heart with fills taken from the owner's info, and registers for late update. EndBattle
 * reverses those steps and returns the hearts to the pool. In between, OnHurt and OnHeal refill
 * the hearts from heartsLeft and healthRemainder, and DoLateUpdate sets each heart's world z to
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Sellaren.SelveNex {
    public class HealthIndicatorHUD : BaseObject, ILateUpdateObject {

        [SerializeField]
        TextMeshProUGUI m_text = null;
        [SerializeField]
        TextMeshProUGUI m_shadow = null;

        IBattlePawn m_owner;

        List<Heart> m_hearts;

        int m_heartsCount;

        protected override void Awake() {
            base.Awake();

            // The owner is taken from the same GameObject, and SetBattlePawn can replace it later.
            m_owner = GetComponent<IBattlePawn>();

            // The component stays disabled until StartBattle enables it.
            enabled = false;
        }

        #region Delegates
        public void StartBattle() {

            enabled = true;
            m_owner.OnHurt += OnHurt;
            m_owner.OnHeal += OnHeal;

            m_heartsCount = m_owner.info.totalHearts;
            m_hearts = new List<Heart>(m_heartsCount);

            for (int i = 0; i < m_heartsCount; ++i) {
                Heart newHeart = (Heart)Singleton<HUDPool>.Instance.GetFromPool((int)HUDPool.ObjectType.PlayerHeartIcon, Vector3.zero);
                // Example with 5 total hearts, 3 hearts left and a remainder of 0.4: hearts 0 and
                // 1 are full, heart 2 is at 0.4, and hearts 3 and 4 are empty.
                if (i < m_owner.info.heartsLeft - 1) {
                    newHeart.SetFillAmount(1);
                }
                else if (i == m_owner.info.heartsLeft - 1) {
                    newHeart.SetFillAmount(m_owner.info.healthRemainder);
                }
                else {
                    newHeart.SetFillAmount(0);
                }

                newHeart.transform.SetParent(transform);
                newHeart.transform.localScale = Vector3.one;

                m_hearts.Add(newHeart);
            }

            UpdateText();

            // This registration is paired with the unregister in EndBattle.
            Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);
        }
        public void EndBattle() {
            if (m_owner != null) {
                m_owner.OnHurt -= OnHurt;
                m_owner.OnHeal -= OnHeal;
            }
            Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);

            enabled = false;

            if (m_hearts != null) {
                for (int i = m_hearts.Count - 1; i >= 0; --i) {
                    m_hearts[i].ReturnToPool();
                }
                m_hearts.Clear();
            }
        }
        public void DoLateUpdate() {
            for (int i = 0; i < m_hearts.Count; ++i) {
                Vector3 pos = m_hearts[i].transform.position;
                pos.z = 0.0f;
                m_hearts[i].transform.position = pos;
            }
        }

        #endregion

        void OnHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType) {
            int newHearts = m_owner.info.heartsLeft;

            // Example with 5 hearts and 2 left: indices 4, 3 and 2 are emptied, then heart 1 plays
            // its hit animation and takes the remainder. With 0 left, all five hearts are emptied
            // and no hit animation plays.
            int heartsToDisable = m_heartsCount - newHearts;
            if (heartsToDisable != 0) {
                for (int i = m_heartsCount - 1; i >= m_heartsCount - heartsToDisable; --i) {
                    m_hearts[i].SetFillAmount(0);
                }
            }
            if (newHearts > 0) {
                m_hearts[newHearts - 1].GotHit();
                m_hearts[newHearts - 1].SetFillAmount(m_owner.info.healthRemainder);
            }

            UpdateText();
        }
        void OnHeal(IBattlePawn instigator, IBattlePawn pawn, int healAmount, bool revive) {

            // heartsLeft is expected to be at least 1 here, because the last filled heart is
            // indexed at heartsLeft - 1. Hearts above that index keep their current fill.
            int filledHearts = m_owner.info.heartsLeft - 1;
            for (int i = 0; i < filledHearts; ++i) {
                m_hearts[i].SetFillAmount(1);
            }
            m_hearts[filledHearts].SetFillAmount(m_owner.info.healthRemainder);

            UpdateText();
        }

        void UpdateText() {
            // Produces text such as "37/50", written to both the label and its shadow.
            string s = m_owner.info.currentHealth + "/" + m_owner.info.maxHealth;
            m_text.text = s;
            m_shadow.text = s;
        }

        public void SetBattlePawn(IBattlePawn owner) {
            m_owner = owner;
        }

        /// <summary>
        /// Returns true whenever an owner is set; EndBattle does not clear the owner.
        /// </summary>
        public bool IsInCurrentBattle() {
            return m_owner != null;
        }
    }
}
