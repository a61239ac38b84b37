using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The exploration HUD in the world the start program builds: the compass marking the current
    // quest's objective, and the banner naming an island the boat sails into.
    [Collection("Engine")]
    public class HudJobTests : IDisposable
    {
        // A quest started with its objective in the world, 40.5 units ahead of the leader: once
        // the compass is idle it shows one icon reading the distance in whole units; completing
        // the quest takes the icon away.
        [Fact]
        public void CompassShowsTheQuestObjectivesDistanceUntilTheQuestIsCompleted()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            Quest quest = ScriptableObject.CreateInstance<Quest>();
            quest.id = "Q_Lighthouse";
            quest.requirement = new Quest.Requirement { objective = ScriptableObject.CreateInstance<Sellaren.Objective>(), value = 1 };
            game.questDatabase.questList.Add(quest);
            Build<StartQuestEvent>("StartQuest", e => Set(e, "m_quest", quest)).Trigger(null, null);
            Vector3 ahead = ((Component)game.party.leader).transform.position + new Vector3(0f, 0f, 40.5f);
            Build<QuestObjectiveManager>("Objectives", m =>
            {
                Set(m, "m_multipleObjectivesQuest", new List<QuestObjective>());
                Build<QuestObjective>("Lighthouse", ((Component)m).transform, o =>
                {
                    Set(o, "questCondition", new QuestCondition { quest = quest });
                    o.disappearRadius = 5f;
                    ((Component)o).transform.position = ahead;
                });
            });
            HUDCompass compass = InGameUI.Instance.ExplorationHUD.Compass;
            Engine.RunFrames(3);

            HUDCompassIcon icon = Assert.Single(compass.GetComponentsInChildren<HUDCompassIcon>());
            Assert.Equal("40", icon.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

            Build<CompleteQuestEvent>("CompleteQuest", e => Set(e, "m_quest", quest)).Trigger(null, null);
            Engine.RunFrames(1);
            Assert.Empty(compass.GetComponentsInChildren<HUDCompassIcon>());
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // The boat sails into the Ice Kingdom's region: the banner names it and the island is
        // explored and saved, once; the banner's clip ends and hides it. Continuing the game and
        // sailing in again shows the name again but explores nothing new.
        [Fact]
        public void SailingIntoAnIslandNamesItAndExploresItOnlyOnce()
        {
            TestScene.FreshSaveFolder();
            var explored = new List<GameRegion>();
            HUDDiscoveryBanner banner = SailInto(TestScene.Aboard("enter\n"), explored);
            Assert.True(((Component)banner).gameObject.activeSelf);
            Assert.Equal("Ice Kingdom", banner.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(new[] { GameRegion.IceKingdom }, explored);
            Assert.True(Engine.RunUntil(() => !((Component)banner).gameObject.activeSelf, 600));

            explored.Clear();
            SelveNexGame game = TestScene.Aboard("down\nenter\n");
            Assert.True(game.playerProgress.WasIslandExplored(GameRegion.IceKingdom));
            banner = SailInto(game, explored);
            Assert.True(((Component)banner).gameObject.activeSelf);
            Assert.Empty(explored);
            Assert.Equal(new[] { GameRegion.IceKingdom }, game.playerProgress.exploredIslands);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // Jake catches a crate of 10 dosh: the HUD's dosh counter shows the pickup beside the total
        // before it, and as its clip ends the new total, then hides; a bottle with a heart vial shows
        // the item among the loot rewards, alone in the one-reward layout, under its translated title.
        [Fact]
        public void SeaLootCaughtShowsItsDoshOnTheCounterAndItsItemAmongTheRewards()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            GameObject hud = ((Component)InGameUI.Instance.ExplorationHUD).gameObject;
            HUDDoshContainer dosh = hud.GetComponentInChildren<HUDDoshContainer>(true);
            Assert.False(((Component)dosh).gameObject.activeSelf);

            Build<SeaLoot>("Crate", l => Set(l, "m_ItemReward", new ItemReward())).Catch();
            Assert.True(((Component)dosh).gameObject.activeSelf);
            Engine.RunFrames(2);
            Assert.Equal(new[] { "0", "0", "10" }, DoshTexts(dosh));
            Assert.True(Engine.RunUntil(() => !((Component)dosh).gameObject.activeSelf, 120));
            Assert.Equal(new[] { "10", "10", "10" }, DoshTexts(dosh));
            Assert.Equal(10, game.playerProgress.money);

            Build<SeaLoot>("Bottle", l => Set(l, "m_ItemReward", new ItemReward { type = ATItemsManager.ItemsList.Healing_HeartVial, amount = 1 })).Catch();
            HUDLootItem item = Assert.Single(hud.GetComponentsInChildren<HUDLootItem>());
            Assert.Equal("Rewards1", item.transform.parent.parent.name);
            Assert.Equal("Item", ((Localizable)Field(item, "m_title").GetValue(item)).Text.text);
            Localizable tag = (Localizable)Field(item, "m_itemTag").GetValue(item);
            Assert.StartsWith(Singleton<ATItemsManager>.Instance.GetItemInfo((int)ATItemsManager.ItemsList.Healing_HeartVial).title, tag.Text.text);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        static string[] DoshTexts(HUDDoshContainer dosh)
        {
            return System.Array.ConvertAll(((Component)dosh).GetComponentsInChildren<TMPro.TextMeshProUGUI>(true), t => t.text.Trim());
        }

        // A point of interest's camera that asks for the letterbox shows its bars as it pans, and
        // hides them as it releases the camera, the controls coming back.
        [Fact]
        public void PointOfInterestCameraShowsTheLetterboxUntilItReleases()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            LetterBox bars = ((Component)InGameUI.Instance.ExplorationHUD).transform.parent.GetComponentInChildren<LetterBox>(true);
            Assert.False(((Component)bars).gameObject.activeSelf);
            Transform boat = ((Component)UnityEngine.Object.FindObjectOfType<Boat>()).transform;
            Build<PointOfInterestCameraEvent>("Lighthouse", e =>
            {
                Set(e, "m_cameraPosition", new GameObject("From").transform);
                Transform target = new GameObject("Target").transform;
                target.position = boat.position + new Vector3(0f, 0f, 50f);
                Set(e, "m_targetPosition", target);
                Set(e, "m_panningAnimTime", 0.5f);
                Set(e, "m_releaseDelay", 0.5f);
                Set(e, "m_releaseAnimTime", 0.5f);
                Set(e, "m_enableLetterBox", true);
                Set(e, "m_disableLetterBoxOnRelease", true);
            }).Trigger(null, null);

            Assert.True(((Component)bars).gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => !((Component)bars).gameObject.activeSelf, 240));
            Assert.True(Engine.RunUntil(() => ((ATPlayerController)game.party.leader.GetController()).currentControlState.movementEnabled, 120));
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // Ashore, the island's pirate stands within the marks' range of the camera: a mark shows over
        // his head with his level; taken far off, his mark goes back to the pool.
        [Fact]
        public void NearbyEnemyShowsItsLevelMarkUntilItIsFarOff()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            ATAIPawn pirate = UnityEngine.Object.FindObjectOfType<ATAIPawn>();
            Assert.True(Engine.RunUntil(() => pirate.levelIndicator != null, 60));
            EnemyLevelIndicator mark = pirate.levelIndicator;
            Engine.RunFrames(1);
            Assert.True(((Component)mark).gameObject.activeInHierarchy);
            Assert.Equal(((IBattlePawn)pirate).info.level.ToString(), ((Component)mark).GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(((Component)pirate).transform.position + Vector3.up * ((IBattlePawn)pirate).info.height, ((Component)mark).transform.position);

            ((Component)pirate).transform.position += new Vector3(0f, 0f, 100f);
            Assert.True(Engine.RunUntil(() => !((Component)mark).gameObject.activeSelf, 60));
            Assert.Null(pirate.levelIndicator);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // The region's trigger in the sea ahead of the boat (its name is in the game's table of
        // regions), and the boat sailing into it.
        static HUDDiscoveryBanner SailInto(SelveNexGame game, List<GameRegion> explored)
        {
            game.playerProgress.OnIslandUnlockedChanged += explored.Add;
            Transform boat = ((Component)UnityEngine.Object.FindObjectOfType<Boat>()).transform;
            Build<GameRegionExploredTrigger>("IceKingdomShore", t =>
            {
                ((Component)t).gameObject.AddComponent<BoxCollider>().isTrigger = true;
                ((Component)t).transform.position = boat.position + boat.forward * 6f;
                Set(t, "exploredRegion", new GameRegionBannerEntry { regionType = GameRegion.IceKingdom, bannerLeft = new Sprite(), bannerRight = new Sprite() });
            });
            HUDDiscoveryBanner banner = ((Component)InGameUI.Instance.ExplorationHUD).GetComponentInChildren<HUDDiscoveryBanner>(true);
            string throttle = game.inputManager.GetAxisName(InputManager.Axis.LeftStickY);
            Input.SetAxis(throttle, 1f);
            Assert.True(Engine.RunUntil(() => ((Component)banner).gameObject.activeSelf, 240));
            Input.SetAxis(throttle, 0f);
            return banner;
        }

        public void Dispose()
        {
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
