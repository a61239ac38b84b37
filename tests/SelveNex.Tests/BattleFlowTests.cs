using System;
using System.Collections.Generic;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // A battle as the player lives it: started from the game, fought turn by turn in the arena of
    // the battle scene (the player through the battle HUD's radial menu, the enemy by its AI), and
    // left again for exploring. The test plays only what animations would: the hero idling while
    // the menu opens, the menu's opening, the attack clips' events and the result screen's intro.
    [Collection("Engine")]
    public class BattleFlowTests : IDisposable
    {
        const string BattleScene = "BattleScene3";

        // The Fire Giant ambushes Finn, so it strikes first although Finn is faster; then Finn
        // (speed 10 against 6) takes every turn, picking the basic attack in the radial menu, until
        // four hits of 10 take the giant's 40 health. The win pays its Entities row: 60 XP to Finn
        // plus half of it (30) for the last hit, shown and awarded by his experience widget on the
        // result screen, and 25 dosh once A leaves it; the game is back to exploring.
        [Fact]
        public void HeroBeatsAmbushingEnemyAndEarnsXpAndDosh()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn giant = Giant();
            BattleController battle = game.battleController;
            int money = game.playerProgress.money;
            int xp = game.playerProgress.finnStats.currentXP;
            game.random = new Sellaren.Random(4); // rolls in which no swing misses and no burn lands

            game.StartBattle(Encounter(giant), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Equal(new IBattlePawn[] { giant, finn }, battle.battleQueue.ConvertAll(e => e.battlePawn));

            var turns = new List<IBattlePawn>();
            while (Info(giant).isAlive && turns.Count < 10)
            {
                turns.Add(PlayTurn(game, finn, () =>
                {
                    Assert.Equal(PlayerBattleDirector.States.SelectTarget, (PlayerBattleDirector.States)battle.playerBattleDirector.currentState);
                    Press(game);
                    Assert.Equal(new IBattlePawn[] { giant }, ((TargetableAction)((IBattlePawn)finn).battleActions.currentAction).targets);
                }));
            }
            Assert.Equal(new IBattlePawn[] { giant, finn, finn, finn, finn }, turns);
            Assert.True(Info(finn).lostHealth > 0);
            Assert.True(Is(battle, BattleController.States.ResultScreen));
            Assert.True(battle.wonPreviousBattle);
            Assert.Equal(60, battle.expDrop);
            Assert.Equal(25, battle.doshDrop);

            CombatResultScreen screen = InGameUI.Instance.BattleResultScreenHUD;
            Assert.True(Engine.RunUntil(() => Go(screen).activeInHierarchy, 120));
            foreach (string title in new[] { "m_victoryTitle", "m_defeatTitle" })
                ((GameObject)Field(screen, title).GetValue(screen)).SetActive(false); // the intro ends
            var reward = (RewardWidget)Field(screen, "m_reward").GetValue(screen);
            Assert.True(Engine.RunUntil(() => reward.gameObject.activeSelf, 600));
            Assert.Equal(xp + 60 + 30, game.playerProgress.finnStats.currentXP);
            Assert.Equal(money, game.playerProgress.money);

            Press(game);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration, 300));
            Assert.Equal(money + 25, game.playerProgress.money);
            Assert.True(Is(battle, BattleController.States.Idle));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // A battle against two kinds of enemy, each from its own Entities row: the boss Gumbalt,
        // whose allies (banana guards, which avenge their team) wait off the field, and the Fire
        // Giant. The enemies ambush Finn: Gumbalt, the faster, strikes first with his row's Electro
        // blaster, then Finn hits back at the first enemy, Gumbalt.
        [Fact]
        public void HeroFightsTheGiantAndTheBossGumbalt()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn giant = Giant();
            ATAIPawn gumbalt = Giant("NME_Gumbalt_1", typeof(GumbaltPawnInfo));
            var boss = (GumbaltPawnInfo)Info(gumbalt);
            boss.isBoss = true;
            GameObject guard = Go(Giant("NME_BananaGuard_1"));
            guard.SetActive(false);
            Set(boss, "m_allies", new[] { guard, guard });
            Set(boss, "m_resummonTurnCount", 1000); // no summons in this fight
            ActionExecutor[] executors = (ActionExecutor[])Field(gumbalt, "m_actionExecutors").GetValue(gumbalt);
            int summon = Array.FindIndex(executors, e => e.id == BattleAbilityType.Ability1);
            executors[summon] = Go(executors[summon]).AddComponent<GumbaltSummonAbility>();
            Set(executors[summon], "m_abilityID", BattleAbilityType.Ability1);
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(1); // rolls in which the blaster hits

            BattleInfo encounter = Encounter(gumbalt);
            encounter.triggerPawns.Add(giant);
            game.StartBattle(encounter, false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Same(gumbalt, battle.boss);
            Assert.Equal(AttackType.Electro, ((AbilityAction)((IBattlePawn)gumbalt).battleActions.basicAbility).type);

            var hurtBy = new List<IBattlePawn>();
            finn.OnHurt += (instigator, pawn, damage, type) => hurtBy.Add(instigator);
            Assert.Same(gumbalt, PlayTurn(game, finn, () => Press(game)));
            Assert.Same(finn, PlayTurn(game, finn, () => Press(game)));
            Assert.Equal(new IBattlePawn[] { gumbalt, giant }, battle.enemyTeam);
            Assert.Equal(new IBattlePawn[] { gumbalt }, hurtBy);
            Assert.True(Info(gumbalt).lostHealth > 0);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Fleeing costs the party 2 action points: with the 1 point Finn opens a fresh game's battle
        // with (he is faster, so he goes first and gets it) the menu refuses it; after one attack
        // earns the second point, flee and its confirmation end the battle, nothing won, the
        // points spent, and the game is back to exploring with the giant still standing.
        [Fact]
        public void FleeingNeedsTwoActionPointsAndEndsTheBattle()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn giant = Giant();
            BattleController battle = game.battleController;
            game.playerProgress.currentAP = 0;

            game.StartBattle(Encounter(giant));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Equal(new IBattlePawn[] { finn, giant }, battle.battleQueue.ConvertAll(e => e.battlePawn));
            MenuOpens(game, finn);
            Assert.Equal(1, battle.actionPoints);
            Choose(game, InputManager.Axis.LeftStickX, -1f);
            Assert.Equal(PlayerBattleDirector.States.SelectAction, (PlayerBattleDirector.States)battle.playerBattleDirector.currentState);

            Choose(game, InputManager.Axis.LeftStickY, 1f);
            Press(game);
            PlayAttack(finn);
            MenuOpens(game, finn);
            Assert.Equal(2, battle.actionPoints);
            Choose(game, InputManager.Axis.LeftStickX, -1f);
            Assert.Equal(PlayerBattleDirector.States.ConfirmFlee, (PlayerBattleDirector.States)battle.playerBattleDirector.currentState);
            Choose(game, InputManager.Axis.LeftStickX, -1f);
            Assert.True(Is(battle, BattleController.States.ExecuteAction));
            Assert.Equal(0, battle.actionPoints);

            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration, 600));
            Assert.True(battle.ranFromPreviousBattle);
            Assert.False(battle.wonPreviousBattle);
            Assert.Equal(0, game.playerProgress.money);
            Assert.Equal(0, game.playerProgress.currentAP);
            Assert.True(Info(giant).isAlive);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static BattleInfo Encounter(ATAIPawn enemy)
        {
            return new BattleInfo { sceneName = BattleScene, triggerPawns = new List<ATAIPawn> { enemy }, enemyFleeTransforms = new Transform[0], playerFleeTransforms = new Transform[0] };
        }

        static PawnInfo Info(IBattlePawn pawn)
        {
            return pawn.info;
        }

        // One turn: on Finn's, the radial menu opens, the stick points at the basic attack and
        // chose finishes the choice; the turn's attack clip plays out. Gives whose turn it was.
        static IBattlePawn PlayTurn(SelveNexGame game, ATPlayerPawn finn, Action chose)
        {
            BattleController battle = game.battleController;
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
            IBattlePawn turn = battle.battleQueue[0].battlePawn;
            if (turn == (IBattlePawn)finn)
            {
                MenuOpens(game, finn);
                Choose(game, InputManager.Axis.LeftStickY, 1f);
                chose();
            }
            PlayAttack(turn);
            Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 600));
            return turn;
        }

        static bool Is(BattleController battle, BattleController.States state)
        {
            return state.Equals(battle.currentState);
        }

        // The hero's turn: the radial menu opens over him once he idles.
        static void MenuOpens(SelveNexGame game, ATPlayerPawn hero)
        {
            PlayerBattleDirector director = game.battleController.playerBattleDirector;
            var menu = (BattleActionSelection)Field(InGameUI.Instance.BattleHUD, "m_actionSelection").GetValue(InGameUI.Instance.BattleHUD);
            Assert.True(Engine.RunUntil(() => PlayerBattleDirector.States.SelectAction.Equals(director.currentState), 600));
            hero.GetComponent<Animator>().Play("Idle");
            Assert.True(Engine.RunUntil(() => Go(menu).activeInHierarchy, 60));
            menu.SetMenuReadyForInteraction(); // the menu's opening animation ends
        }

        // The stick points at a button of the menu (up: basic attack, left: flee) and A confirms.
        static void Choose(SelveNexGame game, InputManager.Axis axis, float value)
        {
            string stick = game.inputManager.GetAxisName(axis);
            Input.SetAxis(stick, value);
            Engine.RunFrames(2);
            Press(game);
            Input.SetAxis(stick, 0f);
            Engine.RunFrames(1);
        }

        static void Press(SelveNexGame game)
        {
            string a = game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonA);
            Input.SetButton(a, true);
            Engine.RunFrames(2);
            Input.SetButton(a, false);
            Engine.RunFrames(1);
        }

        // The attack clip of the pawn whose turn it is, with its events: the target dodges or is
        // hurt, and the attack ends.
        static void PlayAttack(IBattlePawn pawn)
        {
            Assert.True(Engine.RunUntil(() => BattleStateMachine.States.ExecuteAction.Equals(pawn.bsm.currentState), 120));
            foreach (string key in new[] { "Dodge", "Hurt", "End" })
                pawn.bsm.HandleBattleAnimationEvent(key);
        }

        // ---- The scene a battle needs ----

        internal static List<string> Scene()
        {
            List<string> errors = TestScene.StartGameWithCamera();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATCameraController camera = ATCameraController.ATInstance;
            Set(camera, "m_screenFader", Build<ScreenFader>("Fader", ((Component)camera).transform, f => { }));
            Set(camera, "m_audioListener", Build<ThirdPersonAudioListener>("Listener", ((Component)camera).transform,
                l => l.audioListener = ((Component)l).gameObject.AddComponent<AudioListener>()));
            camera.isFaded = false;
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded && UpgradeManager.Instance.isLoadingComplete, 300));
            // A player past the tutorials: no tips interrupt the battle.
            foreach (Tutorial.Type tutorial in Enum.GetValues(typeof(Tutorial.Type)))
                game.playerProgress.FinishTutorial(tutorial);
            foreach (BunkEffectType effect in Enum.GetValues(typeof(BunkEffectType)))
                game.playerProgress.finishedBunkEffectsTutorials |= effect;
            new GameObject("[Actors]");
            TestScene.Transitions();
            Build<EnemyLevelIndicatorController>("EnemyLevelIndicators", c => Set(c, "m_conditions", new EnemyIndicatorCondition[0]));
            PlayerBattleDirector director = Build<PlayerBattleDirector>("PlayerBattleDirector", d => { });
            director.enabled = false;
            Build<BattleController>("BattleController", b => Set(b, "m_playerBattleDirector", director));
            BattleHud();
            Assert.Empty(errors);
            SceneManager.sceneLoaded += OnSceneLoaded;
            return errors;
        }

        // The in-game UI (its exploration HUD asleep) and the battle UI it holds: the battle HUD,
        // the result screen and the analyze screen, with the pools and portraits they draw from.
        static void BattleHud()
        {
            GameObject prefabs = TestScene.Prefabs;
            ExplorationHUD exploration = Template<ExplorationHUD>(prefabs, "ExplorationHUD");
            Go(exploration).SetActive(false);
            Build<InGameUI>("InGameUI", ui =>
            {
                Set(ui, "m_inputBarPrefab", InputBarPrefab(prefabs));
                Set(ui, "m_explorationHUDPrefab", exploration);
                Set(ui, "m_cursorPrefab", Template<MenuCursor>(prefabs, "Cursor"));
            });
            SelveNex.Tests.BattleScene.BattleHud(
                new HUDPoolObject { type = HUDPool.ObjectType.PlayerHeartIcon, defaultPrefab = HeartPrefab(prefabs), startingPoolSize = 3 },
                new HUDPoolObject { type = HUDPool.ObjectType.EnemyHealthBar, defaultPrefab = EnemyHealthPrefab(prefabs), startingPoolSize = 1 });
            Build<PortraitIcons>("PortraitIcons", p => Set(p, "finnIcons", Many(8, i => new Sprite())));
            Build<BattleUI>("BattleUI", b =>
            {
                Set(b, "m_battleHUDPrefab", HudPrefab(prefabs));
                Set(b, "m_battleResultsPrefab", ResultScreenPrefab(prefabs));
                AnalyzeController analyze = Template<AnalyzeController>(prefabs, "Analyze");
                Set(analyze, "m_cancelButton", Prefab(Go(analyze), "Cancel"));
                Set(analyze, "m_toggleButton", Prefab(Go(analyze), "Toggle"));
                Set(b, "m_analyzePrefab", analyze);
            });
        }

        static BattleHUD HudPrefab(GameObject prefabs)
        {
            BattleHUD hud = Template<BattleHUD>(prefabs, "BattleHUD");
            GameObject root = Go(hud);

            BattleTargetSelection targets = Template<BattleTargetSelection>(root, "Targets");
            SpriteRenderer marker = Template<SpriteRenderer>(Go(targets), "Marker");
            Go(marker).AddComponent<RectTransform>();
            Set(targets, "m_targets", new List<SpriteRenderer> { marker });
            Set(hud, "m_targetSelection", targets);

            BattleActionSelection actions = Template<BattleActionSelection>(root, "Actions");
            GameObject menu = Go(actions);
            Set(actions, "m_menuAnimator", menu.AddComponent<Animator>());
            Set(actions, "m_actionButtonAnchors", Many(5, i =>
            {
                var anchor = Template<BattleActionSelectionButtonAnchor>(menu, "Anchor" + i);
                Set(anchor, "m_menuIndex", (BattleHUD.RadialMenuIconSelection)i);
                return anchor;
            }));
            Set(actions, "m_backgroundColors", Many(5, i => Color.white));
            var center = Template<BattleActionSelectionCenterButton>(menu, "Center");
            center.ButtonAnimator = Go(center).AddComponent<Animator>();
            center.ArrowImage = Prefab(Go(center), "Arrow");
            center.CancelButton = Prefab(Go(center), "Cancel");
            center.UltimateButton = Prefab(Go(center), "Ultimate");
            Set(actions, "m_centralButton", center);
            var text = Template<BattleAttackSelectionText>(menu, "Description");
            Set(text, "m_titleText", Template<TextMeshProUGUI>(Go(text), "Title"));
            Set(text, "m_descriptionText", Text(Go(text), "Text"));
            Set(text, "m_bunkEffectText", Text(Go(text), "Bunk"));
            foreach (string image in new[] { "m_attackTypeIcon", "m_bunkEffectIcon", "m_titleBackground", "m_descriptionBackground" })
                Set(text, image, Template<Image>(Go(text), image));
            Set(actions, "m_actionText", text);
            Set(hud, "m_actionSelection", actions);
            Set(hud, "m_buttonPrefab", ActionButtonPrefab(prefabs));

            ActionPoints points = Template<ActionPoints>(root, "ActionPoints");
            Set(points, "m_text", Template<TextMeshProUGUI>(Go(points), "Count"));
            APBarSegment bar = Template<APBarSegment>(Go(points), "Bar");
            Set(bar, "m_barFill", Template<Image>(Go(bar), "Fill"));
            Set(bar, "m_initialAnchor", Prefab(Go(bar), "Start").transform);
            Set(bar, "m_endAnchor", Prefab(Go(bar), "End").transform);
            Set(points, "m_APBarMain", bar);
            GameObject icon = Prefab(Go(points), "Icon");
            Set(points, "m_APBarIcon", icon);
            Set(points, "m_iconAnimator", icon.AddComponent<Animator>());
            Set(points, "m_APBarSegmentList", new List<GameObject>());
            Set(hud, "m_actionPoints", points);

            Set(hud, "m_attackDescription", Description(root, true));
            Set(hud, "m_enemiesAttackDescription", Description(root, false));

            var portraits = Template<BattleHUDCharacterPortraitList>(root, "Portraits");
            Set(portraits, "m_portraitPrefab", PortraitPrefab(prefabs));
            Set(hud, "m_heroesPortraits", portraits);
            InventoryHUD inventory = Template<InventoryHUD>(root, "Inventory");
            Go(inventory).SetActive(false);
            Set(hud, "m_inventoryHUD", inventory);
            CombatTutorialHUD tutorial = Template<CombatTutorialHUD>(root, "Tutorial");
            Set(hud, "m_tutorialHUD", tutorial);

            Set(hud, "m_finnIcons", Many(Enum.GetValues(typeof(BattleAbilityType)).Length, i => new BattleHUD.AbilitiesIcons { abilityType = (BattleAbilityType)i, icon = new Sprite() }));
            Set(hud, "m_subabilitiesIcons", Many(Enum.GetValues(typeof(AttackType)).Length, i => new BattleHUD.BattleHUDSubabilitiesIcons { type = (AttackType)Enum.GetValues(typeof(AttackType)).GetValue(i) }));
            return hud;
        }

        static BattleActionSelectionButton ActionButtonPrefab(GameObject prefabs)
        {
            var button = Template<BattleActionSelectionButton>(prefabs, "ActionButton");
            GameObject go = Go(button);
            Set(button, "m_buttonAnimator", go.AddComponent<Animator>());
            Set(button, "m_iconImage", Template<Image>(go, "Icon"));
            Set(button, "m_backgroundImage", Template<Image>(go, "Background"));
            var cost = Template<BattleAPCostButton>(go, "Cost");
            cost.Text = Go(cost).AddComponent<TextMeshProUGUI>();
            Set(button, "m_apCostIcon", cost);
            var type = Template<AttackTypeIcon>(go, "Type");
            type.Background = Template<Image>(Go(type), "Background");
            type.Icon = Template<Image>(Go(type), "Icon");
            Set(button, "m_attackTypeIcon", type);
            Set(button, "m_positionalAnimators", Many(6, i => new AnimatorOverrideController()));
            Set(button, "m_tutorialGlow", Prefab(go, "Glow"));
            return button;
        }

        static BattleAttackDescription Description(GameObject root, bool player)
        {
            var description = Template<BattleAttackDescription>(root, player ? "HeroAttack" : "EnemyAttack");
            GameObject go = Go(description);
            var type = Template<AttackTypeIcon>(go, "Type");
            type.Background = Template<Image>(Go(type), "Background");
            type.Icon = Template<Image>(Go(type), "Icon");
            Set(description, "m_icon", type);
            Set(description, "m_textDescription", Template<TextMeshProUGUI>(go, "Text"));
            Set(description, "m_textBackground", Prefab(go, "Background"));
            Set(description, "m_player", player);
            Set(description, "m_animator", go.AddComponent<Animator>());
            return description;
        }

        static BattleHUDCharacterPortrait PortraitPrefab(GameObject prefabs)
        {
            var portrait = Template<BattleHUDCharacterPortrait>(prefabs, "Portrait");
            GameObject go = Go(portrait);
            go.AddComponent<Animator>();
            Set(go.AddComponent<StatIconsController>(), "m_slots", new GameObject[0]);
            var health = Template<HealthIndicatorHUD>(go, "Health");
            Set(health, "m_text", Template<TextMeshProUGUI>(Go(health), "Text"));
            Set(health, "m_shadow", Template<TextMeshProUGUI>(Go(health), "Shadow"));
            portrait.HealthIndicator = health;
            portrait.CharacterIcon = Template<Image>(go, "Icon");
            Set(portrait, "m_characterIconBG", Template<Image>(go, "IconBG"));
            portrait.UltimateBarImage = Template<Image>(go, "Ultimate");
            Set(portrait, "m_bunkEffectSlots", new Image[0]);
            return portrait;
        }

        static Heart HeartPrefab(GameObject prefabs)
        {
            var heart = Template<Heart>(prefabs, "Heart");
            Go(heart).AddComponent<Animator>();
            Go(heart).AddComponent<AnimatorWrapper>();
            Set(heart, "m_image", Go(heart).AddComponent<Image>());
            return heart;
        }

        static EnemyHealth EnemyHealthPrefab(GameObject prefabs)
        {
            var bar = Template<EnemyHealth>(prefabs, "EnemyHealth");
            GameObject go = Go(bar);
            Set(bar, "m_bar", Template<Image>(go, "Bar"));
            Set(bar, "m_healthText", Template<TextMeshProUGUI>(go, "Health"));
            Set(bar, "m_levelText", Template<TextMeshProUGUI>(go, "Level"));
            Set(bar, "m_bunkEffectSlots", new Image[0]);
            var stats = Template<StatIconsController>(go, "Stats");
            Set(stats, "m_slots", new GameObject[0]);
            Set(bar, "m_statModifiersController", stats);
            Set(bar, "m_animator", go.AddComponent<Animator>());
            Set(bar, "m_levelColors", new[] { Color.white });
            Set(bar, "m_levelImage", Template<Image>(go, "LevelBG"));
            return bar;
        }

        // The result screen: victory and defeat titles (the intro animation turns them off), the
        // dosh reward and a hero's experience widget.
        static CombatResultScreen ResultScreenPrefab(GameObject prefabs)
        {
            var screen = Template<CombatResultScreen>(prefabs, "ResultScreen");
            GameObject go = Go(screen);
            Set(screen, "m_victoryTitle", Prefab(go, "Victory"));
            Set(screen, "m_defeatTitle", Prefab(go, "Defeat"));
            Set(screen, "m_resultScreenAnimator", go.AddComponent<Animator>());
            Set(screen, "m_skipAction", Action(0, (int)ResultScreen.MenuAction.Skip));
            Set(screen, "m_continueAction", Action(0, (int)ResultScreen.MenuAction.Continue));
            Set(screen, "m_retryAction", Action(0, (int)ResultScreen.MenuAction.Retry));
            Set(screen, "m_backToMenuAction", Action(1, (int)ResultScreen.MenuAction.BackToMenu));
            var reward = Template<RewardWidget>(prefabs, "Reward");
            Go(reward).AddComponent<Animator>();
            Set(reward, "m_text", Go(reward).AddComponent<TextMeshProUGUI>());
            Set(screen, "m_rewardWidgetPrefab", reward);
            Set(screen, "m_rewardAnchor", go.transform);
            foreach (string image in new[] { "m_victoryLayer0Image", "m_victoryLayer1Image", "m_defeatLayer0Image", "m_defeatLayer1Image" })
                Set(screen, image, Template<Image>(go, image));
            Set(screen, "m_victoryImages_ENG", new[] { new Sprite(), new Sprite() });
            Set(screen, "m_defeatImages_ENG", new[] { new Sprite(), new Sprite() });
            Set(screen, "m_experienceWidgetPrefab", ExperienceWidgetPrefab(prefabs));
            return screen;
        }

        static ExperienceWidget ExperienceWidgetPrefab(GameObject prefabs)
        {
            var widget = Template<ExperienceWidget>(prefabs, "Experience");
            GameObject go = Go(widget);
            foreach (string clip in new[] { "m_showAnimation", "m_showXPAnimation", "m_levelUpAnimation", "m_hideAnimation" })
                Set(widget, clip, new AnimationClip { length = 0.5f });
            Set(widget, "m_animator", go.AddComponent<Animator>());
            Set(widget, "m_heroColors", new List<ExperienceWidget.HeroColors> { new ExperienceWidget.HeroColors { playerType = ATPlayerPawn.PlayerType.Finn } });
            Set(widget, "m_xpBar", Template<Image>(go, "Bar"));
            Set(widget, "m_levelbackground", Template<Image>(go, "LevelBG"));
            Set(widget, "m_levelText", Template<TextMeshProUGUI>(go, "Level"));
            Set(widget, "m_expPopUp", Template<TextMeshProUGUI>(go, "Exp"));
            GameObject bonuses = Prefab(go, "Bonuses");
            Set(widget, "m_bonusesAnimator", bonuses.AddComponent<Animator>());
            GameObject overkill = Prefab(bonuses, "Overskronked");
            overkill.SetActive(false);
            GameObject lastHit = Prefab(bonuses, "LastHit");
            lastHit.SetActive(false);
            Set(widget, "m_overskronkedObject", overkill);
            Set(widget, "m_lastHitObject", lastHit);
            return widget;
        }

        static Localizable Text(GameObject parent, string name)
        {
            var text = Template<Localizable>(parent, name);
            Set(text, "m_text", text.gameObject.AddComponent<TextMeshProUGUI>());
            Set(text, "m_translateAutomatically", false);
            return text;
        }

        static GameObject Go(Component component)
        {
            return component.gameObject;
        }

        static List<T> Many<T>(int count, Func<int, T> make)
        {
            var list = new List<T>(count);
            for (int i = 0; i < count; i++) list.Add(make(i));
            return list;
        }

        // What the battle scene holds: the arena with its spots and its camera.
        internal static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != BattleScene + "_Gameplay") return;
            BattleCamera camera = Build<BattleCamera>("BattleCamera", c =>
            {
                Set(c, "m_cameraController", ((Component)c).gameObject.AddComponent<Cinemachine.CinemachineStateDrivenCamera>());
                Set(c, "m_lookAtCamera", new GameObject("LookAt").AddComponent<Cinemachine.CinemachineVirtualCamera>());
                Set(c, "m_stateMachine", ((Component)c).gameObject.AddComponent<Animator>());
            });
            Build<Arena>("Arena", a =>
            {
                a.playerPositions = Spots("Hero", 4, -5f);
                a.enemiesPositions = Spots("Enemy", 3, 5f);
                a.endCombatPositions = Spots("End", 7, -3f);
                a.expWidgetAnchors = Array.ConvertAll(Spots("Exp", 4, 0f), s => s.transform);
                a.battleCamera = camera;
            });
        }

        static BattlePositionInfo[] Spots(string name, int count, float z)
        {
            var spots = new BattlePositionInfo[count];
            for (int i = 0; i < count; i++)
            {
                var spot = new GameObject(name + i).transform;
                spot.position = new Vector3(2f * i, 0f, z);
                spots[i] = new BattlePositionInfo { transform = spot };
            }
            return spots;
        }

        // Finn, leading the party, with his battle state machine and his basic attack's executor.
        internal static ATPlayerPawn Finn(SelveNexGame game)
        {
            ATPlayerPawn prefab = TestScene.PlayerPrefab("Finn", "HERO_Finn");
            GameObject go = ((Component)prefab).gameObject;
            go.AddComponent<ATPlayerBattleStateMachine>();
            PlayerPawnInfo info = go.GetComponent<PlayerPawnInfo>();
            foreach (string can in new[] { "m_canBlock", "m_canFlee", "m_canUseItems" })
                Set(info, can, true);
            Set(info, "m_collider", go.GetComponent<CapsuleCollider>());
            Set(prefab, "m_actionExecutors", Executors(go));
            Set(game, "m_playerPrefab", prefab);
            var finn = (ATPlayerPawn)Call(game, "SpawnPlayer", ATPlayerPawn.PlayerType.Finn, Vector3.zero, true);
            Call(game, "RegisterPartyMember", finn);
            return finn;
        }

        internal static ATAIPawn Giant(string id = "NME_FireGiant_1", Type infoType = null)
        {
            ATAIPawn prefab = TestScene.AIPrefab(id, infoType);
            GameObject go = ((Component)prefab).gameObject;
            Set(prefab, "m_battleStateMachine", go.AddComponent<BattleStateMachine>());
            Set(go.GetComponent<AIPawnInfo>(), "m_collider", go.GetComponent<CapsuleCollider>());
            Set(prefab, "m_actionExecutors", Executors(go));
            return UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 0f, 20f), Quaternion.identity);
        }

        // The pawn's executors with the basic attack one that hurts its targets.
        static ActionExecutor[] Executors(GameObject pawn)
        {
            Transform anchor = pawn.transform.Find("BattleActions");
            var executors = new List<ActionExecutor>(anchor.GetComponents<ActionExecutor>());
            int basic = executors.FindIndex(e => e.id == BattleAbilityType.BasicAttack);
            UnityEngine.Object.DestroyImmediate(executors[basic]);
            var attack = anchor.gameObject.AddComponent<AbilityExecutor>();
            Set(attack, "m_abilityID", BattleAbilityType.BasicAttack);
            Set(attack, "m_effectSettings", new EffectSettings());
            executors[basic] = attack;
            int flee = executors.FindIndex(e => e.id == BattleAbilityType.Flee);
            UnityEngine.Object.DestroyImmediate(executors[flee]);
            executors[flee] = anchor.gameObject.AddComponent<FleeExecutor>();
            Set(executors[flee], "m_abilityID", BattleAbilityType.Flee);
            return executors.ToArray();
        }

        static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, method);
        }

        public void Dispose()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
