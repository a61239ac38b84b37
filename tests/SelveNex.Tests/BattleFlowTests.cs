using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using SelveNex.Player;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // A battle as the player lives it: started from the game, fought turn by turn in the arena of
    // the battle scene (the player through the battle HUD's radial menu, the enemy by its AI), and
    // left again for exploring. What animations would play (the hero idling while the menu opens,
    // the menu's opening, the attack clips' events and the result screen's intro) the scene's clip
    // stand-ins play.
    [Collection("Engine")]
    public class BattleFlowTests : IDisposable
    {
        const string BattleScene = WorldScenes.BattleArenaPacket;

        // The Fire Giant ambushes Finn, so it strikes first although Finn is faster; then Finn
        // (speed 10 against 6) takes every turn, picking the basic attack in the radial menu, until
        // four hits of 10 take the giant's 40 health. The win pays its Entities row: 60 XP to Finn
        // plus half of it (30) for the last hit, shown and awarded by his experience widget on the
        // result screen, and 25 dosh once A leaves it; the game is back to exploring. Finn, at level
        // 2 with 160 XP, has found his second ability: the 250 XP reach level 3, which unlocks its
        // first upgrade, and his widget shows its level 3 icon.
        [Fact]
        public void HeroBeatsAmbushingEnemyAndEarnsXpAndDosh()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            game.playerProgress.finnLevel = 2;
            game.playerProgress.finnStats.currentXP = 160;
            game.playerProgress.finnStats.UnlockAbility(AbilitiesList.Ability2);
            UpgradeManager.Instance.Load();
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
            var reward = (RewardWidget)Field(screen, "m_reward").GetValue(screen);
            ResultAbilityUnlock unlock = null;
            Assert.True(Engine.RunUntil(() => (unlock = UnityEngine.Object.FindObjectOfType<ResultAbilityUnlock>()) != null, 600));
            Assert.True(Engine.RunUntil(() => reward.gameObject.activeSelf, 600));
            var abilities = (List<TrainingAbility>)Field(TrainingAbilities.Instance, "TrainingAbilityList").GetValue(TrainingAbilities.Instance);
            Assert.Same(abilities[(int)AbilityType.AbilityType_FinnAbility2].Level3Icon, ((Image)Field(unlock, "m_image").GetValue(unlock)).overrideSprite);
            Assert.Equal(xp + 60 + 30, game.playerProgress.finnStats.currentXP);
            Assert.Equal(3, game.playerProgress.finnLevel);
            Assert.Equal(money, game.playerProgress.money);

            Press(game);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration, 300));
            Assert.Equal(money + 25, game.playerProgress.money);
            Assert.True(Is(battle, BattleController.States.Idle));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The Fire Giant ambushes Finn and its blow burns him: at the end of its turn Overheat lands
        // on him and its pop-up shows over him, after the blow's damage pop-up has gone back to its
        // own pool; the giant's turn ends and Finn's menu opens. A miss shown over Finn reads the
        // Combat table's text.
        [Fact]
        public void OverheatLandingShowsItsPopUpAndTheTurnEnds()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn giant = Giant();
            game.random = new Sellaren.Random(2); // rolls in which the blow hits and burns

            game.StartBattle(Encounter(giant), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            BunkEffectPopUp shown = null;
            Assert.True(Engine.RunUntil(() => (shown = Array.Find(UnityEngine.Object.FindObjectsOfType<BunkEffectPopUp>(), p => p.pawn == (IBattlePawn)finn)) != null, 900));
            Assert.Equal("Overheat", ((Localizable)Field(shown, "m_hitText").GetValue(shown)).Text.text);
            Assert.True(Info(finn).CheckBunkEffect(BunkEffectType.Overheat));
            MenuOpens(game, finn);
            CombatPopUpManager.Instance.ShowPopUp(finn, GenericPopUpType.Miss);
            GenericCombatPopUp missed = Array.Find(UnityEngine.Object.FindObjectsOfType<GenericCombatPopUp>(), p => p.pawn == (IBattlePawn)finn);
            Assert.Equal("Missed", ((Localizable)Field(missed, "m_hitText").GetValue(missed)).Text.text);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // A battle against the boss Gumbalt as the start's builder makes him. He ambushes Finn and
        // first summons his allies, two banana guards made from his allies' prefab as the battle
        // started, which step onto the spots either side of him; the battle goes on, Finn hitting
        // the first enemy, a guard, until it is knocked out and Gumbalt, his guards up, has
        // calibrated his blaster to another element; Finn defends from then on, and the
        // blaster's next shot hits him with that element's hit.
        [Fact]
        public void HeroFightsTheBossGumbaltAndTheGuardsHeSummons()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn gumbalt = UnityEngine.Object.Instantiate(WorldScenes.GumbaltPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(1);

            game.StartBattle(Encounter(gumbalt), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Same(gumbalt, battle.boss);
            Assert.Equal(AttackType.Electro, Element(gumbalt));

            Assert.Same(gumbalt, PlayTurn(game, finn, () => Press(game)));
            List<IBattlePawn> guards = battle.enemyTeam.FindAll(e => e.info.ID == "NME_BananaGuard_1");
            Assert.Equal(2, guards.Count);
            Assert.Equal(new IBattlePawn[] { gumbalt }, battle.enemyTeam.FindAll(e => !guards.Contains(e)));
            Arena arena = battle.currentArena;
            Assert.Equal(arena.enemiesPositions[0].transform.position, guards[0].go.transform.position);
            Assert.Equal(arena.enemiesPositions[2].transform.position, guards[1].go.transform.position);
            Assert.True(guards.TrueForAll(g => g.go.activeInHierarchy && g.bsm.enabled));

            var turns = new List<IBattlePawn>();
            while ((guards[0].isAlive || Element(gumbalt) == AttackType.Electro) && turns.Count < 12)
                turns.Add(PlayTurn(game, finn, () => Press(game)));
            Assert.False(guards[0].isAlive);
            Assert.True(gumbalt.isAlive && guards[1].isAlive);
            // With his guards up, his next turn retuned his blaster to another element.
            Assert.NotEqual(AttackType.Electro, Element(gumbalt));
            int shots = 0;
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == (IBattlePawn)gumbalt && by.battleActions.currentAction == by.battleActions.basicAbility) shots++; };
            for (int turn = 0; shots == 0 && turn < 40; turn++)
            {
                MenuOpens(game, finn);
                Choose(game, InputManager.Axis.LeftStickX, 1f);
            }
            Assert.Equal(1, shots);
            Assert.True(Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Mother Varmint as the start's builder makes her ambushes Finn. Her arms are the enemies
        // he targets, the right one first; while she has them she punches (her first special),
        // and each punch ends. Both arms cut down, she is Downed, her body the only target; on her
        // next turn she launches her eggs and retreats behind the four varmints that hatch from
        // them, now the enemies, and the battle goes on. Finn defends from then on, the enemies'
        // action points full: a varmint swarms with the others, who go under and pop up in turn,
        // biting Finn more than once; the swarm ends with every varmint back on its spot.
        [Fact]
        public void HeroCutsDownMotherVarmintsArmsAndSheRetreatsBehindHerVarmints()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn mother = UnityEngine.Object.Instantiate(WorldScenes.MotherVarmintPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            var info = (MotherVarmintPawnInfo)((IBattlePawn)mother).info;
            var phases = (MotherVarmintBattleStateMachine)mother.bsm;
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);
            var acted = new List<Type>();
            battle.OnBattleStateChanged += (state, last, pawn) => { if (pawn == (IBattlePawn)mother && state == BattleController.States.ExecuteAction) acted.Add(pawn.battleActions.currentAction.executor.GetType()); };
            Func<IBattlePawn[]> targets = () => battle.enemyBattlePositions.ConvertAll(p => p.pawn).ToArray();

            game.StartBattle(Encounter(mother), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Same(mother, battle.boss);
            Assert.Same(mother, PlayTurn(game, finn, () => Press(game)));
            Assert.Equal(new IBattlePawn[] { info.rightArm, info.leftArm }, targets());
            for (int turn = 0; phases.hasArms && turn < 30; turn++)
                PlayTurn(game, finn, () => Press(game));
            Assert.False(info.rightArm.isAlive || info.leftArm.isAlive);
            Assert.Equal(new IBattlePawn[] { mother }, targets());
            Assert.Equal(new[] { typeof(MotherVarmintPunchUp), typeof(MotherVarmintPunchUp) }, acted);

            for (int turn = 0; !phases.isRetreated && turn < 30; turn++)
                PlayTurn(game, finn, () => Press(game));
            Assert.Equal(typeof(MotherVarmintEggLaunchAbility), acted.Last());
            IBattlePawn[] varmints = targets();
            Assert.Equal(4, varmints.Length);
            Assert.True(Array.TrueForAll(varmints, v => v is AIVarmint && v.isAlive && battle.enemyTeam.Contains(v)));
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction), 600));

            Vector3[] spots = Array.ConvertAll(varmints, v => v.pos);
            IBattlePawn swarm = null;
            bool ended = false;
            var bites = new List<IBattlePawn>();
            battle.OnBattleStateChanged += (state, last, pawn) =>
            {
                ended = swarm != null && (ended || state == BattleController.States.SelectAction);
                if (swarm != null || state != BattleController.States.ExecuteAction || !(pawn.battleActions.currentAction.executor is VarmintSwarm)) return;
                swarm = pawn;
                battle.enemyActionPoints = 0;
            };
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (swarm != null && !ended) bites.Add(by); };
            DefendUntil(game, finn, 30, () => swarm != null, () => battle.maxEnemyActionPoints);
            MenuOpens(game, finn);
            Assert.True(bites.Count > 1 && bites.TrueForAll(b => b == swarm), bites.Count.ToString());
            Assert.Equal(spots, Array.ConvertAll(varmints, v => v.pos));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The Flame Guard as the start's builder makes him ambushes Finn, who defends on his turns;
        // the enemies' action points are full before each turn, so the guard uses his specials. He
        // fires himself up, each stage adding his fire-up's power to his strike, and fires his
        // cannon, whose every shot hurts Finn (his burn's later harm aside); each action ends and
        // the battle goes on.
        [Fact]
        public void FlameGuardFiresUpAndHisCannonHurts()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn guard = UnityEngine.Object.Instantiate(WorldScenes.FlameGuardPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);
            var used = new List<Type>();
            battle.OnBattleStateChanged += (state, last, pawn) => { if (pawn == (IBattlePawn)guard && state == BattleController.States.ExecuteAction) used.Add(pawn.battleActions.currentAction.executor.GetType()); };
            int shotHits = 0;
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == (IBattlePawn)guard && battle.battleQueue[0].battlePawn == by && by.battleActions.currentAction.executor is FlameGuardFireCannon) shotHits++; };

            game.StartBattle(Encounter(guard), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            DefendUntil(game, finn, 40, () => used.Contains(typeof(FlameGuardFireUp)) && shotHits > 0, () => battle.maxEnemyActionPoints);
            var strike = (AbilityAction)((IBattlePawn)guard).battleActions.basicAbility;
            var fireUp = (AbilityAction)((IBattlePawn)guard).battleActions.specialAbilities[0];
            Assert.Contains(typeof(FlameGuardFireCannon), used);
            Assert.Equal(used.Count(u => u == typeof(FlameGuardFireCannon)), shotHits);
            Assert.Equal(strike.baseAbilityPower + fireUp.abilityPower * used.Count(u => u == typeof(FlameGuardFireUp)), strike.abilityPower);
            Assert.True(strike.abilityPower > strike.baseAbilityPower);
            MenuOpens(game, finn);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Fern as the start's builder makes him ambushes Finn, who strikes him until he is down to
        // 85 percent of his health, then defends. His vines hurt Finn and his spores are cast;
        // hurt, with the heroes' action points high, he drains them with his solar sap, each point
        // he takes healing him. Each action ends and the battle goes on.
        [Fact]
        public void FernLashesCastsSporesAndSapsTheHeroesPoints()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn fern = UnityEngine.Object.Instantiate(WorldScenes.FernPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);
            int vineHits = 0;
            var sapped = new List<int>(); // the heroes' action points as each drained point heals him
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == (IBattlePawn)fern && by.battleActions.currentAction.executor is FernVineRush) vineHits++; };
            ((IBattlePawn)fern).OnHeal += (by, pawn, value, revive) => { if (pawn.battleActions.currentAction.executor is FernSolarSap) sapped.Add(battle.actionPoints); };

            List<Type> used = FightUntil(game, finn, fern, () => sapped.Count == 0 && Info(fern).currentHealthPrcnt > 0.85f,
                u => vineHits > 0 && u.Contains(typeof(FernSpores)) && u.Contains(typeof(FernSolarSap)));
            Assert.True(vineHits > 0);
            Assert.Contains(typeof(FernSpores), used);
            Assert.True(sapped.Count > 1 && sapped.Last() < sapped[0]);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The gnome as the start's builder makes him (Gumbalt's other ally) ambushes Finn, who
        // defends: his basic attack strikes Finn with the knife taken from his leg, which he puts
        // back, and his magic implosion strikes Finn as it goes off; each action ends and the
        // battle goes on.
        [Fact]
        public void GnomeStabsWithHisKnifeAndHisImplosionHurts()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn gnome = UnityEngine.Object.Instantiate(WorldScenes.GnomePrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            var look = ((Component)gnome).GetComponent<GnomePawnCustomization>();
            game.random = new Sellaren.Random(2);
            bool? knifeInHand = null;
            int implosionHits = 0;
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) =>
            {
                if (by != (IBattlePawn)gnome) return;
                if (by.battleActions.currentAction.executor is GnomeBasicAbility) knifeInHand = look.armKnife.activeSelf && !look.legKnife.activeSelf;
                else if (by.battleActions.currentAction.executor is GnomeMagicImplosion) implosionHits++;
            };

            FightUntil(game, finn, gnome, () => false, u => knifeInHand != null && implosionHits > 0);
            Assert.True(knifeInHand == true && look.legKnife.activeSelf && !look.armKnife.activeSelf);
            Assert.True(implosionHits > 0);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The battle cube as the start's builder makes it ambushes Finn, who defends: its jinx
        // shot and its colorburst spinshot, a shot of one element at each hero's spot, hurt Finn;
        // each ends as its last shot lands and the battle goes on.
        [Fact]
        public void BattleCubesShotsHurt()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn cube = UnityEngine.Object.Instantiate(WorldScenes.BattleCubePrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            game.random = new Sellaren.Random(2);
            var hitBy = new List<Type>();
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == (IBattlePawn)cube) hitBy.Add(by.battleActions.currentAction.executor.GetType()); };

            FightUntil(game, finn, cube, () => false, u => hitBy.Contains(typeof(BattleCubeJinxShot)) && hitBy.Contains(typeof(BattleCubeColorburstSpinshot)));
            Assert.Contains(typeof(BattleCubeJinxShot), hitBy);
            Assert.Contains(typeof(BattleCubeColorburstSpinshot), hitBy);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The start's pirate against Finn, who defends on his turns. With the enemies' action
        // points full, the pirate throws the weapon in his hand, which hurts Finn; empty-handed, he
        // cannot strike, so his next turn grabs another weapon (the throw's name turns to the
        // grab's); with no points left he strikes with it. Each action ends and the battle goes on.
        [Fact]
        public void PirateThrowsHisWeaponThenStrikesWhileHeHoldsOne()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn pirate = Giant("NME_Pirates_1");
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);
            var used = new List<string>();
            var hurt = new List<Type>();
            battle.OnBattleStateChanged += (state, last, pawn) => { if (pawn == (IBattlePawn)pirate && state == BattleController.States.ExecuteAction) used.Add(pawn.battleActions.currentAction.executor.GetType().Name + " " + Info(pawn).GetComponentInChildren<ThrowWeaponAbility>().hasWeapon); };
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == (IBattlePawn)pirate) hurt.Add(by.battleActions.currentAction.executor.GetType()); };

            game.StartBattle(Encounter(pirate));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            DefendUntil(game, finn, 40, () => used.Contains("PirateBasicAbility True"), () => used.Count == 0 ? battle.maxEnemyActionPoints : 0);
            Assert.Equal(new[] { "ThrowWeaponAbility True", "ThrowWeaponAbility False", "PirateBasicAbility True" }, used);
            Assert.Equal("Grab weapon", ((IBattlePawn)pirate).battleActions.specialAbilities[0].name);
            Assert.Equal(new[] { typeof(ThrowWeaponAbility), typeof(PirateBasicAbility) }, hurt);
            MenuOpens(game, finn);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Gumbalt as the start's builder makes him against Finn, who defends; the enemies' action
        // points are full before each of Finn's turns. Once Gumbalt has summoned his banana guards,
        // the first guard to use his angry swipe only charges it on that turn, hurting no one; his
        // next turn strikes Finn with it. Each action ends and the battle goes on.
        [Fact]
        public void BananaGuardChargesHisAngrySwipeForATurnThenStrikes()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn gumbalt = UnityEngine.Object.Instantiate(WorldScenes.GumbaltPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);
            IBattlePawn guard = null;
            var swipes = new List<bool>();
            var hurt = new List<int>();
            battle.OnBattleStateChanged += (state, last, pawn) =>
            {
                if (state != BattleController.States.ExecuteAction || !(pawn.battleActions.currentAction.executor is BananaGuardAngrySwipe) || guard != null && pawn != guard) return;
                guard = pawn;
                swipes.Add(pawn.bsm.isCharging);
            };
            ((IBattlePawn)finn).OnHurt += (by, pawn, damage, type) => { if (by == guard && by.battleActions.currentAction.executor is BananaGuardAngrySwipe) hurt.Add(swipes.Count); };

            game.StartBattle(Encounter(gumbalt));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            DefendUntil(game, finn, 60, () => swipes.Count >= 2, () => battle.maxEnemyActionPoints);
            MenuOpens(game, finn);
            Assert.Equal("NME_BananaGuard_1", guard.info.ID);
            Assert.Equal(new[] { false, true }, swipes.Take(2));
            Assert.Equal(2, hurt.First());
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Finn and Jake as the start's hero prefabs make them, each with the executors of his
        // Abilities rows, against Gumbalt: on Finn's first turn the radial menu's specials
        // (left-up), his first special (left-up) and its first level (left-up) strike the first
        // enemy and end; with their super bars full, a press of the left stick runs a hero's super
        // ability: Finn's raises Billy's gauntlet, A picks its target and its beam strikes it;
        // Jake's rolls over every enemy as his steamroller and ends with Jake back in his own
        // model. The other turns Finn defends; the battle goes on after each.
        [Fact]
        public void HeroesUseASpecialAbilityAndTheSuperAbility()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATPlayerPawn jake = Join(game, "Jake");
            ATAIPawn gumbalt = UnityEngine.Object.Instantiate(WorldScenes.GumbaltPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.playerProgress.finnStats.UnlockAbility(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub1);
            game.playerProgress.SavePlayerStatsCurrentUltimateBar(ATPlayerPawn.PlayerType.Finn, 1f);
            game.playerProgress.SavePlayerStatsCurrentUltimateBar(ATPlayerPawn.PlayerType.Jake, 1f);
            game.random = new Sellaren.Random(2); // rolls in which none is dodged
            Func<int> lost = () => battle.enemyTeam.ConvertAll(e => e.info.lostHealth).Sum();

            game.StartBattle(Encounter(gumbalt));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            var used = new List<Type>();
            for (int turn = 0; turn < 16 && used.Count < 3; turn++)
            {
                Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
                IBattlePawn pawn = battle.battleQueue[0].battlePawn;
                int before = lost();
                if (pawn.team == Team.Player)
                {
                    MenuOpens(game, finn);
                    pawn = (IBattlePawn)Field(battle.playerBattleDirector, "m_currentPawn").GetValue(battle.playerBattleDirector);
                }
                if (pawn == (IBattlePawn)finn && used.Count == 0)
                {
                    for (int i = 0; i < 3; i++) Point(game, -1f, 1f);
                    Press(game);
                    Assert.Equal("Ability1_Sub1", pawn.battleActions.currentAction.executor.id.ToString());
                }
                else if (pawn == (IBattlePawn)finn && !used.Contains(typeof(FinnsBillysGauntlet)))
                {
                    Hold(game, InputManager.ButtonFlags.ButtonLeftStick);
                    Assert.True(Engine.RunUntil(() => PlayerBattleDirector.States.SelectTarget.Equals(battle.playerBattleDirector.currentState), 120));
                    Press(game);
                }
                else if (pawn == (IBattlePawn)jake && !used.Contains(typeof(JakesSteamroller)))
                {
                    Assert.True(Info(jake).isSuperAbilityReady);
                    Hold(game, InputManager.ButtonFlags.ButtonLeftStick);
                    Assert.False(Go(jake).transform.Find("Jake_MASTER").gameObject.activeSelf);
                }
                else if (pawn.team == Team.Player)
                {
                    Choose(game, InputManager.Axis.LeftStickX, 1f);
                    continue;
                }
                if (pawn.team == Team.Player) used.Add(pawn.battleActions.currentAction.executor.GetType());
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 600));
                if (pawn.team == Team.Player) Assert.True(lost() > before);
            }
            Assert.Equal(typeof(AbilityExecutor), used[0]);
            Assert.Contains(typeof(FinnsBillysGauntlet), used);
            Assert.Contains(typeof(JakesSteamroller), used);
            Assert.True(Go(jake).transform.Find("Jake_MASTER").gameObject.activeSelf);
            Assert.False(Info(jake).isSuperAbilityReady || Info(finn).isSuperAbilityReady);
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction), 600));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The Fire Giant against the four heroes, who defend on their turns, with the enemies' action
        // points full before each of its turns: it casts its ultimate (its fireballs aside); the
        // first two casts only charge it (its animator's "Charged" is on after the second) and hurt
        // no one, the first turning its back to the heroes, the second opening it; the third
        // fires the beam, which hits every hero from the last spot to the first, uncharges it and
        // turns it to the front. Each cast ends and the battle goes on; then the heroes strike until
        // they beat it.
        [Fact]
        public void FireGiantChargesItsUltimateItsBeamHurtsEveryHeroAndHeIsBeatenAfterIt()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            var heroes = new List<IBattlePawn> { finn, Join(game, "Jake"), Join(game, "BMO"), Join(game, "Marceline") };
            ATAIPawn giant = Giant();
            Animator animator = Go(giant).GetComponent<Animator>();
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(2);

            game.StartBattle(Encounter(giant));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            var hurt = new List<IBattlePawn>();
            foreach (IBattlePawn hero in heroes)
                hero.OnHurt += (by, pawn, damage, type) => { if (by.battleActions.currentAction.executor is FireGiantUltimate) hurt.Add(pawn); };
            var charged = new List<float>();
            var stances = new List<FireGiantBattleStateMachine.FireGiantSates>();
            for (int turn = 0; turn < 300 && charged.Count < 3; turn++)
            {
                battle.enemyActionPoints = battle.maxEnemyActionPoints;
                Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
                IBattlePawn pawn = battle.battleQueue[0].battlePawn;
                if (pawn.team == Team.Player)
                {
                    MenuOpens(game, finn);
                    Choose(game, InputManager.Axis.LeftStickX, 1f);
                }
                // The giant's cast is over as the queue moves on (its turn may follow a hero's at once).
                Assert.True(Engine.RunUntil(() => battle.battleQueue[0].battlePawn != pawn || pawn.team == Team.Player && !Is(battle, BattleController.States.ExecuteAction), 600));
                if (pawn != (IBattlePawn)giant || !(giant.battleActions.currentAction.executor is FireGiantUltimate)) continue;
                charged.Add(animator.GetFloat("Charged"));
                stances.Add(((FireGiantBattleStateMachine)giant.bsm).currentFireGiantState);
                Assert.Equal(charged.Count == 3 ? Enumerable.Reverse(heroes) : new IBattlePawn[0], hurt);
            }
            Assert.Equal(new[] { 0f, 1f, 0f }, charged);
            Assert.Equal(new[] { FireGiantBattleStateMachine.FireGiantSates.BackClosed, FireGiantBattleStateMachine.FireGiantSates.BackOpen, FireGiantBattleStateMachine.FireGiantSates.Front }, stances);

            // Back at the front, a blow that hurts him gives him a shield as his turn ends; the
            // heroes strike on until he is beaten.
            for (int turn = 0; Info(giant).isAlive && turn < 60; turn++)
            {
                Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
                if (battle.battleQueue[0].battlePawn.team == Team.Player)
                {
                    MenuOpens(game, finn);
                    Choose(game, InputManager.Axis.LeftStickY, 1f);
                    Press(game);
                }
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 600));
            }
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.ResultScreen), 600));
            Assert.True(battle.wonPreviousBattle);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Finn, grown through the experience he is awarded to the level of three Flame Guards, is
        // ambushed by them: each has his health bar, with his level, in the colour of an enemy no
        // higher than the heroes.
        [Fact]
        public void EveryEnemyHasItsHealthBarWhenAHeroIsAtItsLevel()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            Engine.RunFrames(1);
            while (game.playerProgress.finnLevel < 6)
                UpgradeManager.Instance.AwardExp(ATPlayerPawn.PlayerType.Finn, 100);
            var guards = new List<ATAIPawn> { Giant("NME_FlameGuard_1"), Giant("NME_FlameGuard_1"), Giant("NME_FlameGuard_1") };

            game.StartBattle(new BattleInfo { sceneName = BattleScene, triggerPawns = guards, enemyFleeTransforms = new Transform[0], playerFleeTransforms = new Transform[0] }, false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Engine.RunFrames(5);
            var bars = (List<EnemyHealth>)Field(InGameUI.Instance.BattleHUD, "m_enemyHealthBars").GetValue(InGameUI.Instance.BattleHUD);
            Assert.Equal(guards.ConvertAll(g => (IBattlePawn)g), bars.ConvertAll(b => b.owner));
            foreach (EnemyHealth bar in bars)
            {
                Assert.Equal("6", ((TextMeshProUGUI)Field(bar, "m_levelText").GetValue(bar)).text);
                Assert.Equal(Color.white, ((Image)Field(bar, "m_levelImage").GetValue(bar)).color);
            }
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The Fire Giant against Finn, who defends while the enemies' action points are full
        // before each of his turns: the giant charges his ultimate until his back is open (slowed
        // as he is turned away, he takes his turns the less often). His stance then moves to the
        // closed back (as his clips' stance events switch it), where Finn's blow does its plain 10;
        // the back open again, Finn's first blow that lands on it, ten times its strength, knocks
        // the giant out.
        [Fact]
        public void FireGiantsOpenBackTakesTenfoldDamage()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATAIPawn giant = Giant();
            var stance = (FireGiantBattleStateMachine)giant.bsm;
            BattleController battle = game.battleController;
            game.random = new Sellaren.Random(4);

            game.StartBattle(Encounter(giant));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            DefendUntil(game, finn, 100, () => stance.currentFireGiantState == FireGiantBattleStateMachine.FireGiantSates.BackOpen, () => battle.maxEnemyActionPoints);
            Assert.Equal(0, Info(giant).lostHealth);
            stance.SwitchState(0.3f);
            for (int turn = 0; Info(giant).lostHealth == 0 && turn < 5; turn++)
                Assert.Same(finn, PlayTurn(game, finn, () => Press(game)));
            Assert.Equal(10, Info(giant).lostHealth);
            stance.SwitchState(1f);
            for (int turn = 0; Info(giant).lostHealth == 10 && turn < 5; turn++)
                Assert.Same(finn, PlayTurn(game, finn, () => Press(game)));
            Assert.False(Info(giant).isAlive);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // BMO as the start's prefab makes him, beside Finn, against the Fire Giant. On his first
        // turn the radial menu's specials (left-up), his second special (up) and its first level
        // (left-up) analyze the giant: the analyze screen opens on it, and B closes it once it has
        // shown, which ends the analysis. With his super bar full, a press of the left
        // stick plays his jingle: his tape shows, the party is healed and each hero gets the same
        // buff, and it ends. Finn defends; the battle goes on after each.
        [Fact]
        public void BmoAnalyzesTheEnemyAndPlaysHisJingle()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATPlayerPawn bmo = Join(game, "BMO");
            ATAIPawn giant = Giant();
            BattleController battle = game.battleController;
            AnalyzeController analyze = InGameUI.Instance.AnalyzeHUD;
            game.playerProgress.bmoStats.UnlockAbility(AbilitiesList.Ability2 | AbilitiesList.Ability2_Sub1);
            game.playerProgress.SavePlayerStatsCurrentUltimateBar(ATPlayerPawn.PlayerType.BMO, 1f);
            game.random = new Sellaren.Random(2);

            game.StartBattle(Encounter(giant));
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            var used = new List<Type>();
            for (int turn = 0; turn < 16 && used.Count < 2; turn++)
            {
                Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
                IBattlePawn pawn = battle.battleQueue[0].battlePawn;
                if (pawn.team == Team.Player)
                {
                    MenuOpens(game, finn);
                    pawn = (IBattlePawn)Field(battle.playerBattleDirector, "m_currentPawn").GetValue(battle.playerBattleDirector);
                }
                if (pawn == (IBattlePawn)bmo && used.Count == 0)
                {
                    Point(game, -1f, 1f);
                    Point(game, 0f, 1f);
                    Point(game, -1f, 1f);
                    Press(game);
                    Assert.True(Engine.RunUntil(() => Go(analyze).activeSelf, 120));
                    AnalyzeTextElement name = ((Component)analyze).transform.Find("Name").GetComponent<AnalyzeTextElement>();
                    Assert.Equal("Fire Giant", ((TextMeshProUGUI[])Field(name, "m_text").GetValue(name))[0].text);
                    Engine.RunFrames(30);
                    Hold(game, InputManager.ButtonFlags.ButtonB);
                    Assert.True(Engine.RunUntil(() => !Go(analyze).activeSelf, 60));
                }
                else if (pawn == (IBattlePawn)bmo)
                {
                    Hold(game, InputManager.ButtonFlags.ButtonLeftStick);
                }
                else if (pawn.team == Team.Player)
                {
                    Choose(game, InputManager.Axis.LeftStickX, 1f);
                    continue;
                }
                if (pawn.team == Team.Player) used.Add(pawn.battleActions.currentAction.executor.GetType());
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 900));
            }
            Assert.Equal(new[] { typeof(BmoAnalyze), typeof(BmoJingleExe) }, used);
            Assert.False(Info(bmo).isSuperAbilityReady);
            Assert.Contains(new[] { ItemEffectType.AgilityBuff, ItemEffectType.BasicAttackBuff, ItemEffectType.SpecialAttackBuff }, e => Info(finn).CheckItemEffect(e) && Info(bmo).CheckItemEffect(e));
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction), 600));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Jake as the start's prefab makes him, beside Finn, against Gumbalt, who ambushes them and
        // summons his two guards; on Jake's turns his specials from the radial menu, each ending and
        // the battle going on (Finn defends): his dogerang (the first special's third level) flies
        // past the three enemies and hurts each; his punch (its first level) hurts the first; his
        // decoy (the second special) stands in front of Finn until Jake's next turn; his whirlwind
        // spin slap (the third) hurts its target and, its Boggled chance made sure, leaves him Boggled.
        // His lip sync plays through his stretched model while it is shown, then his own again.
        [Fact]
        public void JakesSpecialsDogerangPunchDecoyAndWhirlwind()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATPlayerPawn jake = Join(game, "Jake");
            ATAIPawn gumbalt = UnityEngine.Object.Instantiate(WorldScenes.GumbaltPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.playerProgress.jakeStats.UnlockAbility(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub3 | AbilitiesList.Ability2 | AbilitiesList.Ability2_Sub1 | AbilitiesList.Ability3 | AbilitiesList.Ability3_Sub1);
            Set(Go(jake).GetComponentInChildren<WhirlwindSpinSlap>(), "m_boggledChance", 100f);
            JakeLipSync lipSync = Go(jake).GetComponent<JakeLipSync>();
            game.random = new Sellaren.Random(2);
            float[][] specials = { new[] { -1f, 1f, -1f, 1f, 1f, 1f }, new[] { -1f, 1f, -1f, 1f, -1f, 1f }, new[] { -1f, 1f, 0f, 1f, -1f, 1f }, new[] { -1f, 1f, 1f, 1f, -1f, 1f } };

            game.StartBattle(Encounter(gumbalt), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            var used = new List<Type>();
            Decoy decoy = null;
            for (int turn = 0; turn < 40 && used.Count < specials.Length; turn++)
            {
                IBattlePawn pawn = Specials(game, finn, jake, specials[used.Count]);
                if (pawn != (IBattlePawn)jake) continue;
                ActionExecutor executor = pawn.battleActions.currentAction.executor;
                Assert.Same(LipSyncOf(jake, "JakeX_MASTER"), Field(lipSync, "m_currentLipSync").GetValue(lipSync));
                Dictionary<IBattlePawn, int> before = battle.enemyTeam.ToDictionary(e => e, e => e.info.lostHealth);
                if (decoy != null)
                {
                    Assert.Null(((IBattlePawn)finn).battlePosition.decoy);
                    Assert.False(decoy.transform.GetChild(0).gameObject.activeSelf);
                }
                used.Add(executor.GetType());
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 900));
                List<IBattlePawn> targets = executor.currentTargets;
                if (executor is Dogerang) Assert.Equal(3, targets.Count);
                if (executor is JakesDecoy)
                {
                    decoy = ((IBattlePawn)finn).battlePosition.decoy;
                    Assert.True(decoy.transform.GetChild(0).gameObject.activeSelf);
                }
                else Assert.True(targets.TrueForAll(t => t.info.lostHealth > before[t]), executor.GetType().Name + " " + targets.Count + " " + string.Join(",", targets.ConvertAll(t => t.info.lostHealth - before[t])));
            }
            Assert.Equal(new[] { typeof(Dogerang), typeof(JakesPunch), typeof(JakesDecoy), typeof(WhirlwindSpinSlap) }, used);
            Assert.True(Info(jake).CheckBunkEffect(BunkEffectType.Boggled));
            Assert.True(Go(jake).transform.Find("Jake_MASTER").gameObject.activeSelf);
            Assert.Same(LipSyncOf(jake, "Jake_MASTER"), Field(lipSync, "m_currentLipSync").GetValue(lipSync));
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction), 600));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static RogoDigital.Lipsync.LipSync LipSyncOf(ATPlayerPawn jake, string model)
        {
            return Go(jake).transform.Find(model).GetComponent<RogoDigital.Lipsync.LipSync>();
        }

        // Finn, BMO and Marceline as the start's prefabs make them against Gumbalt, who ambushes
        // them; on their turns their own strikes from the radial menu hurt the first enemy, each
        // ending and the battle going on: Finn's righteous strike (his second special) grabs his
        // other sword and his own again after, his speedy strike (the third) may repeat; BMO's
        // basic attack and his game changer (his third special) fire their shots; Marceline's claws
        // (her first special) strike until her axe or a failed strike ends them.
        [Fact]
        public void FinnBmoAndMarcelinesOwnStrikes()
        {
            List<string> errors = Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = Finn(game);
            ATPlayerPawn bmo = Join(game, "BMO");
            ATPlayerPawn marceline = Join(game, "Marceline");
            ATAIPawn gumbalt = UnityEngine.Object.Instantiate(WorldScenes.GumbaltPrefab(TestScene.Prefabs), new Vector3(0f, 0f, 20f), Quaternion.identity);
            BattleController battle = game.battleController;
            game.playerProgress.finnStats.UnlockAbility(AbilitiesList.Ability2 | AbilitiesList.Ability2_Sub1 | AbilitiesList.Ability3 | AbilitiesList.Ability3_Sub1);
            game.playerProgress.bmoStats.UnlockAbility(AbilitiesList.Ability3 | AbilitiesList.Ability3_Sub1);
            game.playerProgress.marcelineStats.UnlockAbility(AbilitiesList.Ability1 | AbilitiesList.Ability1_Sub1);
            game.random = new Sellaren.Random(2);
            var plan = new List<KeyValuePair<IBattlePawn, float[]>>
            {
                new KeyValuePair<IBattlePawn, float[]>(finn, new[] { -1f, 1f, 0f, 1f, -1f, 1f }),
                new KeyValuePair<IBattlePawn, float[]>(finn, new[] { -1f, 1f, 1f, 1f, -1f, 1f }),
                new KeyValuePair<IBattlePawn, float[]>(bmo, new[] { 0f, 1f }),
                new KeyValuePair<IBattlePawn, float[]>(bmo, new[] { -1f, 1f, 1f, 1f, -1f, 1f }),
                new KeyValuePair<IBattlePawn, float[]>(marceline, new[] { -1f, 1f, -1f, 1f, -1f, 1f }),
            };
            ATWeapon righteous = Go(finn).GetComponentInChildren<ATWeapon>(true);

            game.StartBattle(Encounter(gumbalt), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Set(Info(gumbalt), "m_agility", -100); // no strike misses him: each must hurt
            var used = new List<Type>();
            for (int turn = 0; turn < 40 && plan.Count > 0; turn++)
            {
                IBattlePawn hero = plan[0].Key;
                IBattlePawn pawn = Specials(game, finn, hero, plan[0].Value);
                if (pawn != hero) continue;
                plan.RemoveAt(0);
                ActionExecutor executor = pawn.battleActions.currentAction.executor;
                IBattlePawn target = executor.currentTargets[0];
                int before = target.info.lostHealth;
                used.Add(executor.GetType());
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 900));
                Assert.True(target.info.lostHealth > before, executor.GetType().Name);
            }
            Assert.Equal(new[] { typeof(FinnsAbility), typeof(SpeedyAbility), typeof(BmoRangedAbility), typeof(BmoGameChanger), typeof(AxeNClaws) }, used);
            Assert.Same(righteous, Field(finn.bsm, "m_currentWeapon").GetValue(finn.bsm));
            Assert.True(finn.weapon.activeSelf && !Go(righteous).activeSelf);
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction), 600));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // One turn: on the hero's, with the party's action points full, the radial menu's buttons
        // the stick points at (x, y pairs) and A for the target; every other hero defends. Gives
        // whose turn it was, the hero's action running.
        static IBattlePawn Specials(SelveNexGame game, ATPlayerPawn finn, IBattlePawn hero, float[] points)
        {
            BattleController battle = game.battleController;
            Assert.True(Engine.RunUntil(() => Is(battle, BattleController.States.SelectAction) || Is(battle, BattleController.States.ExecuteAction), 600));
            IBattlePawn pawn = battle.battleQueue[0].battlePawn;
            if (pawn.team != Team.Player)
            {
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 900));
                return pawn;
            }
            MenuOpens(game, finn);
            pawn = (IBattlePawn)Field(battle.playerBattleDirector, "m_currentPawn").GetValue(battle.playerBattleDirector);
            if (pawn != hero)
            {
                Choose(game, InputManager.Axis.LeftStickX, 1f);
                Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 900));
                return pawn;
            }
            Set(battle, "m_actionPoints", battle.maxActionPoints);
            for (int i = 0; i < points.Length; i += 2) Point(game, points[i], points[i + 1]);
            Press(game);
            Assert.True(Is(battle, BattleController.States.ExecuteAction));
            return pawn;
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
        // chose finishes the choice; the turn's attack plays out. Gives whose turn it was.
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
            Assert.True(Engine.RunUntil(() => !Is(battle, BattleController.States.ExecuteAction), 600));
            return turn;
        }

        // A battle the enemy starts by ambushing Finn. Before each turn the enemies' action points
        // are emptied while the enemy has acted an even number of times, else filled, so that it
        // strikes and uses its specials in turn. On his turns Finn strikes while strike says so,
        // else defends, until done holds of the executors of the enemy's actions (or 80 turns have
        // passed); each action ends and his menu opens again. Gives those executors.
        static List<Type> FightUntil(SelveNexGame game, ATPlayerPawn finn, ATAIPawn enemy, Func<bool> strike, Func<List<Type>, bool> done)
        {
            BattleController battle = game.battleController;
            var used = new List<Type>();
            battle.OnBattleStateChanged += (state, last, pawn) => { if (pawn == (IBattlePawn)enemy && state == BattleController.States.ExecuteAction) used.Add(pawn.battleActions.currentAction.executor.GetType()); };
            game.StartBattle(Encounter(enemy), false, true);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            for (int turn = 0; turn < 80 && !done(used); turn++)
            {
                battle.enemyActionPoints = used.Count % 2 == 0 ? 0 : battle.maxEnemyActionPoints;
                MenuOpens(game, finn);
                bool hit = strike();
                Choose(game, hit ? InputManager.Axis.LeftStickY : InputManager.Axis.LeftStickX, 1f);
                if (hit) Press(game);
            }
            MenuOpens(game, finn);
            return used;
        }

        // Finn's turns, at most the given number, until done: before each, the enemies' action
        // points are set as given, and Finn defends.
        static void DefendUntil(SelveNexGame game, ATPlayerPawn finn, int turns, Func<bool> done, Func<int> enemyPoints)
        {
            for (int turn = 0; turn < turns && !done(); turn++)
            {
                game.battleController.enemyActionPoints = enemyPoints();
                MenuOpens(game, finn);
                Choose(game, InputManager.Axis.LeftStickX, 1f);
            }
        }

        // The element of Gumbalt's blaster: his basic attack's type.
        static AttackType Element(ATAIPawn gumbalt)
        {
            return ((AbilityAction)((IBattlePawn)gumbalt).battleActions.basicAbility).type;
        }

        static bool Is(BattleController battle, BattleController.States state)
        {
            return state.Equals(battle.currentState);
        }

        // The hero's turn: the radial menu opens over him once he idles, ready once it has opened.
        static void MenuOpens(SelveNexGame game, ATPlayerPawn hero)
        {
            PlayerBattleDirector director = game.battleController.playerBattleDirector;
            var menu = (BattleActionSelection)Field(InGameUI.Instance.BattleHUD, "m_actionSelection").GetValue(InGameUI.Instance.BattleHUD);
            Assert.True(Engine.RunUntil(() => PlayerBattleDirector.States.SelectAction.Equals(director.currentState), 1200));
            Assert.True(Engine.RunUntil(() => Go(menu).activeInHierarchy && menu.isMenuReadyForInteraction, 60));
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

        // Once the menu is ready, the stick points at a diagonal button of it (x, y) and A confirms.
        static void Point(SelveNexGame game, float x, float y)
        {
            var menu = (BattleActionSelection)Field(InGameUI.Instance.BattleHUD, "m_actionSelection").GetValue(InGameUI.Instance.BattleHUD);
            Assert.True(Engine.RunUntil(() => menu.isMenuReadyForInteraction, 60));
            string sx = game.inputManager.GetAxisName(InputManager.Axis.LeftStickX), sy = game.inputManager.GetAxisName(InputManager.Axis.LeftStickY);
            Input.SetAxis(sx, x);
            Input.SetAxis(sy, y);
            Engine.RunFrames(2);
            Press(game);
            Input.SetAxis(sx, 0f);
            Input.SetAxis(sy, 0f);
            Engine.RunFrames(1);
        }

        static void Press(SelveNexGame game)
        {
            Hold(game, InputManager.ButtonFlags.ButtonA);
        }

        static void Hold(SelveNexGame game, InputManager.ButtonFlags button)
        {
            string name = game.inputManager.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(2);
            Input.SetButton(name, false);
            Engine.RunFrames(1);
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
            TestScene.Transitions();
            BattleHud();
            Assert.Empty(errors);
            SceneManager.sceneLoaded += OnSceneLoaded;
            return errors;
        }

        // The in-game UI (its exploration HUD asleep) and the battle UI it holds, with the
        // portraits and the table of abilities it draws from; the effects and general pools the
        // fighters' actions take from.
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
            WorldScenes.Portraits();
            WorldScenes.AbilityTable();
            WorldScenes.BattleUI(prefabs, null);
            WorldScenes.EffectsPool(prefabs);
            Pool(prefabs);
        }

        static GameObject Go(Component component)
        {
            return component.gameObject;
        }

        // What the battle scene holds: the arena with its spots and its camera.
        internal static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == WorldScenes.BattleArenaScene) WorldScenes.Arena();
        }

        // Finn, leading the party, with his battle state machine and his basic attack's executor.
        internal static ATPlayerPawn Finn(SelveNexGame game)
        {
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            var finn = (ATPlayerPawn)Call(game, "SpawnPlayer", ATPlayerPawn.PlayerType.Finn, Vector3.zero, true);
            Call(game, "RegisterPartyMember", finn);
            return finn;
        }

        // A hero (Jake, BMO or Marceline) as the start's prefab makes him, joining the party.
        static ATPlayerPawn Join(SelveNexGame game, string name)
        {
            Set(game, "m_" + name.ToLower() + "Prefab", TestScene.PlayerPrefab(name, "HERO_" + name));
            var hero = (ATPlayerPawn)Call(game, "SpawnPlayer", Enum.Parse(typeof(ATPlayerPawn.PlayerType), name), Vector3.zero, true);
            Call(game, "RegisterPartyMember", hero);
            return hero;
        }

        internal static ATAIPawn Giant(string id = "NME_FireGiant_1", Type infoType = null)
        {
            return UnityEngine.Object.Instantiate(WorldScenes.FighterPrefab(TestScene.Prefabs, "Gnome", id, infoType), new Vector3(0f, 0f, 20f), Quaternion.identity);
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
