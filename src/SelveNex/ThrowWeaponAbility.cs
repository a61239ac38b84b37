/*
 * A ranged attack that throws a pooled weapon held at the barrel. Init spawns the first weapon,
 * except grog bottles, and the SpawnWeapon animation event respawns one that grows into view.
 * ExecuteAction picks the bunk effect: grog bottles roll one of three at chance 100, other weapons
 * take it from their ATWeapon component, and in multi-pawn battles it is copied to teammates'
 * current actions. The None type draws a random weapon and renames the action when no weapon is
 * held.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class ThrowWeaponAbility : RangedAttack {
        [SerializeField] private GeneralPool.ObjectType m_weaponType;

        AttackType m_attackType;

        int m_hasWeaponAnimID = Animator.StringToHash("HasWeapon");
        string m_abilityName;
        string m_grabWeapon;

        public bool hasWeapon {
            get {
                // True while a projectile exists and its object is active.
                return m_projectile != null && m_projectile.gameObject.activeSelf;
            }
        }

        public override void Init(BattleAction action) {
            base.Init(action);

            // Grog bottles get no weapon at Init; they appear only through the SpawnWeapon event.
            if (m_weaponType != GeneralPool.ObjectType.GrogBottle)
                SpawnWeapon(true);

            // Saves the original name so ExecuteAction can switch between it and the translated
            // grab label.
            m_abilityName = m_action.name;
            m_grabWeapon = TextUtils.Translate("NME_Pirates_Pancakes", LocalizationType.Combat);
        }

        public override void ExecuteAction(EndActionCallBack endAction) {
            if (m_weaponType == GeneralPool.ObjectType.None) {
                // With no weapon in hand, the action shows the grab label instead of its own name.
                m_action.name = hasWeapon ? m_abilityName : m_grabWeapon;
            }

            base.ExecuteAction(endAction);

            // Defaults used when no ATWeapon is found: effect All at chance 0.
            BunkEffectType effect = BunkEffectType.All;
            float bunkEffectChance = 0f;
            if (m_weaponType == GeneralPool.ObjectType.GrogBottle) {
                switch(SelveNexGame.ATInstance.random.Range(0, 3)) {
                    case 0: effect = BunkEffectType.Boggled; break;
                    case 1: effect = BunkEffectType.Flumped; break;
                    case 2: effect = BunkEffectType.PooBrain; break;
                }
                // Grog bottle effects always land, since the chance is 100.
                bunkEffectChance = 100f;
            } else {
                var atWeapon = m_projectile.GetComponent<ATWeapon>();
                if (atWeapon) {
                    effect = atWeapon.bunkEffect;
                    bunkEffectChance = atWeapon.effectChance;
                }
            }

            // With more than one battling pawn, teammates' current actions receive the same effect
            // and chance.
            if (m_action.owner.info.battleCount > 1) {
                var team = (m_action.owner.info as AIPawnInfo).teamMembers;
                for (int i = 0; i < team.Count; i++) {
                    if (team[i].battleActions.currentAction != null) {
                        var action = team[i].battleActions.currentAction as AbilityAction;
                        action.bunkEffect = effect;
                        action.bunkEffectChance = bunkEffectChance;
                    }
                }
            }

            ability.bunkEffect = effect;
            ability.bunkEffectChance = bunkEffectChance;
        }

        void SpawnWeapon(bool firstTime) {
            m_poolType = (int) m_weaponType;

            if (m_weaponType == GeneralPool.ObjectType.None) {
                var atGame = SelveNexGame.ATInstance;
                // The None type swaps in a random pool type drawn from Range(8, 17) and tells the
                // animator a weapon is held.
                m_poolType = atGame.random.Range(8, 17);
                if (atGame.inGameState == InGameState.Battle && ability.owner.bsm.animator != null)
                    ability.owner.bsm.animator.SetBool(m_hasWeaponAnimID, true);
            }
            // The weapon sits at the barrel with zero local offset and rotation, with its
            // projectile component disabled, so it stays in hand until Fire.
            var bullet = Singleton<GeneralPool>.Instance.GetFromPool(m_poolType, m_barrel.position, true);
            bullet.transform.SetParent(m_barrel);
            bullet.transform.localPosition = Vector3.zero;
            bullet.transform.localRotation = Quaternion.identity;
            m_projectile = bullet.GetComponent<ATProjectile>();
            m_projectile.enabled = false;
            if (m_weaponType == GeneralPool.ObjectType.None) {
                var atWeapon = m_projectile.GetComponent<ATWeapon>();
                // The weapon data goes to both this ability and the basic ability.
                ability.weapon = atWeapon;
                ability.owner.battleActions.basicAbility.weapon = atWeapon;
            }
            // The Init spawn appears at once; event spawns grow in through ScaleUpProjectile.
            if (!firstTime)
                StartCoroutine(ScaleUpProjectile());
        }

        protected override void Fire(bool overrideBehavioiur = false) {
            // Only the first current target is thrown at.
            m_currentTarget = currentTargets[0];

            // Detached first so the thrown weapon no longer follows the barrel.
            m_projectile.transform.SetParent(null);
            if (m_weaponType == GeneralPool.ObjectType.None) {
                ability.owner.bsm.animator.SetBool(m_hasWeaponAnimID, false);
            }

            // Adds a half turn about the vertical axis to the flight rotation.
            m_projectile.SetExtraRotation(Quaternion.Euler(0f, 180f, 0f));
            m_projectile.Fire(m_currentTarget, OnTargetReached, m_targetPosition, m_angle, m_poolType, m_hitTraget);
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "SpawnWeapon": {
                    SpawnWeapon(false);
                    break;
                }
                default: base.HandleAnimationEvent(key); break;
            }
        }
    }
}
