/*
 * Builds the set of battle actions one pawn can choose from and tracks which one is selected.
 * Initialize must run first: it reads the owner's info flags, team and player type to create the
 * defence, flee, item, basic, special and (for player pawns) ultimate actions. StartBattle then
 * forwards to each action, and StartNewTurn resets the item action. GetAction and
 * TrySetBattleAction turn an action type and optional index into one of those instances. Callers
 * share currentAction and prevAction, and each selection attempt saves the old choice so
 * SetPreviousAction can step back once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Sellaren.SelveNex
{
    public class BattleActionList
    {
        public FleeAction fleeAction
        {
            get { return this.m_fleeAction; }
        }


        public DefenceAction defendAction
        {
            get { return this.m_defendAction; }
        }


        public AbilityAction basicAbility
        {
            get { return this.m_basicAbility; }
        }


        public List<BattleAction> specialAbilities
        {
            get { return this.m_specialAbilities; }
        }


        public UltimateAbilityAction ultimateAbility
        {
            get { return this.m_ultimateAbility; }
        }


        public UseItemAction useItemAction
        {
            get { return this.m_useItemAction; }
        }


        /// <summary>
        /// Returns the root menu entry, not an element of specialAbilities.
        /// </summary>
        public BattleAction specialAbility
        {
            get { return this.m_specialAbilityRoot; }
        }


        BasicAbilityAction m_basicAbility;
        DefenceAction m_defendAction;
        FleeAction m_fleeAction;
        UseItemAction m_useItemAction;
        /// <summary>
        /// Initialize replaces this list, so this initial list only exists before Initialize runs.
        /// </summary>
        List<BattleAction> m_specialAbilities = new List<BattleAction>(3);
        UltimateAbilityAction m_ultimateAbility;
        /// <summary>
        /// Only created for player-team owners. GetAction and TrySetBattleAction return it when
        /// SpecialAbility is requested with a negative index.
        /// </summary>
        BattleAction m_specialAbilityRoot;
        /// <summary>
        /// SubAbility lookups cast this to PlayerSpecialAbilityAction, so it must hold a player
        /// special ability before a SubAbility is requested.
        /// </summary>
        public BattleAction currentAction;
        public BattleAction prevAction;


        /// <summary>
        /// Suffixes for ability names and row IDs. Player pawns use the first three, and enemies
        /// use up to all four.
        /// </summary>
        static string[] s_abilityStrings = new string[] { "Ability1", "Ability2", "Ability3", "Ability4" };
        /// <summary>
        /// Filled on the first GetAbilitiesList call, mapping each enum name to its value.
        /// </summary>
        static Dictionary<string, AbilitiesList> s_abilitiesListMap;
        /// <summary>
        /// Looks up the enum by exact name through the cached map. A name that is not in the enum
        /// makes the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public static AbilitiesList GetAbilitiesList( string abilitiesListStr )
        {
            if (s_abilitiesListMap == null)
            {
                var names = Enum.GetValues( typeof( AbilitiesList ) );
                var numNames = names.Length;
                s_abilitiesListMap = new Dictionary<string, AbilitiesList>(numNames);
                for (int i = 0; i < numNames; ++i)
                {
                    s_abilitiesListMap.Add( names.GetValue( i ).ToString(), (AbilitiesList)names.GetValue( i ) );
                }
            }
            return s_abilitiesListMap[abilitiesListStr];
        }


        public void Initialize( IBattlePawn owner )
        {
            m_useItemAction = null;
            m_defendAction = null;
            // A fresh list keeps a repeated Initialize from adding to the previous special
            // abilities.
            m_specialAbilities = new List<BattleAction>( 3 );

            // Defence is a block when the owner can block; otherwise Marceline gets health regen
            // and BMO gets AP regen. Any other owner keeps a null defence action.
            if (owner.info.canBlock)
            {
                m_defendAction = new BlockAction( owner );
            }
            else
            {
                var abstractPlayerPawn = owner as ATPlayerPawn;
                if ((abstractPlayerPawn != null) &&
                    (abstractPlayerPawn.playerType == ATPlayerPawn.PlayerType.Marceline))
                {
                    m_defendAction = new HealthRegenAction( owner );
                }
                else if ((abstractPlayerPawn != null) &&
                    (abstractPlayerPawn.playerType == ATPlayerPawn.PlayerType.BMO))
                {
                    m_defendAction = new APRegenAction( owner );
                }
            }

            if (owner.info.canFlee)
            {
                m_fleeAction = new FleeAction( owner );
            }

            if (owner.info.canUseItems)
            {
                m_useItemAction = new UseItemAction( owner );
            }

            // The basic ability is created for every owner, whatever its info flags say.
            m_basicAbility = new BasicAbilityAction( owner );


            // Player owners get the root entry, exactly three player special abilities and an
            // ultimate. The cast to ATPlayerPawn requires player-team owners to be of that type.
            if (owner.team == Team.Player)
            {
                m_specialAbilityRoot = new BattleAction( owner, BattleActionType.SpecialAbility, "SpecialAbilityRoot", "TID_Combat_Menu_Main_Special" );

                for (int i = 0; i < 3; i++)
                {
                    m_specialAbilities.Add( new PlayerSpecialAbilityAction( owner, s_abilityStrings[i], ( ( owner as ATPlayerPawn ).playerType ) ) );
                }

                m_ultimateAbility = new UltimateAbilityAction( owner );
            }
            else
            {
                // Enemy row IDs join the owner ID and suffix, e.g. "X_Ability1". The loop stops at
                // the first missing row, so if X_Ability3 is absent only two abilities are added,
                // even when X_Ability4 exists.
                for (int i = 0, count = s_abilityStrings.Length; i < count; ++i)
                {
                    var id = owner.info.ID + "_" + s_abilityStrings[i];

                    if (!Google2u.Abilities.Instance.HasRow( id ))
                    {
                        break;
                    }

                    m_specialAbilities.Add( new SpecialAbilityAction( owner, s_abilityStrings[i], AbilitiesList.Player ) );
                }
            }
        }


        /// <summary>
        /// Calls every action without null checks, so it expects the full set a player-team owner
        /// gets. It also starts the three sub-abilities of each special ability through a
        /// PlayerSpecialAbilityAction cast.
        /// </summary>
        public void StartBattle()
        {
            m_basicAbility.StartBattle();
            m_defendAction.StartBattle();
            m_useItemAction.StartBattle();
            m_fleeAction.StartBattle();

            m_ultimateAbility.StartBattle();

            m_specialAbilityRoot.StartBattle();

            for (int i = 0; i < m_specialAbilities.Count; i++)
            {
                m_specialAbilities[i].StartBattle();
                for (int j = 0; j < 3; j++)
                {
                    ( m_specialAbilities[i] as PlayerSpecialAbilityAction ).subAbilities[j].StartBattle();
                }
            }
        }


        public void StartNewTurn()
        {
            // Null when the owner cannot use items, so this is skipped.
            if (m_useItemAction != null)
            {
                m_useItemAction.Reset();
            }
        }


        /// <summary>
        /// Resolves an action without selecting it or checking availability. SubAbility with a
        /// negative index, or an unlisted type, returns null.
        /// </summary>
        public BattleAction GetAction( BattleActionType actionType, int index = -1 )
        {
            switch (actionType)
            {
                case BattleActionType.BasicAbility: return m_basicAbility;
                case BattleActionType.SpecialAbility: return ( index >= 0 ) ? m_specialAbilities[index] : m_specialAbilityRoot;
                case BattleActionType.SubAbility: if (index >= 0) { return ( currentAction as PlayerSpecialAbilityAction ).subAbilities[index]; } break;
                case BattleActionType.UltimateAbility: return m_ultimateAbility;
                case BattleActionType.Flee: return m_fleeAction;
                case BattleActionType.UseItem: return m_useItemAction;
                case BattleActionType.Defence: return m_defendAction;
            }

            return null;
        }


        /// <summary>
        /// Takes the first special ability, in list order, that agrees to be pre-selected.
        /// prevAction is not updated here.
        /// </summary>
        public bool PreSelectAction()
        {
            for (int i = 0; i < m_specialAbilities.Count; i++)
            {
                if (m_specialAbilities[i].PreSelectAction())
                {
                    currentAction = m_specialAbilities[i];
                    return true;
                }
            }
            return false;
        }


        public bool TrySetBattleAction( BattleActionType actionType, int index = -1, bool ai = false )
        {
            BattleAction targetAction = null;

            // Saved before the attempt, so after a failed attempt prevAction equals the unchanged
            // currentAction.
            prevAction = currentAction;
            switch (actionType)
            {
                case BattleActionType.BasicAbility: targetAction = m_basicAbility; break;
                case BattleActionType.SpecialAbility: targetAction = ( index >= 0 ) ? m_specialAbilities[index] : m_specialAbilityRoot; break;
                case BattleActionType.SubAbility: if (index >= 0) { targetAction = ( currentAction as PlayerSpecialAbilityAction ).subAbilities[index]; } break;
                case BattleActionType.UltimateAbility: targetAction = m_ultimateAbility; break;
                case BattleActionType.Flee: targetAction = m_fleeAction; break;
                // Accepted only when an item action exists and either no item is chosen yet or the
                // chosen item is available.
                case BattleActionType.UseItem: if ((m_useItemAction != null) && ((m_useItemAction.item == null) || (m_useItemAction.item.isAvailable)) )
                    {
                        targetAction = m_useItemAction;
                    } break;
                case BattleActionType.Defence: targetAction = m_defendAction; break;
            }

            // A null target, such as a negative SubAbility index or a missing item action, counts
            // as a failed selection.
            bool result = ( targetAction == null ) ? false : ( targetAction.isAvailable && !targetAction.isBlocked );

            if (result)
            {
                currentAction = targetAction;
                // With ai set, both the selection sound and the error sound are suppressed.
                if (!ai)
                {
                    Fabric.EventManager.Instance.PostEvent( currentAction.abilitySelectedSndvent, Fabric.EventAction.PlaySound, currentAction.owner.go );
                }
            }
            else if (!ai)
            {
                Singleton<InGameUI>.Instance.BattleHUD.PlayErrorSound();
            }
            return result;
        }


        /// <summary>
        /// Goes back only one level: calling it twice leaves currentAction on the same saved
        /// action.
        /// </summary>
        public void SetPreviousAction()
        {
            currentAction = prevAction;
        }
    }
}
