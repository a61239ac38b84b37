/*
 * Turns an enemy pawn's table row into its level, name text, experience and dosh drops, and into a
 * set of battle behaviours. Initialize resolves the row's behaviour strings through a static
 * name-to-enum map and sorts each one into the general list, the single block slot or the single
 * items slot. It also handles two battle reactions. A hit that lands on a pawn able to make
 * shields queues a matching shield orb, which EndOfTurn adds. A team of linked pawns shares the
 * leader's dodges, health thresholds and bunk-effect VFX. SetAlarmed and the bunk-effect callback
 * swap the rival temporarily and then restore it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Sellaren.SelveNex
{
    public class AIPawnInfo : PawnInfo
    {
        /// <summary>
        /// Current target side. SetAlarmed can replace it until the bunk-effect callback restores
        /// it from m_previousRival.
        /// </summary>
        [SerializeField] ATPlayerPawn.PlayerType m_rival;
        public bool isBoss = false;
        [SerializeField] ATAIInventory m_startingInventory = null;
        [SerializeField] protected bool m_canCreateShields = false;
        [SerializeField] PawnCustomization m_pawnCustomization = null;

        ATAIInventory m_inventory = null;

        #region AI Behaviors

        private int m_expDrop;
        private int m_doshDrop;
        /// <summary>
        /// Holds the rival from before the first SetAlarmed call, and is valid only while
        /// m_rivalRestorePending is true.
        /// </summary>
        private ATPlayerPawn.PlayerType m_previousRival;
        private bool m_isAlarmed = false;
        /// <summary>
        /// Keeps repeated alarms from overwriting m_previousRival with an already alarmed rival.
        /// </summary>
        private bool m_rivalRestorePending = false;
        /// <summary>
        /// Starts empty, so a pawn with no table row builds no general behaviours on its first
        /// Initialize.
        /// </summary>
        private AICombatBehaviourTypes[] m_behaviourTypes = new AICombatBehaviourTypes[0];
        private List<AIBattleBehaviour> m_behaviours;
        private AIBattleBehaviour m_blockBehaviour;
        private AIBattleBehaviour m_itemsBehaviour;
        private AIBattleBehaviour m_alarmedBehaviour;

        private bool m_isDying = false;

        /// <summary>
        /// Static and shared by every instance. It is filled once, guarded by the static
        /// m_initialized, because adding the same enum name twice would throw.
        /// </summary>
        private static Dictionary<string, AICombatBehaviourTypes> m_aiCBMap = new Dictionary<string, AICombatBehaviourTypes>();
        #endregion

        /// <summary>
        /// Null means the pawn leads no team. Dodge, hurt, heal, position and VFX handling all
        /// check this before acting on members.
        /// </summary>
        private List<IBattlePawn> m_teamMembers = null; 

        public bool isDying { get { return m_isDying; } }

        public List<AIBattleBehaviour> behaviours { get { return m_behaviours; } }

        public AIBattleBehaviour blockBehaviour { get { return m_blockBehaviour; } }
        public AIBattleBehaviour itemsBehaviour { get { return m_itemsBehaviour; } }
        public AIBattleBehaviour alarmedBehaviour { get { return m_alarmedBehaviour; } }

        public ATAIInventory startingInventory
        {
            set
            {
                m_startingInventory = value;
            }
        }

        /// <summary>
        /// Created lazily from a copy of the starting inventory, so the serialized asset is never
        /// changed. Stays null when no starting inventory is set, and EndOfTurn then adds no
        /// shield.
        /// </summary>
        public ATAIInventory inventory
        {
            get
            {
                if(m_inventory == null && m_startingInventory != null)
                {
                    m_inventory = UnityEngine.Object.Instantiate(m_startingInventory);
                    m_inventory.Initialize(m_owner);
                }
                return m_inventory;
            }
        }

        public int doshDrop
        {
            get
            {
                return m_doshDrop;
            }
        }

        public int experience
        {
            get
            {
                return m_expDrop;
            }
        }

        /// <summary>
        /// Write-only. TryHurt reads the backing field to decide whether hits queue a shield.
        /// </summary>
        public bool canCreateShields { set { m_canCreateShields = value; } }

        /// <summary>
        /// Holds -1 when no shield is queued. Otherwise it holds an ATItemsManager.ItemsList value
        /// cast to int, chosen by TryHurt and used up by EndOfTurn.
        /// </summary>
        private int m_shieldToApplyAtTheEEndOfTurn = -1;

        public bool isAlarmed { get { return m_isAlarmed; } }

        public List<IBattlePawn> teamMembers { get { return m_teamMembers; } }

        public ATPlayerPawn.PlayerType rival { get { return m_rival; } }

        private static bool m_initialized = false;

        /// <summary>
        /// Setting the ID also derives the elemental attack type from it, so both always change
        /// together.
        /// </summary>
        public void SetID(string id)
        {
            m_ID = id;
            elementalAttackType = AbilityAction.GetElementalAttackTypeFromID(id);
        }

        /// <summary>
        /// Builds the map by parsing each enum name back to its value. Table behaviour strings must
        /// therefore match enum names exactly.
        /// </summary>
        private void InitializeEnumMap()
        {
            string[] enumNames = Enum.GetNames(typeof(AICombatBehaviourTypes));
            for(int i = 0; i < enumNames.Length; ++i)
            {
                m_aiCBMap.Add(enumNames[i], (AICombatBehaviourTypes)Enum.Parse(typeof(AICombatBehaviourTypes), enumNames[i]));
            }
            m_initialized = true;
        }

        protected override void Awake()
        {
            base.Awake();

            // A customization whose ID differs from the serialized one wins, and its ID becomes
            // this pawn's ID before Initialize looks up the table row.
            if(m_pawnCustomization != null && m_pawnCustomization.ID != m_ID)
            {
                SetID(m_pawnCustomization.ID);
            }
        }

        public override void Initialize(IBattlePawn owner)
        {
            // We initialize the ai pawn info first. 
            // Don't know if this is preferable because the base initialize sets the pawn customization. 

            // Init AIPawnInfo stuff
            m_isHero = false;
            // The owner is stored before base.Initialize and the behaviour constructors below,
            // which all receive m_owner.
            m_owner = owner;

            if(m_pawnCustomization != null)
            {
                GnomePawnCustomization gnomeCustom = m_pawnCustomization as GnomePawnCustomization;
                if(gnomeCustom != null)
                {
                    // Only the Gnome is customizable, currently.  He has both Gun Satchel and Dev Satchel.  One of the two may be active.
                    m_canUseItems = m_pawnCustomization.satchel != null && m_pawnCustomization.satchel.activeSelf;
                }
                m_canUseItems = m_pawnCustomization.satchel != null && m_pawnCustomization.satchel.activeSelf;
            }

            //Now Start the base initialize
            base.Initialize(owner);

            // Init the Pawn info
            Google2u.EntitiesRow entity = Google2u.Entities.Instance.GetRow(m_ID);

            if (entity != null)
            {
                SetLevel(entity.level);

                m_charNameTID = entity.name;
                m_charTipTID = entity.tip;
                m_charGroupTID = entity.group;

                m_expDrop = entity.EXP_Enemy;
                m_doshDrop = entity.Dosh_Drop;

                // The first instance that reaches a table row fills the shared map. Later
                // instances reuse it.
                if (!m_initialized)
                {
                    InitializeEnumMap();
                }

                // Init the ai behavior
                int behaviourAmount = entity.Behaviour.Count;
                List<AICombatBehaviourTypes> behaviourTypes = new List<AICombatBehaviourTypes>(behaviourAmount);

                for(int j = 0; j < behaviourAmount; ++j)
                {
                    // A behaviour string missing from the map makes the Dictionary indexer throw
                    // KeyNotFoundException.
                    behaviourTypes.Add(m_aiCBMap[entity.Behaviour[j]]);
                }

                // The array is kept across calls. A later Initialize with no row rebuilds
                // behaviours from it.
                m_behaviourTypes = behaviourTypes.ToArray();
            }

            // When the row is missing, m_behaviourTypes keeps whatever value it held before, and
            // on a first initialize it is empty.
            m_behaviours = new List<AIBattleBehaviour>(m_behaviourTypes.Length);
            // General behaviours are appended in table order, while the block and items slots hold
            // one value each. With a row listing Guarded and then PowerMaker, m_blockBehaviour
            // ends as PowerMaker.
            for(int behaviourIndex = m_behaviourTypes.Length, i = 0; i < behaviourIndex; ++i)
            {
                switch(m_behaviourTypes[i])
                {
                    case AICombatBehaviourTypes.Normal:
                        {
                            m_behaviours.Add(new AIBattleBehaviour_Basic(m_owner));
                        }
                        break;

                    case AICombatBehaviourTypes.Opportunist:
                        {
                            m_behaviours.Add(new AIBattleBehaviour_Opportunist(m_owner));
                        }
                        break;

                    case AICombatBehaviourTypes.Retaliater:
                        {
                            m_behaviours.Add(new AIBattleBehaviour_Retaliater(m_owner, AICombatBehaviourTypes.Retaliater));
                        }
                        break;

                    case AICombatBehaviourTypes.Avenger:
                        {
                            m_behaviours.Add(new AIBattleBehaviour_Avenger(m_owner));
                        }
                        break;

                    case AICombatBehaviourTypes.PowerMaker:
                        {
                            m_blockBehaviour = new AIBattleBehaviour_PowerMaker(m_owner);
                        }
                        break;

                    case AICombatBehaviourTypes.Guarded:
                        {
                            m_blockBehaviour = new AIBattleBehaviour_Guarded(m_owner);
                        }
                        break;

                    case AICombatBehaviourTypes.SelfishBooster: // We may have different inventories for all these item boosters. 
                    case AICombatBehaviourTypes.PartyBooster:
                    case AICombatBehaviourTypes.BossBooster:
                        {
                            m_itemsBehaviour = new AIBattleBehaviour_Inventory(m_owner, m_behaviourTypes[i]); 
                        }
                        break;

                    // Like any type not named in this switch, this case creates nothing here.
                    case AICombatBehaviourTypes.ExtendInputWindow: // This should already be in the behaviour queue. Or it might be in a legend behaviour
                        break;
                }
            }

            // Pawns that can block always get a block behaviour.
            if(canBlock && m_blockBehaviour == null)
            {
                m_blockBehaviour = new AIBattleBehaviour_Guarded(m_owner);
            }

            if(m_canUseItems)
            {
                // When the battle has a boss, the BossBooster behaviour replaces any items
                // behaviour the table chose.
                if(SelveNexGame.ATInstance.battleController.boss != null)
                {
                    m_itemsBehaviour = new AIBattleBehaviour_Inventory(m_owner, AICombatBehaviourTypes.BossBooster);
                }

                // Without a boss and with no booster in the table, the pawn falls back to
                // SelfishBooster, so an item-using pawn always has an items behaviour.
                if(m_itemsBehaviour == null)
                {
                    // Circuit Sisters are unique because they are just an AI Pawn info. ItemsBehaviour needs to be assigned
                    m_itemsBehaviour = new AIBattleBehaviour_Inventory(m_owner, AICombatBehaviourTypes.SelfishBooster); 
                }
            }

            // I don't think we need a bunch of grudge behaviors. 
            m_alarmedBehaviour = new AIBattleBehaviour_Grudge(m_owner);
        }

        /// <summary>
        /// Creates the list on first use. Every special ability of the added pawn has its cost set
        /// to 0. The same pawn can be added twice.
        /// </summary>
        public void AddTeamMember(IBattlePawn pawn)
        {
            if(m_teamMembers == null)
            {
                m_teamMembers = new List<IBattlePawn>(2);
            }

            m_teamMembers.Add(pawn);

            for(int skillIndex = 0; skillIndex < pawn.battleActions.specialAbilities.Count; ++skillIndex)
            {
                pawn.battleActions.specialAbilities[skillIndex].cost = 0;
            }
        }

        public override void DoUpdate()
        {
            base.DoUpdate();

            // Adds each member's neck position onto m_position and divides by members + 1. With
            // two members the result is the mean of m_position and both necks, and its height is
            // then pinned to this transform's y.
            if(m_teamMembers != null)
            {
                for(int memberIndex = 0; memberIndex < m_teamMembers.Count; ++memberIndex)
                {
                    m_position += m_teamMembers[memberIndex].info.neck.position;
                }

                m_position /= m_teamMembers.Count + 1;
                m_position.y = transform.position.y;
            }
        }

        public override DamageType TryHurt(AbilityAction ability)
        {
            DamageType dmgType = base.TryHurt(ability);
            // A shield is queued only when damage actually landed and the pawn survived it.
            if(m_canCreateShields && dmgType != DamageType.None && isAlive)
            {
                // The queue is cleared first, so the last qualifying hit of a turn decides the
                // shield. A hit of an attack type not listed below cancels an earlier choice.
                m_shieldToApplyAtTheEEndOfTurn = -1;

                switch(ability.type)
                {
                    case AttackType.Physical: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_ShieldOrb; } break;
                    case AttackType.Flames: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_FireShieldOrb; } break;
                    case AttackType.Ice: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_IceShieldOrb; } break;
                    case AttackType.Electro: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_ElectroShieldOrb; } break;
                    case AttackType.Jinx: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_JinxShieldOrb; } break;
                    case AttackType.Righteousness: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_RighteousnessShieldOrb; } break;
                    case AttackType.Speedy: { m_shieldToApplyAtTheEEndOfTurn = (int)ATItemsManager.ItemsList.Defence_SwiftShieldOrb; } break;
                }
            }

            return dmgType;
        }

        public override bool TryDodge(AbilityAction ability)
        {
            // A successful dodge by the leader makes every team member play its own dodge.
            if(base.TryDodge(ability))
            {
                if(m_teamMembers != null)
                {
                    for(int memberIndex = 0; memberIndex < m_teamMembers.Count; ++memberIndex)
                    {
                        m_teamMembers[memberIndex].bsm.Dodge();
                    }
                }                    
                return true;
            }
            return false;
        }

        public override void EndBattle(bool victory)
        {
            base.EndBattle(victory);

            if(m_teamMembers != null)
            {
                m_teamMembers.Clear();
            }
        }

        protected override void Hurt(IBattlePawn instigator, int damage, DamageType damageType = DamageType.Normal)
        {
            // The check uses health after this hit, before base.Hurt applies it. With maxHealth
            // 100, currentHealth 60 and damage 15, the result of 45 is below 50, so every member
            // drops to 0 health and each bunk effect stops its VFX at that member's index.
            if(m_teamMembers != null && (currentHealth - damage) < (maxHealth / 2))
            {
                for(int memberIndex = 0; memberIndex < m_teamMembers.Count; ++memberIndex)
                {
                    m_teamMembers[memberIndex].info.currentHealth = 0;
                    for(int bunkEffectsIndex = 0; bunkEffectsIndex < m_bunkEffects.Count; ++bunkEffectsIndex)
                    {
                        m_bunkEffects[bunkEffectsIndex].StopVFX(memberIndex);
                    }
                }
            }

            base.Hurt(instigator, damage, damageType);
        }

        internal override void Heal(IBattlePawn instigator, int healAmount, bool revive)
        {
            // Health is captured before healing so that only an upward crossing of half health is
            // detected.
            float prevHealth = currentHealth;

            base.Heal(instigator, healAmount, revive);

            // With maxHealth 100, a heal from 40 to 55 crosses the 50 mark, so each member is
            // healed by 100 with revive. A heal from 55 to 70 triggers nothing.
            if(m_teamMembers != null && prevHealth < maxHealth * 0.5f && currentHealth >= maxHealth * 0.5f)
            {
                for(int memberIndex = 0; memberIndex < m_teamMembers.Count; ++memberIndex)
                {
                    m_teamMembers[memberIndex].info.Heal(instigator, 100, true);
                }
            }
        }

        public void SetAlarmed(ATPlayerPawn.PlayerType playerType)
        {
            // Removing the handler before adding it keeps exactly one subscription, however many
            // times the pawn is alarmed.
            OnBunkEffectsRemoved -= AIPawnInfo_OnBunkEffectsRemoved;
            OnBunkEffectsRemoved += AIPawnInfo_OnBunkEffectsRemoved;
            if(!m_rivalRestorePending)
            {
                m_previousRival = m_rival;
                m_rivalRestorePending = true;
            }
            m_rival = playerType;
            m_isAlarmed = true;
        }

        /// <summary>
        /// Runs once per alarm because it unsubscribes itself. The alarm flag is cleared only when
        /// FlipOut is among the removed effects, but the rival is restored for any removal.
        /// </summary>
        private void AIPawnInfo_OnBunkEffectsRemoved(BunkEffectType bunkEffects)
        {
            OnBunkEffectsRemoved -= AIPawnInfo_OnBunkEffectsRemoved;

            if((bunkEffects & BunkEffectType.FlipOut) == BunkEffectType.FlipOut)
            {
                m_isAlarmed = false;
            }

            m_rival = m_previousRival;
            m_rivalRestorePending = false;
        }

        public override void StartBunkEffect()
        {
            // Index 0 is read directly, so a non-null team list must hold at least one member
            // here. The leader goes first in the array and the members follow in list order. Only
            // the most recently added bunk effect plays across the whole team.
            if(m_teamMembers != null && m_teamMembers[0].isAlive)
            {
                int membersCount = m_teamMembers.Count+ 1;
                PawnInfo[] teamPawns = new PawnInfo[membersCount];
                teamPawns[0] = this;
                for(int memberIndex = 0; memberIndex < m_teamMembers.Count; ++memberIndex)
                {
                    teamPawns[memberIndex + 1] = m_teamMembers[memberIndex].info;
                }

                m_bunkEffects[m_bunkEffects.Count - 1].PlayVFX(teamPawns);
            }
            else
            {
                base.StartBunkEffect();
            }
        }

        private void SetIsDying(int startDying)
        {
            // Maps 1 to true and every other value to false.
            m_isDying = startDying == 1 ? true : false;
        }

        public override void EndOfTurn()
        {
            base.EndOfTurn();

            if(isAlive && m_shieldToApplyAtTheEEndOfTurn >= 0)
            {
                ATDefenceItem sheildItem = Singleton<ATItemsManager>.Instance.GetItemInfo(m_shieldToApplyAtTheEEndOfTurn) as ATDefenceItem;
                // A shield is added only when the queued item is a defence item, an inventory
                // exists and the combined flags of the item's effect and Inspiratopn are not
                // already active. The pawn is then given Inspiratopn and registered with the
                // battle controller as the shielding pawn.
                if(sheildItem != null && inventory != null && !CheckItemEffect(sheildItem.itemEffectType | ItemEffectType.Inspiratopn))
                {
                    inventory.AddItem(m_shieldToApplyAtTheEEndOfTurn);
                    ApplyItemEffect(m_owner, ItemEffectType.Inspiratopn, 1, 0, BunkEffectType.All, AttackType.None);
                    SelveNexGame.ATInstance.battleController.SetShieldingPawn(m_owner);
                }
            }
            // Cleared whether or not a shield was added, so a queued shield never carries into a
            // later turn.
            m_shieldToApplyAtTheEEndOfTurn = -1;
        }
    }
}
