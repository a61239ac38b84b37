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
            Animator clip = banner.GetComponent<Animator>();
            clip.SetBool("Active", true);
            Engine.RunFrames(1);
            clip.SetBool("Active", false);
            Engine.RunFrames(1);
            Assert.False(((Component)banner).gameObject.activeSelf);
            Engine.RunFrames(5);

            explored.Clear();
            SelveNexGame game = TestScene.Aboard("down\nenter\n");
            Assert.True(game.playerProgress.WasIslandExplored(GameRegion.IceKingdom));
            banner = SailInto(game, explored);
            Assert.True(((Component)banner).gameObject.activeSelf);
            Assert.Empty(explored);
            Assert.Equal(new[] { GameRegion.IceKingdom }, game.playerProgress.exploredIslands);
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
