/*
 * Shared battle vocabulary: teams, targeting, damage and defence grades, pop-up kinds, stat
 * modifiers and AI flags, plus delegates for pawn events, enemy arrival, action and target
 * selection. IBattlePawn ties these together. A pawn exposes its stats, team, position and action
 * lists, reports hurt, heal and death through events typed by the delegates here, and is the
 * argument type of many of the callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public enum Team
    {
        Player,
        Enemy
    }

    public enum TargetType
    {
        None,
        Self,
        Hostile,
        Friendly,
        HostileWide,
        FriendlyWide,
        Mixed,
        Auto,
        Melee,
        AreaOfEffect
    }

    /// <summary>
    /// Values rise from None = 0 to Critical = 5.
    /// </summary>
    public enum DamageType
    {
        None,
        VeryWeak,
        Weak,
        Normal,
        Strong,
        Critical
    }

    /// <summary>
    /// DefenceType has no None member: ExtremlyWeak is 0 and is what an unassigned field holds.
    /// </summary>
    public enum DefenceType
    {
        ExtremlyWeak,
        VeryWeak,
        Weak,
        SomeEffect,
        Strong,
        VeryStrong
    }

    public enum PopUpType
    {
        BunkEffect,
        Generic,
        Stats
    }

    public enum GenericPopUpType
    {
        Blocked,
        BlockedHit,
        Miss,
        MissEnemy,
        NoEffect,
        Overskronked,
        StandartHit,
        Charging,
        Blocking,
        Text,
        ImmuneBoggled,
        ImmuneFlipOut,
        ImmuneFlumped,
        ImmuneFreeze,
        ImmuneOverheat,
        ImmunePooBrain,
        ImmuneShocked,
        ImmuneSleepy
    }

    public enum StatBuffType
    {
        Negative,
        Neutral,
        Positive
    }

    /// <summary>
    /// None comes last at 33, so an unassigned field holds BasicAttack (0), not None, and a member
    /// added before None renumbers it.
    /// </summary>
    public enum StatModifierType
    {
        BasicAttack,
        SpecialAttack,
        Healing,
        Agility,
        Speed,
        Defence,
        PooBrainShield,
        SleepyShield,
        BoggledShield,
        ShockedShield,
        FlumpedShield,
        FlipOutShield,
        FreezeShield,
        OverheatShield,
        AllBunkEffectShield,
        PhysicalShield,
        IceShield,
        FlamesShield,
        ElectroShield,
        SpeedyShield,
        RighteousnessShield,
        JinxShield,
        AllShield,
        CheapActions,
        Skunk,
        Luck,
        ReversoDust,
        DoubleTurn,
        JamesBaxter,
        MixUpPortal,
        AntiSkronk,
        Accuracy,
        AttackGem,
        None
    }

    /// <summary>
    /// These are bit flags: Incidental is 1, Combat is 2, both together make 3, and 0, meaning
    /// neither, has no named member.
    /// </summary>
    [System.Flags]
    public enum TypeOfAI
    {
        Incidental = 1 << 0,
        Combat = 1 << 1,
    }

    /// <summary>
    /// The instigator comes first and the affected pawn second; of the three pawn handlers, only
    /// DeathHandler carries the overskronked flag that IBattlePawn.Hurt also takes.
    /// </summary>
    public delegate void DeathHandler(IBattlePawn instigator, IBattlePawn pawn, bool overskronked);
    public delegate void HurtHandler(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType);
    public delegate void HealHandler(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive);
    public delegate void EndActionCallBack();
    public delegate void EnemyAddedToBattle(IBattlePawn enemyAdded);
    public delegate void OnTargetReached(IBattlePawn target);
    public delegate void PartySpawnedHandler();
    public delegate void PawnInfoEventHandler();
    public delegate void PlayerActionSelectionArrowHandler(Vector2 inputDirection, bool show);
    public delegate void PlayerActionSelectionHandler(BattleHUD.RadialMenuIconSelection menuIndex, BattleAction action);
    /// <summary>
    /// Receives the new state before the previous one, plus currentPawn.
    /// </summary>
    public delegate void PlayerActionSelectionStateHandler(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn);
    public delegate void PlayerTargetSelectionHandler(List<IBattlePawn> targetPawns);
    /// <summary>
    /// attackType may be omitted, in which case AttackType.None is passed; the other three
    /// arguments are required.
    /// </summary>
    public delegate void StatEffectChangeHandler(bool add, StatBuffType buffType, StatModifierType modifierType, AttackType attackType = AttackType.None);

    public interface IAIAnimationHandler
    {
        void UpdateAnimations();
    }

    public interface IBattleDirector
    {
        void SelectAction(IBattlePawn battlePawn);
    }

    public interface IBattlePawn
    {
        /// <summary>
        /// Only pos and battlePosition can be set through this interface; every other property is
        /// read-only.
        /// </summary>
        BattleActionList battleActions { get; }
        PawnInfo info { get; }
        float initiative { get; }
        Team team { get; }
        Vector3 pos { get; set; }
        bool isAlive { get; }
        GameObject go { get; }
        int size { get; }
        BattlePosition battlePosition { get; set; }
        BattleStateMachine bsm { get; }
        ActionExecutor[] actionExecutors { get; }

        /// <summary>
        /// These events are typed by the handlers above, so subscribers receive an instigator and a
        /// pawn.
        /// </summary>
        event DeathHandler OnDeath;
        event HurtHandler OnHurt;
        event HealHandler OnHeal;

        void Hurt(IBattlePawn instigator, int damage, DamageType damageType, bool overskronked);
        void Heal(IBattlePawn instigator, int value, bool revive);
    }
}
