using System.Collections.Generic;
using System.Linq;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Rules that rest on values the first commit named in two ways (line types, answers, bunk
    // effects, stock chances).
    [Collection("Engine")]
    public class MismatchRuleTests
    {
        // One interrogation as InterrogationController plays it: the question comes from the NPCLine
        // rows, Jake's good-cop answer is GoodCopFinn + 1, a right answer gets the CorrectReply and
        // the next tier's question, and picking the same hero twice plays the out-of-turn lines.
        [Fact]
        public void InterrogationTurnPlaysTheRowsOfItsLineTypes()
        {
            Engine.Reset();
            var dialog = ScriptableObject.CreateInstance<InterrogationDialog>();
            dialog.Load(1);
            dialog.SetCurrentTier(0);

            var start = dialog.GetDialog(InterrogationLineType.None, InterrogationLineType.None, true, false);
            Assert.Equal(new[] { "TID_Interrogation_01_T1_NPCLine_1" }, start.Select(n => n.dialog.text));
            Assert.Equal(InterrogationAnswer.GoodCop, dialog.GetExpectedAnswer());

            InterrogationLineType answer = InterrogationLineType.GoodCopFinn;
            ++answer;
            var turn = dialog.GetDialog(answer, InterrogationLineType.CorrectReply, true, true);
            Assert.Equal(new[] { "TID_Interrogation_01_T1_GoodCopJake_1", "TID_Interrogation_01_T1_CorrectReply_1", "TID_Interrogation_01_T2_NPCLine_1" },
                turn.Select(n => n.dialog.text));
            Assert.Equal(InterrogationAnswer.BadCop, dialog.GetExpectedAnswer());

            var repeat = dialog.GetDialog(InterrogationLineType.RepeatJake, InterrogationLineType.RepeatNPC, false, false);
            Assert.Equal(new[] { "TID_Interrogation_01_OutOfTurnJake_1", "TID_Interrogation_01_OutOfTurnNPC_1" }, repeat.Select(n => n.dialog.text));
        }

        // The Fire Giant's basic attack (Abilities row: Overheat, 20%) queues Overheat on Finn about
        // one turn in five, applied at the end of the turn; at his next turn start it burns a tenth
        // of his health (OverheatAttackModifier), and the Cure_Overheat item takes it away.
        [Fact]
        public void BunkEffectLandsInBattleAndItsItemCuresIt()
        {
            ATPlayerPawn finn;
            ATAIPawn giant;
            BattleScene.StartBattle(3, out finn, out giant);
            var changes = new List<bool>();
            finn.info.OnBunkEffectsChanged += (pawn, added, effects) => changes.Add(added);
            var hurts = new List<int>();
            finn.OnHurt += (instigator, pawn, damage, type) => hurts.Add(damage);
            var blast = (AbilityAction)giant.battleActions.basicAbility;
            Assert.Equal(BunkEffectType.Overheat, blast.bunkEffect);

            int landed = 0;
            for (int turn = 0; turn < 200; turn++)
            {
                finn.info.TryApplyBunkEffect(blast);
                finn.info.EndOfTurn();
                if (finn.info.CheckBunkEffect(BunkEffectType.Overheat))
                {
                    landed++;
                    finn.info.RemoveBunkEffects(BunkEffectType.Overheat);
                }
            }
            Assert.InRange(landed, 25, 55);

            while (!finn.info.CheckBunkEffect(BunkEffectType.Overheat))
            {
                finn.info.TryApplyBunkEffect(blast);
                finn.info.EndOfTurn();
            }
            finn.info.StartNewTurn().MoveNext();
            Assert.Equal(2, finn.info.lostHealth);
            Assert.Equal(new[] { 2 }, hurts);

            ATInventoryItem cure = ATItemsManager.Instance.GetItemInfo((int)ATItemsManager.ItemsList.Cure_Overheat);
            changes.Clear();
            cure.UseItem(finn, new List<IBattlePawn> { finn });
            Assert.False(finn.info.CheckBunkEffect(BunkEffectType.Overheat));
            Assert.Empty(finn.info.currentBunkEffects);
            Assert.Equal(new[] { false }, changes);
        }

        // Effects that rule each other out: Freeze on an overheated pawn only puts the heat out,
        // and a pawn immune to Overheat (the Fire Giant's Immune cell) never gets it, even when
        // the roll lands.
        [Fact]
        public void BunkEffectsCancelAndImmunityHolds()
        {
            ATPlayerPawn finn;
            ATAIPawn giant;
            BattleScene.StartBattle(3, out finn, out giant);
            finn.info.OnBunkEffectsChanged += (pawn, added, effects) => { };
            giant.info.OnBunkEffectsChanged += (pawn, added, effects) => { };

            finn.info.ApplyBunkEffect(giant, BunkEffectType.Overheat);
            finn.info.ApplyBunkEffect(giant, BunkEffectType.Freeze);
            Assert.False(finn.info.CheckBunkEffect(BunkEffectType.Overheat | BunkEffectType.Freeze));
            Assert.Empty(finn.info.currentBunkEffects);

            var blast = (AbilityAction)giant.battleActions.basicAbility;
            blast.bunkEffectChance = 1f;
            giant.info.TryApplyBunkEffect(blast);
            giant.info.EndOfTurn();
            Assert.False(giant.info.CheckBunkEffect(BunkEffectType.Overheat));
        }

        // The shop sells the item assets ATItemsManager.Load reads from Resources/Items, one per
        // ItemsList member: a shop rolls each item sold in its region against the item's stock
        // chance (Shop/ATItemShopStockChancesDB: 90, 70, 50, 30, 15 and 5 percent from VeryCommon
        // to SuperRare) and stocks an amount from its range; no item is sold at sea.
        [Fact]
        public void ShopStocksEachItemAtItsStockChance()
        {
            SelveNexGame game = BattleScene.StartGame();
            ATItemsManager manager = ATItemsManager.Instance;
            Assert.True(Engine.RunUntil(() => manager.shopStockChances != null, 120));
            Assert.Equal(Enumerable.Range(0, (int)ATItemsManager.ItemsList.None), manager.itemDefinitions.Select(i => i.id).OrderBy(id => id));
            game.random = new Sellaren.Random(11);

            var stocked = manager.itemDefinitions.ToDictionary(i => i, i => 0);
            const int shops = 1000;
            for (int n = 0; n < shops; n++)
            {
                foreach (var entry in Stock(GameRegion.CandyKingdom))
                {
                    stocked[entry.Key]++;
                    var range = manager.shopStockAmounts.GetShopAmountRange(entry.Key.shopData.Find(d => d.shopLocation == GameRegion.CandyKingdom).stockAmountId);
                    Assert.InRange(entry.Value, range.min, range.max - 1);
                }
            }
            int[] chances = { 90, 70, 50, 30, 15, 5 };
            foreach (var item in stocked)
            {
                int chance = chances[(int)item.Key.shopData.Find(d => d.shopLocation == GameRegion.CandyKingdom).stockChanceId];
                Assert.InRange(item.Value * 100f / shops, chance - 6f, chance + 6f);
            }
            Assert.Empty(Stock(GameRegion.Ocean));
        }

        // A new shop's stock in one region, all item types together.
        static IEnumerable<KeyValuePair<ATInventoryItem, int>> Stock(GameRegion region)
        {
            GameObject go = new GameObject("Shop");
            go.SetActive(false);
            ATShop shop = go.AddComponent<ATShop>();
            BattleScene.Set(shop, "m_shopLocation", region);
            go.SetActive(true);
            ATItemsCollection stock = shop.GetStock();
            return stock.healingItems.Concat(stock.cureItems).Concat(stock.defenceItems).Concat(stock.attackItems).Concat(stock.specialItems);
        }
    }
}
