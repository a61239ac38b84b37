using System.Collections.Generic;
using System.Linq;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // What a player earns and spends: training upgrades bought with dosh, loot caught at sea,
    // chests only Marceline opens, each counted for achievements, and items picked up ashore.
    [Collection("Engine")]
    public class RewardJobTests
    {
        // The game of the first scene and the main camera the heroes look for, its progress loaded
        // (fresh saves) and the world loaded (saving waits for it); setup sets more before the game
        // wakes.
        static SelveNexGame StartGame(System.Action<SelveNexGame> setup = null)
        {
            TestScene.StartGameWithCamera(setup);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 100));
            game.worldLoadedFirstTime = true;
            return game;
        }

        static int Count(string counter)
        {
            AchievementManager achievements = Singleton<AchievementManager>.Instance;
            return (int)Field(achievements, counter).GetValue(achievements);
        }

        // A hero made from its prefab (awake, not playing until a party registers it); its stats
        // come from the upgrade manager once that has loaded.
        static ATPlayerPawn Hero(ATPlayerPawn.PlayerType type)
        {
            return Object.Instantiate(TestScene.PlayerPrefab(type.ToString(), "HERO_" + type));
        }

        static GameObject ChildObject(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        #region Training

        // A new game aboard, with the notebook tutorial, which opens training, and the training
        // one finished; Finn has reached level 2 (at level 1 no stat can rise yet) and has the dosh.
        static SelveNexGame ReadyToTrain(int money)
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            PlayerProgress progress = game.playerProgress;
            progress.FinishTutorial(Tutorial.Type.Notebook);
            progress.FinishTutorial(Tutorial.Type.Training);
            progress.finnLevel = 2;
            progress.money = money;
            UpgradeManager.Instance.Load();
            return game;
        }

        // Keys typed as the start takes them.
        static void Keys(SelveNexGame game, string keys)
        {
            foreach (string key in keys.Split(' ')) SelveNex.Player.Program.Press(game.inputManager, key);
        }

        // Start pauses, the bumper turns twice to the Heroes page, A trains the selected hero
        // (Finn): the screen fades out into the sea's training scene and in on its HUD.
        static void OpenTraining(SelveNexGame game)
        {
            Keys(game, "p e e enter");
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Training && game.trainingController.AcceptInput, 300));
        }

        static bool Posted(Component source, string sound)
        {
            return Fabric.EventManager.Instance.IsEventActive(sound, ((Component)source).gameObject);
        }

        // Opened from the Heroes page, training shows Finn's stats; up and A buy Accuracy for its
        // dosh cost (50 at this level, from the Upgrades sheet), a point saved in Finn's upgrades,
        // and the upgrade manager rebuilds his accuracy from the sheet. B fades back to the boat
        // and closes the training scene.
        [Fact]
        public void TrainingFromTheHeroesPageBuysAnUpgradeWithDoshAndBLeaves()
        {
            SelveNexGame game = ReadyToTrain(60);
            PawnInfo info = game.party.finn.info;
            Assert.Equal(8, info.accuracy);
            OpenTraining(game);
            Assert.True(SceneManager.GetSceneByName("TrainingScene_Ocean_Gameplay").isLoaded);

            Keys(game, "up enter");
            Assert.Equal(10, game.playerProgress.money);
            Assert.Equal(1, game.playerProgress.finnStats.accuracy);
            Assert.Equal(9, info.accuracy);

            Keys(game, "b");
            Assert.True(Engine.RunUntil(() => game.trainingController == null, 300));
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.False(SceneManager.GetSceneByName("TrainingScene_Ocean_Gameplay").isLoaded);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // One dosh short of the cost, the upgrade is refused: no dosh taken, no point added, the
        // error sound plays.
        [Fact]
        public void TrainingWithoutEnoughDoshBuysNothing()
        {
            SelveNexGame game = ReadyToTrain(49);
            OpenTraining(game);

            Keys(game, "up enter");

            Assert.Equal(49, game.playerProgress.money);
            Assert.Equal(0, game.playerProgress.finnStats.accuracy);
            Assert.True(Posted(Object.FindObjectOfType<TrainingRadialGroup>(), "sfx/gui/battle/gen/menu_error"));
        }

        // Until the notebook tutorial is finished the Heroes page offers no training: A leaves the
        // game paused on the page.
        [Fact]
        public void TrainingWaitsForTheNotebookTutorial()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");

            Keys(game, "p e e enter wait wait");

            Assert.IsType<PauseMenuHeroes>(MenuManager.Instance.CurrentMenu);
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.Null(game.trainingController);
        }

        #endregion

        #region Sea loot

        // The world's loot pool (crates, bottles, and the fish side quests use, whose objective
        // is set on its prefab: here on the pool's fish) and the items manager that items are given
        // through.
        static void SeaLootScene(Sellaren.Objective fishObjective = null)
        {
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            LootPool pool = SelveNex.Player.WorldScenes.SeaLootPool(TestScene.Prefabs);
            foreach (SeaLoot fish in ((Component)pool).GetComponentsInChildren<SeaLoot>(true).Where(l => l.name.StartsWith("Fish")))
                Set(fish, "m_SideQuestObjective", fishObjective);
        }

        // A one-shot loot area the boat sails into: it fills with its loot.
        static List<SeaLoot> SailInto(int count, System.Action<SeaLootArea> setup)
        {
            SeaLootArea area = Build<SeaLootArea>("SeaLootArea", a =>
            {
                SphereCollider sphere = ((Component)a).gameObject.AddComponent<SphereCollider>();
                sphere.radius = 10;
                sphere.isTrigger = true;
                Set(a, "m_SpawnArea", sphere);
                Set(a, "m_NumberOfLootToSpawn", count);
                Set(a, "m_ItemsToReward", new ATItemsManager.ItemsList[0]);
                Set(a, "m_TimeToFullRespawn", -1f);
                setup(a);
            });
            Engine.RunFrames(1);
            var boat = new GameObject("Boat");
            boat.tag = "Boat";
            boat.AddComponent<Rigidbody>().isKinematic = true;
            boat.AddComponent<BoxCollider>();
            boat.transform.position = ((Component)area).transform.position;
            Engine.RunFrames(2);
            return Object.FindObjectsOfType<SeaLoot>().ToList();
        }

        // Jake catches the loot an area spawned: each piece pays its dosh, goes back to the pool
        // and counts as sea loot collected.
        [Fact]
        public void SeaLootCaughtGivesDoshAndCounts()
        {
            SelveNexGame game = StartGame();
            SeaLootScene();
            List<SeaLoot> loot = SailInto(2, a =>
            {
                Set(a, "m_MinDoshReward", 10);
                Set(a, "m_MaxDoshReward", 11);
            });
            Assert.Equal(2, loot.Count);

            foreach (SeaLoot piece in loot)
                piece.Catch();

            Assert.Equal(20, game.playerProgress.money);
            Assert.All(loot, piece => Assert.False(piece.gameObject.activeSelf));
            Assert.Equal(2, Count("m_seaLootCollected"));
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // Loot from an area that gives items gives the item and no dosh; the fish of a side-quest
        // area advance their objective and give neither.
        [Fact]
        public void SeaLootGivesItemOrQuestProgressInsteadOfDosh()
        {
            var quest = ScriptableObject.CreateInstance<Quest>();
            quest.id = "Q_Fish";
            var objective = ScriptableObject.CreateInstance<Sellaren.Objective>();
            objective.nameID = "TID_Objective_Fish";
            quest.requirement = new Quest.Requirement { objective = objective, value = 1 };
            var quests = ScriptableObject.CreateInstance<QuestDatabase>();
            quests.questList = new List<Quest> { quest };
            quests.questObjectives = new List<Sellaren.Objective> { objective };
            SelveNexGame game = StartGame(g => g.questDatabase = quests);
            SeaLootScene(objective);
            Assert.True(Engine.RunUntil(() => UpgradeManager.Instance.isLoadingComplete, 10));
            game.party.AddMember(Hero(ATPlayerPawn.PlayerType.Jake));
            Build<StartQuestEvent>("StartQuest", h => Set(h, "m_quest", quest)).Trigger(null, null);
            int sand = Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Attack_BagOfSand);

            SailInto(1, a =>
            {
                Set(a, "m_ProbabilityOfItem", 100);
                Set(a, "m_ItemsToReward", new[] { ATItemsManager.ItemsList.Attack_BagOfSand });
                Set(a, "m_MinDoshReward", 10);
                Set(a, "m_MaxDoshReward", 11);
            }).Single().Catch();
            Assert.Equal(sand + 1, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Attack_BagOfSand));

            SailInto(1, a => Set(a, "m_SideQuestFishArea", true)).Single().Catch();
            Assert.True(game.playerProgress.questLog.HasCompletedQuest(quest));

            Assert.Equal(0, game.playerProgress.money);
            Assert.Equal(2, Count("m_seaLootCollected"));
        }

        // The pool hands a caught piece on to the next area that fills: from an area that gives
        // dosh it pays dosh, not the item it carried for the last area.
        [Fact]
        public void PooledSeaLootFromDoshAreaGivesDoshNotItsLastItem()
        {
            SelveNexGame game = StartGame();
            SeaLootScene();
            SeaLoot first = SailInto(1, a =>
            {
                Set(a, "m_ProbabilityOfItem", 100);
                Set(a, "m_ItemsToReward", new[] { ATItemsManager.ItemsList.Attack_BagOfSand });
            }).Single();
            first.Catch();
            Engine.RunFrames(2);

            SeaLoot again = SailInto(1, a =>
            {
                Set(a, "m_MinDoshReward", 10);
                Set(a, "m_MaxDoshReward", 11);
            }).Single();
            Assert.Same(first, again);
            again.Catch();

            Assert.Equal(10, game.playerProgress.money);
            Assert.Equal(1, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Attack_BagOfSand));
        }

        #endregion

        #region Chests

        // A lookout with one locked chest (100 dosh and a bag of sand inside), as a level holds
        // them: the chest sits under its root, which shakes with it.
        static LockedChest ChestUnderLookout()
        {
            LockedChest chest = null;
            Build<PirateLookout>("Lookout", l =>
            {
                GameObject root = ChildObject(((Component)l).gameObject, "ChestRoot");
                chest = Build<LockedChest>("Chest", root.transform, c =>
                {
                    ((Component)c).gameObject.AddComponent<Animator>();
                    Set(c, "uniqueId", "chest-1");
                    Set(c, "m_rewards", new[]
                    {
                        new Reward(RewardType.Money, string.Empty, 100, UpgradeType.None, ATItemsManager.ItemsList.None, ATPlayerPawn.PlayerType.None),
                        new Reward(RewardType.Item, string.Empty, 1, UpgradeType.None, ATItemsManager.ItemsList.Attack_BagOfSand, ATPlayerPawn.PlayerType.None),
                    });
                });
                Set(l, "uniqueId", "lookout-1");
                Set(l, "m_activeVFX", ChildObject(((Component)l).gameObject, "VFX"));
                l.m_isMapTracked = false;
                l.m_lockedChestToMap = new List<LockedChest> { chest };
            });
            Engine.RunFrames(1);
            return chest;
        }

        static SelveNexGame StartChestGame(out ATPlayerPawn marceline)
        {
            SelveNexGame game = StartGame();
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            Assert.True(Engine.RunUntil(() => UpgradeManager.Instance.isLoadingComplete, 10));
            marceline = Hero(ATPlayerPawn.PlayerType.Marceline);
            game.party.AddMember(marceline);
            // The boat a save asks for its passengers once the party has members.
            var boat = new GameObject("Boat");
            boat.SetActive(false);
            Set(boat.AddComponent<Boat>(), "m_passengers", new SidequestPassengerDropoff[0]);
            Set(game, "boat", boat.GetComponent<Boat>());
            return game;
        }

        // Marceline's hit opens the chest: its rewards are given, it counts as a chest collected,
        // and the save holds it opened, so in the next session it loads open.
        [Fact]
        public void MarcelineOpensChestForRewardsAndItStaysOpened()
        {
            ATPlayerPawn marceline;
            SelveNexGame game = StartChestGame(out marceline);
            LockedChest chest = ChestUnderLookout();

            chest.Hurt(1, false, ((Component)marceline).gameObject);

            Assert.False(chest.IsAlive());
            Assert.Equal(100, game.playerProgress.money);
            Assert.Equal(1, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Attack_BagOfSand));
            Assert.Equal(1, Count("m_chestsCollected"));
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));

            Engine.RunFrames(5);
            game = TestScene.RestartGame<SelveNexGame>(null);
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 100));
            Assert.Equal(100, game.playerProgress.money);
            Assert.False(ChestUnderLookout().IsAlive());
        }

        // Any other hero only shakes the chest: it stays shut, gives nothing and counts nothing.
        [Fact]
        public void ChestOnlyShakesForOtherHeroes()
        {
            ATPlayerPawn marceline;
            SelveNexGame game = StartChestGame(out marceline);
            ATPlayerPawn finn = Hero(ATPlayerPawn.PlayerType.Finn);
            LockedChest chest = ChestUnderLookout();

            chest.Hurt(1, false, ((Component)finn).gameObject);

            Assert.True(chest.IsAlive());
            Assert.Equal(0, game.playerProgress.money);
            Assert.Equal(0, Count("m_chestsCollected"));
            Assert.Null(game.playerProgress.GetSavePirateLookoutAndChests("lookout-1"));
        }

        #endregion

        #region Pickups

        // An apple a level places on the island a step ahead of the landed leader: walked into, it
        // gives the item its id names, one apple, and is gone.
        [Fact]
        public void LeaderWalkedIntoAnItemPickupGetsTheItem()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            Transform leader = ((Component)game.party.leader).transform;
            ATItem apple = Build<ATItem>("Apple", i =>
            {
                ((Component)i).gameObject.AddComponent<BoxCollider>().isTrigger = true;
                ((Component)i).transform.position = leader.position + new Vector3(0f, 0.5f, 2f);
                Set(i, "m_itemID", "Healing_Apple");
            });
            int apples = Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Healing_Apple);

            Keys(game, "w");

            Assert.Equal(apples + 1, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Healing_Apple));
            Assert.True(apple == null);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        #endregion
    }
}
