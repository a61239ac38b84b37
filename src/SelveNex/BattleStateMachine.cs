/*
 * BattleStateMachine drives a battle pawn's animation through the Idle, PickAbility, ChooseTarget,
 * ExecuteAction and KnockedOut states, turning battle events into Animator parameters. Awake
 * resolves the animator and the owning pawn. OnEnable subscribes to the watched pawn's hurt and
 * bunk-effect events, the owner's heal event and the controller's state changes, and OnDisable
 * removes those subscriptions. The watched pawn is normally the owner but can be redirected with
 * SetPawn. Actions enter through ExecuteAction and leave through EndAction, while a rotation
 * coroutine turns the pawn toward hostile targets and later back to its stored look direction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Sellaren.SelveNex
{
    public class BattleStateMachine : StateMachine
    {
        public enum States
        {
            Idle,
            PickAbility,
            ChooseTarget,
            ExecuteAction,
            KnockedOut,
        }

        /// <summary>
        /// Parameter names are hashed once per instance, so animator calls during battle avoid
        /// string lookups.
        /// </summary>
        protected int m_randomOffsetID = Animator.StringToHash("AnimationOffset");
        protected int m_animBlockID = Animator.StringToHash("IsBlocking");
        protected int m_animFlinchID = Animator.StringToHash("Flinch");
        protected int m_animKnockOutID = Animator.StringToHash("KnockOut");
        protected int m_animIsKnockedOutID = Animator.StringToHash("IsKnockedOut");
        protected int m_animDodgeID = Animator.StringToHash("Dodge");
        protected int m_bunkEffectID = Animator.StringToHash("BunkEffect");
        protected int m_setBunkEffectID = Animator.StringToHash("ApplyBunkEffect");

        protected int m_animUseItemSelfID = Animator.StringToHash("UseItem_Self");
        protected int m_animUseItemAllyID = Animator.StringToHash("UseItem_Ally");
        protected int m_animUseItemEnemyID = Animator.StringToHash("UseItem_Enemy");
        protected int m_animHitStrengthID = Animator.StringToHash("HitStrength");

        protected int m_chargingID = Animator.StringToHash("IsCharging");

        protected BattleController m_battleController;
        protected IBattlePawn m_pawn;
        /// <summary>
        /// m_owner is the pawn on this GameObject; m_pawn is the pawn whose damage and bunk effects
        /// are followed, and it defaults to the owner in Awake.
        /// </summary>
        protected IBattlePawn m_owner;
        [SerializeField] internal Animator m_animator;

        protected Vector3 m_lookDirection;
        protected BattleAction m_currentAction;
        /// <summary>
        /// Bit index of the latest bunk effect, or -1 when there is none; it is written to the
        /// animator's BunkEffect integer.
        /// </summary>
        protected int m_currentBunkEffct;
        protected bool m_isBlocking;
        protected bool m_isCharging;
        protected ATWeapon m_currentWeapon;
        /// <summary>
        /// Setting true on an enemy also shows a Blocking pop-up; setting false only clears the
        /// animator bool.
        /// </summary>
        public bool isBlocking
        {
            get { return m_isBlocking; }
            set
            {
                m_isBlocking = value;
                m_animator.SetBool(m_animBlockID, value);
                if (value && m_owner.team == Team.Enemy)
                {
                    Singleton<CombatPopUpManager>.Instance.ShowPopUp(m_owner, GenericPopUpType.Blocking);
                }
            }
        }

        public bool isCharging
        {
            get { return m_isCharging; }
            set
            {
                m_isCharging = value;
                m_animator.SetBool(m_chargingID, m_isCharging);
            }
        }

        public Animator animator { get { return m_animator; } }

        /// <summary>
        /// True only when SetPawn pointed this machine at a pawn other than its owner.
        /// </summary>
        public bool isFriend => (m_pawn != m_owner);

        public void SetPawn(IBattlePawn pawn)
        {
            m_pawn = pawn;
        }

        protected override void Awake()
        {
            base.Awake();
            // A serialized animator takes priority; otherwise the one on the same GameObject is
            // used.
            if (m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }
            InitializeStates<States>();
            m_owner = GetComponent<IBattlePawn>();
            // Keeps a pawn assigned through SetPawn before Awake ran.
            if (m_pawn == null)
            {
                m_pawn = m_owner;
            }
        }

        public override void DoUpdate()
        {
            SMUpdate();
        }

        protected virtual void HandleDamage(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            // Checks the owner's life but compares the damage with the hurt pawn's health per
            // heart: with 100 per heart, 120 damage gives hit strength 1, 60 gives 0.5, and 50
            // gives 0 because the comparison is strict.
            if (m_owner.info.isAlive)
            {
                m_animator.SetTrigger(m_animFlinchID);
                if (damage > pawn.info.battleHealthPerHeart)
                {
                    m_animator.SetFloat(m_animHitStrengthID, 1f);
                }
                else if (damage > pawn.info.battleHealthPerHeart / 2f)
                {
                    m_animator.SetFloat(m_animHitStrengthID, 0.5f);
                }
                else
                {
                    m_animator.SetFloat(m_animHitStrengthID, 0f);
                }
            }
            else
            {
                // A hit that leaves the owner dead skips the flinch and goes straight to
                // KnockedOut.
                currentState = States.KnockedOut;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // OnHurt and OnHeal are subscribed here and removed in OnDisable.
            m_pawn.OnHurt += HandleDamage;
            m_owner.OnHeal += Revive;
            m_pawn.info.OnBunkEffectsChanged += UpdateBunkEffects;
            // Reset to -1 so Idle does not show an effect from an earlier battle.
            m_currentBunkEffct = -1;
            m_lookDirection = transform.forward;
            if (!m_battleController)
            {
                m_battleController = SelveNexGame.ATInstance.battleController;
            }
            m_battleController.OnBattleStateChanged += OnBattleStateChanged;

            // An enemy faces the arena marker at its slot index rather than its current forward,
            // so that index must be valid in enemiesPositions.
            if(m_owner.team == Team.Enemy && m_owner.battlePosition != null)
            {
                m_lookDirection = m_battleController.currentArena.enemiesPositions[m_owner.battlePosition.index].transform.forward;
            }
        }

        public void ResetDirection()
        {
            m_lookDirection = transform.forward;
        }

        protected override void OnDisable()
        {
            // Cleared through the setters so the animator bools are reset before the events are
            // unhooked.
            if (isBlocking)
            {
                isBlocking = false;
            }
            if (isCharging)
            {
                isCharging = false;
            }
            base.OnDisable();
            m_pawn.OnHurt -= HandleDamage;
            m_owner.OnHeal -= Revive;
            m_pawn.info.OnBunkEffectsChanged -= UpdateBunkEffects;
            if (m_battleController)
            {
                m_battleController.OnBattleStateChanged -= OnBattleStateChanged;
            }
        }

        /// <summary>
        /// Only a heal flagged as a revive lifts the knocked-out pose; the state machine's current
        /// state is not changed here.
        /// </summary>
        protected virtual void Revive(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive)
        {
            if (revive)
            {
                m_animator.SetBool(m_animIsKnockedOutID, false);
            }
        }

        public virtual void HandleBattleAnimationEvent(string param)
        {
            // Forwards animation events to the executor of the owner's current action, so an
            // action must be in progress when the event fires.
            m_owner.battleActions.currentAction.executor.HandleAnimationEvent(param);
        }

        private void WeaponSwoosh(float duration)
        {
            if (m_currentWeapon != null)
            {
                m_currentWeapon.Swoosh(duration);
            }
        }

        protected virtual void OnBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
        {
            // The animator keeps animating off-screen from the end of the battle intro until the
            // result screen, then goes back to culling transform updates.
            if (lastState == BattleController.States.StartBattle)
            {
                m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
            else if (newState == BattleController.States.ResultScreen)
            {
                m_animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }
            // The pawn whose turn begins at SelectAction drops its block.
            if (currentPawn == m_pawn && newState == BattleController.States.SelectAction)
            {
                if (isBlocking)
                {
                    isBlocking = false;
                }
            }
            else
            {
                if (lastState == BattleController.States.StartBattle)
                {
                    // When the intro ends, every pawn except one entering SelectAction returns to
                    // Idle or KnockedOut and turns to its look direction.
                    currentState = (m_pawn.isAlive) ? States.Idle : States.KnockedOut;
                    StartCoroutine(UpdateRotation(m_lookDirection));
                }
                else if (newState == BattleController.States.ResultScreen)
                {
                    m_currentBunkEffct = -1;
                    // This stops following effect changes once the battle is over. OnDisable also
                    // removes the subscription.
                    m_pawn.info.OnBunkEffectsChanged -= UpdateBunkEffects;
                    if (isBlocking)
                    {
                        isBlocking = false;
                    }
                }
            }
        }

        public void Dodge()
        {
            m_animator.SetTrigger(m_animDodgeID);
        }

        public void RepeatAttack() 
        {
            // Re-fires the current action's trigger, so ExecuteAction must have been called first.
            m_animator.SetTrigger(m_currentAction.animationID);
        }

        public void SetAnimationTrigger(int id)
        {
            m_animator.SetTrigger(id);
        }

        public virtual void EndAction()
        {
            // An ally summoned mid-battle has no state until its first action, which may be a
            // charge that never enters ExecuteAction.
            if (States.ExecuteAction.Equals(currentState))
            {
                currentState = States.Idle;
            }
        }

        public virtual void UpdateBunkEffects(IBattlePawn pawn, bool add, System.Collections.Generic.List<BunkEffectModifier> effects)
        {
            if (effects.Count > 0)
            {
                // Only the last effect in the list drives the animation; log base 2 turns a
                // single-bit flag into its bit index, so a value of 8 becomes 3.
                BunkEffectType bet = effects[effects.Count - 1].bunkEffectType;
                m_currentBunkEffct = (int)Mathf.Log((int)bet, 2);
                if (add)
                {
                    // blocking and charging should cancel
                    if (isBlocking && ((int)bet & 35) > 0)
                    {
                        isBlocking = false;
                    }
                    if (isCharging)
                    {
                        isCharging = false;
                    }
                    // The apply trigger fires only when effects are added; a removal only updates
                    // the integer.
                    m_animator.SetTrigger(m_setBunkEffectID);
                }
            }
            else
            {
                // An empty list means no effects remain, so the animator shows none.
                m_currentBunkEffct = -1;
            }
            m_animator.SetInteger(m_bunkEffectID, m_currentBunkEffct);
        }

        protected IEnumerator UpdateRotation(Vector3 lookDirection, bool withDelay = false)
        {
            if (withDelay)
            {
                yield return new WaitForSeconds(0.5f);
            }
            float timer = 0f;
            Quaternion initailRotation = transform.rotation;
            Quaternion targetRotation = Quaternion.LookRotation(lookDirection.normalized);
            // The turn speed comes from the current action's executor, otherwise 10, which
            // completes the turn in about a tenth of a second.
            float multiplier = (m_owner.battleActions.currentAction != null) ? m_owner.battleActions.currentAction.executor.rotationSpeed : 10f;
            while (timer < 1f)
            {
                timer += UpdateManager.deltaTime * multiplier;
                // Clamping lets the last step land exactly on the target rotation.
                timer = Mathf.Min(timer, 1f);
                transform.rotation = Quaternion.Lerp(initailRotation, targetRotation, timer);
                yield return null;
            }
        }

        public void ExecuteAction(BattleAction action, bool needsCharging)
        {
            m_currentAction = action;
            // An animationID of 0 means the action has no trigger.
            if (action.animationID != 0)
            {
                m_animator.SetTrigger(action.animationID);
            }
            // A charging action does not enter ExecuteAction, so the later EndAction leaves the
            // current state as it is.
            if (needsCharging)
            {
                isCharging = true;
            }
            else
            {
                var spell = action as AbilityAction;
                if (spell != null && spell.targetType == TargetType.Hostile)
                {
                    // Stops any rotation already running, such as the delayed turn back, so two
                    // turns do not fight; this stops every coroutine on this component.
                    StopAllCoroutines();
                    StartCoroutine(UpdateRotation(spell.targetPosition - transform.position));
                }
                currentState = States.ExecuteAction;
            }
        }

        public void UseItem(TargetType targetType)
        {
            // Other target types trigger no item animation.
            switch (targetType)
            {
                case TargetType.Hostile:
                    m_animator.SetTrigger(m_animUseItemEnemyID);
                    break;
                case TargetType.Self:
                    m_animator.SetTrigger(m_animUseItemSelfID);
                    break;
                case TargetType.Friendly:
                    m_animator.SetTrigger(m_animUseItemAllyID);
                    break;
            }
        }

        protected void Idle_EnterState()
        {
            // A random offset per pawn keeps idle animations out of step with each other.
            float random = SelveNexGame.ATInstance.random.value;
            m_animator.SetFloat(m_randomOffsetID, random);
            m_animator.SetInteger(m_bunkEffectID, m_currentBunkEffct);
        }

        protected virtual void Idle_Update()
        {
        }

        protected void KnockedOut_EnterState()
        {
            if (isBlocking)
            {
                isBlocking = false;
            }
            if (isCharging)
            {
                isCharging = false;
            }
            // If the pawn is already knocked out, nothing is re-triggered; with the AntiSkronk
            // item effect the knockout trigger still plays but the pawn does not stay in the
            // knocked-out pose.
            if (!m_animator.GetBool(m_animIsKnockedOutID))
            {
                m_animator.SetTrigger(m_animKnockOutID);
                if (!m_pawn.info.CheckItemEffect(ItemEffectType.AntiSkronk))
                {
                    m_animator.SetBool(m_animIsKnockedOutID, true);
                }
            }
        }

        protected void ExecuteAction_ExitState()
        {
            // After an action, the pawn waits 0.5 seconds and then turns back to its stored look
            // direction.
            StartCoroutine(UpdateRotation(m_lookDirection, true));
        }
    }
}
