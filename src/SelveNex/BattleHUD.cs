/*
 * Drives the battle HUD. It forwards StartBattle and EndBattle to its child widgets: target and
 * action selection, action points, both attack descriptions, hero portraits and inventory. One
 * frame after a battle starts it builds hero portraits and pooled enemy health bars from the
 * battle queue, and it hands those bars back to HUDPool when told to. It also turns radial menu
 * buttons into action types or ability slot indices. Other HUD pieces use it as the lookup table
 * for attack-type, bunk effect, stat effect, gem and ability icons and colors. Awake builds the
 * mappings and resolves the error sound ID, and Start initializes the children before any battle.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class BattleHUD : BaseObject
    {
        [SerializeField]
        BattleTargetSelection m_targetSelection = null;
        [SerializeField]
        BattleActionSelection m_actionSelection = null;
        [SerializeField]
        ActionPoints m_actionPoints = null;
        [SerializeField]
        BattleAttackDescription m_attackDescription = null;
        [SerializeField]
        BattleAttackDescription m_enemiesAttackDescription = null;
        [SerializeField]
        BattleHUDCharacterPortraitList m_heroesPortraits = null;
        [SerializeField]
        BattleActionSelectionButton m_buttonPrefab = null;
        [SerializeField]
        InventoryHUD m_inventoryHUD = null;
        [SerializeField]
        CombatTutorialHUD m_tutorialHUD = null;

        /// <summary>
        /// Health bars currently taken from HUDPool, one per enemy pawn. A bar's owner is the pawn
        /// it tracks and is the key the Find calls below match on.
        /// </summary>
        List<EnemyHealth> m_enemyHealthBars = new List<EnemyHealth>(4);

        /// <summary>
        /// Guards EndBattle, so a second call does nothing until StartBattle sets this again.
        /// </summary>
        bool m_battleActive = false;

        /// <summary>
        /// Both mappings are built in Awake, and the lookups below assume Awake has run.
        /// </summary>
        Dictionary<RadialMenuIconSelection, BattleActionType> m_radialActionButtonMapping = null;
        Dictionary<RadialMenuIconSelection, int> m_radialAbilitiesButtonMapping = null;

        [Header("Bunk Effects")]
        [SerializeField]
        List<BunkEffectIcons> m_bunkEffectIcons = null;
        [Header("Subabilities")]
        [SerializeField]
        List<BattleHUDSubabilitiesIcons> m_subabilitiesIcons = null;
        [Header("Stat Effects")]
        [SerializeField]
        List<StatEffectIcons> m_statEffectIcons = null;
        [Header("Attack Gems")]
        [SerializeField]
        List<AttackTypeIcons> m_attackGemsIcons = null;
        [Header("Abilities Icons")]
        [SerializeField]
        List<AbilitiesIcons> m_marcelineIcons = null;
        [SerializeField]
        List<AbilitiesIcons> m_jakeIcons = null;
        [SerializeField]
        List<AbilitiesIcons> m_finnIcons = null;
        [SerializeField]
        List<AbilitiesIcons> m_bmoIcons = null;
        [SerializeField]
        [Space(2.0f)]
        string m_sndMenuErrorEvent = "sfx/gui/battle/gen/menu_error";
        /// <summary>
        /// Hidden in the inspector and filled in Awake from m_sndMenuErrorEvent, so the serialized
        /// value is replaced each time the object wakes.
        /// </summary>
        [SerializeField, HideInInspector]
        int m_sndMenuErrorEventID = 0;

        [SerializeField]
        Sprite m_useItemIcon = null;
        [SerializeField]
        Sprite m_specialAbilityIcon = null;
        [SerializeField]
        Sprite m_escapeIcon = null;

        public enum RadialMenuIconSelection
        {
            BUTTON_0, // -Y
            BUTTON_1, // -X
            BUTTON_2, // X
            BUTTON_3, // Y
            BUTTON_4, // -Y DOWN
            BUTTON_CENTER,
        }

        /// <summary>
        /// One entry per attack type: the icon, the tint used for the title background and the text
        /// color, read by GetAttackTypeInfo and SetAttackIconByType.
        /// </summary>
        [System.Serializable]
        public class BattleHUDSubabilitiesIcons
        {
            public AttackType type;
            public Sprite icon;
            public Color tint;
            public Color textColor;
        }

        [System.Serializable]
        public class BunkEffectIcons
        {
            public BunkEffectType type;
            public Sprite icon;
        }

        [System.Serializable]
        public class AbilitiesIcons
        {
            public BattleAbilityType abilityType;
            public Sprite icon;
        }

        [System.Serializable]
        public class StatEffectIcons
        {
            public StatModifierType type;
            public Sprite icon;
        }

        [System.Serializable]
        public class AttackTypeIcons
        {
            public AttackType type;
            public Sprite icon;
        }

        public BattleActionSelectionButton ButtonPrefab { get { return m_buttonPrefab; } }
        public CombatTutorialHUD tutorialHUD { get { return m_tutorialHUD; } }

        public ActionPoints actionPoints { get { return m_actionPoints; } }

        protected override void Awake()
        {
            base.Awake();

            // Radial menu icons to action mapping            
            m_radialActionButtonMapping = new Dictionary<RadialMenuIconSelection, BattleActionType>();
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_0, BattleActionType.Flee);
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_1, BattleActionType.SpecialAbility);
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_2, BattleActionType.BasicAbility);
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_3, BattleActionType.UseItem);
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_4, BattleActionType.Defence);
            m_radialActionButtonMapping.Add(RadialMenuIconSelection.BUTTON_CENTER, BattleActionType.None);

            // SA, A1, and A2 type parts take values of AbilitiesList from Upgrade Manager
            m_radialAbilitiesButtonMapping = new Dictionary<RadialMenuIconSelection, int>(4);
            // The values are slot indices 0 to 2, not ability IDs. Buttons 0 and 4 are absent, so
            // GetAbilityButtonMapping returns -1 for them, the same as for the center.
            m_radialAbilitiesButtonMapping.Add(RadialMenuIconSelection.BUTTON_1, 0);
            m_radialAbilitiesButtonMapping.Add(RadialMenuIconSelection.BUTTON_2, 1);
            m_radialAbilitiesButtonMapping.Add(RadialMenuIconSelection.BUTTON_3, 2);
            m_radialAbilitiesButtonMapping.Add(RadialMenuIconSelection.BUTTON_CENTER, -1); // unused - pressing center of radial radial menu will cancel sub-ability mode

            m_sndMenuErrorEventID = Fabric.EventManager.GetIDFromEventName(m_sndMenuErrorEvent);
        }

        protected override void Start()
        {
            base.Start();
            // The children are initialized once here; StartBattle and EndBattle may then run for
            // each battle.
            m_targetSelection.Initialize();
            m_actionSelection.Initialize();
            m_actionPoints.Initialize();

            m_heroesPortraits.gameObject.SetActive(true);
        }

        public void StartBattle()
        {
            // The object is activated first because Unity only starts coroutines on active
            // objects, and DelayedInitBattlePortraits is started at the end.
            gameObject.SetActive(true);
            m_battleActive = true;
            m_targetSelection.StartBattle();
            m_actionSelection.StartBattle();
            m_actionPoints.StartBattle();
            m_attackDescription.StartBattle();
            m_enemiesAttackDescription.StartBattle();
            m_heroesPortraits.StartBattle();
            m_inventoryHUD.StartBattle();

            StartCoroutine(DelayedInitBattlePortraits());
        }

        /// <summary>
        /// Runs one frame after StartBattle and reads the battle queue at that moment. Player-team
        /// pawns get a portrait slot, and every other pawn gets a fresh bar from HUDPool without a
        /// check of m_enemyHealthBars for an existing one.
        /// </summary>
        IEnumerator DelayedInitBattlePortraits()
        {
            yield return null;

            var queue = SelveNexGame.ATInstance.battleController.battleQueue;
            for (int i = 0; i < queue.Count; i++)
            {
                if (queue[i].battlePawn.team == Team.Player)
                {
                    m_heroesPortraits.SetBattlePawn(queue[i].battlePawn);
                }
                else
                {
                    EnemyHealth healthBar = (EnemyHealth)Singleton<HUDPool>.Instance.GetFromPool((int)HUDPool.ObjectType.EnemyHealthBar, Vector3.zero, true);
                    m_enemyHealthBars.Add(healthBar);
                    healthBar.StartBattle(queue[i].battlePawn);
                }
            }

            // The tutorial overlay starts only while the combat tutorial is not marked completed.
            if (!SelveNexGame.ATInstance.playerProgress.IsCombatTutorialComleted())
            {
                m_tutorialHUD.StartBattle();
            }
        }

        /// <summary>
        /// Reuses a bar that already tracks this pawn, so calling this twice for the same enemy
        /// keeps one bar. Either way the bar is made visible.
        /// </summary>
        public void AddHealthBar(IBattlePawn newEnemy)
        {
            EnemyHealth healthBar = m_enemyHealthBars.Find(a => a.owner == newEnemy);
            if (healthBar == null)
            {
                healthBar = (EnemyHealth)Singleton<HUDPool>.Instance.GetFromPool((int)HUDPool.ObjectType.EnemyHealthBar, Vector3.zero, true);
                m_enemyHealthBars.Add(healthBar);
                healthBar.StartBattle(newEnemy);
            }

            healthBar.gameObject.SetActive(true);

        }

        /// <summary>
        /// Adds or re-shows a bar for each pawn given; bars of pawns missing from the array stay as
        /// they are.
        /// </summary>
        public void UpdateHealthBars(IBattlePawn[] newEnemies)
        {
            for (int i = 0; i < newEnemies.Length; i++)
            {
                AddHealthBar(newEnemies[i]);
            }
        }

        /// <summary>
        /// The battle-active check makes a second EndBattle a no-op, so child EndBattle calls and
        /// event unsubscriptions run once.
        /// </summary>
        public void EndBattle()
        {
            if (m_battleActive)
            {
                m_battleActive = false;
                // Deactivating hides every child at once, and the child EndBattle calls then undo
                // their own setup. Enemy health bars are left as they are; they go back to HUDPool
                // through DestroyHealthBars.
                gameObject.SetActive(false);
                m_targetSelection.EndBattle();
                m_actionSelection.EndBattle();
                m_actionPoints.EndBattle();
                m_attackDescription.EndBattle();
                m_enemiesAttackDescription.EndBattle();
                m_heroesPortraits.EndBattle();
                m_inventoryHUD.EndBattle();
            }
        }

        public void HideHud(bool hide)
        {
            gameObject.SetActive(!hide);
        }

        /// <summary>
        /// Bars of boss pawns are never toggled here. Without includeBodyParts, only AIPawnInfo
        /// owners that are not bosses change; with it, owners whose info is not an AIPawnInfo
        /// change as well. Example with a boss, a regular AI enemy and a pawn with another info
        /// type: false toggles only the regular enemy, while true toggles it and the third pawn.
        /// </summary>
        public void ShowEnemyHealthBars(bool show, bool includeBodyParts = false)
        {
            for (int i = 0; i < m_enemyHealthBars.Count; i++)
            {
                AIPawnInfo info = (m_enemyHealthBars[i].owner.info as AIPawnInfo);
                if (includeBodyParts)
                {
                    if (info == null || !info.isBoss)
                    {
                        m_enemyHealthBars[i].gameObject.SetActive(show);
                    }
                }
                else if (info != null && !info.isBoss)
                {
                    m_enemyHealthBars[i].gameObject.SetActive(show);
                }
            }
        }

        public void ShowEnemyHealthBar(IBattlePawn enemy)
        {
            EnemyHealth healthBar = m_enemyHealthBars.Find(a => a.owner == enemy);
            // Unity's bool conversion also treats a destroyed bar as missing. With no bar for the
            // pawn, nothing happens.
            if (healthBar)
            {
                healthBar.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Each bar gets EndBattle before going back to the pool, then the list is emptied so the
        /// next battle starts with none.
        /// </summary>
        public void DestroyHealthBars()
        {
            for (int i = 0; i < m_enemyHealthBars.Count; i++)
            {
                m_enemyHealthBars[i].EndBattle();
                Singleton<HUDPool>.Instance.ReturnToPool((int)HUDPool.ObjectType.EnemyHealthBar, m_enemyHealthBars[i]);
            }
            m_enemyHealthBars.Clear();
        }

        /// <summary>
        /// Returns one bar to HUDPool and stops tracking it, so a later AddHealthBar for its pawn
        /// takes a new bar.
        /// </summary>
        public void RemoveHealthBar(EnemyHealth healthBar)
        {
            Singleton<HUDPool>.Instance.ReturnToPool((int)HUDPool.ObjectType.EnemyHealthBar, healthBar);
            m_enemyHealthBars.Remove(healthBar);
        }

        /// <summary>
        /// Every RadialMenuIconSelection value is mapped in Awake, so the None fallback only covers
        /// values outside the enum.
        /// </summary>
        public BattleActionType GetActionButtonMapping(RadialMenuIconSelection menuSelection)
        {
            BattleActionType actionType = BattleActionType.None;
            if (m_radialActionButtonMapping.TryGetValue(menuSelection, out actionType))
            {
                return actionType;
            }

            return BattleActionType.None;
        }

        /// <summary>
        /// Yields 0, 1 or 2 for buttons 1 to 3, and -1 for the center and any unmapped button.
        /// </summary>
        public int GetAbilityButtonMapping(RadialMenuIconSelection menuSelection)
        {
            int ability = 0;
            if (m_radialAbilitiesButtonMapping.TryGetValue(menuSelection, out ability))
            {
                return ability;
            }

            return -1;
        }

        /// <summary>
        /// Physical keeps its tint but gets no sprite. A type with no entry leaves the icon
        /// unchanged.
        /// </summary>
        public void SetAttackIconByType(AttackType type, AttackTypeIcon icon)
        {
            BattleHUDSubabilitiesIcons data = m_subabilitiesIcons.Find(a => a.type == type);
            if (data != null)
            {
                if (type == AttackType.Physical)
                {
                    icon.SetIconSprite(null, data.tint);
                }
                else
                {
                    icon.SetIconSprite(data.icon, data.tint);
                }
            }
        }

        /// <summary>
        /// Fills the three out values from the first entry for the type. m_subabilitiesIcons needs
        /// an entry for each type passed in, as Find yields null when none matches.
        /// </summary>
        public void GetAttackTypeInfo(AttackType type, ref Color background, ref Color textColor, ref Sprite icon)
        {
            BattleHUDSubabilitiesIcons data = m_subabilitiesIcons.Find(a => a.type == type);
            background = data.tint;
            textColor = data.textColor;
            icon = data.icon;
        }

        /// <summary>
        /// These single-icon lookups share that precondition: each list must hold an entry for the
        /// requested key, and the first match wins.
        /// </summary>
        public Sprite GetAttackTypeIcon(AttackType type)
        {
            return m_subabilitiesIcons.Find(a => a.type == type).icon;
        }

        public Sprite GetBunkEffectIcon(BunkEffectType type)
        {
            return m_bunkEffectIcons.Find(a => a.type == type).icon;
        }

        public Sprite GetStatEffectIcon(StatModifierType type)
        {
            return m_statEffectIcons.Find(a => a.type == type).icon;
        }

        public Sprite GetAttackGemIcon(AttackType type)
        {
            return m_attackGemsIcons.Find(a => a.type == type).icon;
        }

        public void SetCharacterPortrait(ATPlayerPawn.PlayerType playerType, PortraitIcons.PortraitIconTypes iconType, Image image, Image bg)
        {
            Singleton<PortraitIcons>.Instance.SetPortraitImage(playerType, iconType, image, bg);
        }

        /// <summary>
        /// Use-item, flee and the special-ability root use one icon for all players and are
        /// answered before the player type is looked at. Other types come from that player's own
        /// list, which must contain the type. A player type with no list gives null.
        /// </summary>
        public Sprite GetAbilityIcon(ATPlayerPawn.PlayerType playerType, BattleAbilityType type)
        {
            //Check for the base abilities (that have no player dependency)
            switch (type)
            {
                case BattleAbilityType.UseItem:
                    return m_useItemIcon;
                case BattleAbilityType.Flee:
                    return m_escapeIcon;
                case BattleAbilityType.SpecialAbilityRoot:
                    return m_specialAbilityIcon;
            }

            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    return m_finnIcons.Find(a => a.abilityType == type).icon;
                case ATPlayerPawn.PlayerType.Jake:
                    return m_jakeIcons.Find(a => a.abilityType == type).icon;
                case ATPlayerPawn.PlayerType.Marceline:
                    return m_marcelineIcons.Find(a => a.abilityType == type).icon;
                case ATPlayerPawn.PlayerType.BMO:
                    return m_bmoIcons.Find(a => a.abilityType == type).icon;
            }

            return null;
        }

        /// <summary>
        /// Idle always blocks input. The three selection states defer to the action-selection menu,
        /// item selection waits until the inventory stops animating, and any other state counts as
        /// ready.
        /// </summary>
        public bool IsMenuReadyForInteraction(PlayerBattleDirector.States currentState)
        {
            switch (currentState)
            {
                case PlayerBattleDirector.States.Idle:
                    return false;
                case PlayerBattleDirector.States.SelectAction:
                case PlayerBattleDirector.States.SelectAbility:
                case PlayerBattleDirector.States.SelectSubAbility:
                    return m_actionSelection.isMenuReadyForInteraction;
                case PlayerBattleDirector.States.SelectItem:
                    return !m_inventoryHUD.IsAnimating;
            }
            return true;
        }

        public void UpdateUltimateAbility(ATPlayerPawn.PlayerType playerType, float superAbilityProgress)
        {
            m_heroesPortraits.UpdateUltimateAbility(playerType, superAbilityProgress);
        }

        public void PlayErrorSound()
        {
            // Uses the ID resolved in Awake and plays the sound on this HUD's GameObject.
            Fabric.EventManager.Instance.PostEvent(m_sndMenuErrorEventID, Fabric.EventAction.PlaySound, gameObject);
        }
    }
}
