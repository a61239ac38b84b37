using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Rules read from the data tables: levelling from the Upgrades rows, battle damage from the
    // Entities, Abilities, Upgrades and BattleConstants rows, text from LocalizationData.
    [Collection("Engine")]
    public class DataTableTests
    {
        // Finn earns experience through the Level row's spans (100, 150, 200, 250): one award
        // landing short of level 5 raises him to 4 with one level-up call; the next point reaches
        // 5, the Ability1 row's Sub_2 level, which unlocks Ability1_Sub2 but nothing of the locked
        // Ability2. Unlocking Ability2 later catches up on the subs his level has passed.
        [Fact]
        public void AwardingExperienceLevelsUpAndUnlocksSubAbilities()
        {
            SelveNexGame game = BattleScene.StartGame();
            UpgradeManager upgrades = UpgradeManager.Instance;
            Assert.True(Engine.RunUntil(() => upgrades.isLoadingComplete, 120));
            PlayerProgress progress = game.playerProgress;
            var levelUps = new List<ATPlayerPawn.PlayerType>();
            var unlocks = new List<AbilitiesList>();
            upgrades.OnLevelUp += p => levelUps.Add(p);
            upgrades.OnAbilityUnlocked += (p, a) => unlocks.Add(a);

            Assert.True(upgrades.AwardExp(ATPlayerPawn.PlayerType.Finn, 699));
            Assert.Equal(4, progress.finnLevel);
            Assert.Equal(new[] { ATPlayerPawn.PlayerType.Finn }, levelUps);
            Assert.Equal(450, upgrades.GetUpgradeInfo(ATPlayerPawn.PlayerType.Finn).expInfo.startingValue);
            Assert.Empty(unlocks);

            Assert.True(upgrades.AwardExp(ATPlayerPawn.PlayerType.Finn, 1));
            Assert.Equal(5, progress.finnLevel);
            Assert.Equal(700, progress.finnStats.currentXP);
            Assert.Equal(new[] { AbilitiesList.Ability1_Sub2 }, unlocks);
            Assert.True(upgrades.GetAbilityLocked(ATPlayerPawn.PlayerType.Finn, AbilitiesList.Ability2_Sub1));
            Assert.False(upgrades.AwardExp(ATPlayerPawn.PlayerType.Finn, 10));

            unlocks.Clear();
            upgrades.UnlockAbility(ATPlayerPawn.PlayerType.Finn, AbilitiesList.Ability2);
            Assert.Equal(new[] { AbilitiesList.Ability2_Sub1, AbilitiesList.Ability2_Sub2, AbilitiesList.Ability2 }, unlocks);
            Assert.Equal(2, levelUps.Count);

            // Jake (same rows) jumps in one award from level 1 past 5 to 6: the skipped Sub_2
            // level still unlocks Ability1_Sub2.
            unlocks.Clear();
            Assert.True(upgrades.AwardExp(ATPlayerPawn.PlayerType.Jake, 1000));
            Assert.Equal(6, progress.jakeLevel);
            Assert.Equal(new[] { AbilitiesList.Ability1_Sub2 }, unlocks);
        }

        // Finn's basic attack has the power of his BasicAttack upgrade row (10) times his Strength
        // (1), raised by the random roll up to RandomDamageModifier (0.1) and cut by the Fire
        // Giant's melee Defence 25 (x0.9); Physical meets "SomeEffect" (no bonus, Normal hit). As
        // Ice it meets "ExtremlyWeak": double power and a Critical hit.
        [Fact]
        public void HeroBasicAttackDamagesEnemyFromTheRows()
        {
            ATPlayerPawn finn;
            ATAIPawn giant;
            BattleScene.StartBattle(5, out finn, out giant);
            var rolls = new Sellaren.Random(5);
            var hits = new List<int>();
            giant.OnHurt += (instigator, pawn, damage, type) => hits.Add(damage);
            var attack = (AbilityAction)finn.battleActions.basicAbility;

            Assert.Equal(DamageType.Normal, giant.info.TryHurt(attack));
            int physical = Mathf.CeilToInt(10f * (1f + rolls.value * 0.1f) * 0.9f);

            attack.type = AttackType.Ice;
            Assert.Equal(DamageType.Critical, giant.info.TryHurt(attack));
            int ice = Mathf.CeilToInt(20f * (1f + rolls.value * 0.1f) * 0.9f);

            Assert.Equal(new[] { physical, ice }, hits);
            Assert.Equal(physical + ice, giant.info.lostHealth);
        }

        // A line with a button tag comes back with the tag replaced by the sprite of the button
        // the input actions bind it to; without a row the id itself comes back.
        [Fact]
        public void TranslateReplacesButtonTagWithItsSprite()
        {
            BattleScene.StartGame();
            Assert.Equal("Reconnect your controller and press <sprite=\"ButtonIcons_PC\" index=1> to continue.",
                "TID_InputAction_ControllerDisconnected_Body".Translate(LocalizationType.Generic));
            Assert.Equal("TID_NoSuchLine", "TID_NoSuchLine".Translate(LocalizationType.Generic));
        }
    }
}
