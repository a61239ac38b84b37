using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using SelveNex.Player;
using TMPro;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // An interrogation at the table (the wheel picks good or bad cop and Finn or Jake, the suspect
    // answers from the InterrogationText rows, the result screen pays out) and the tutorial tips a
    // level shows once.
    [Collection("Engine")]
    public class InterrogationTutorialTests : IDisposable
    {
        const int WinDosh = 75;
        const ATItemsManager.ItemsList WinItem = ATItemsManager.ItemsList.Attack_BagOfSand;

        #region Interrogation

        // The suspect is questioned over two tiers (one right answer each): the wheel's quarter
        // picks the answer and the hero, the hero's line and the suspect's reply come from the rows
        // of interrogation 1, and a win pays the room's dosh and item and ends in exploration.
        [Fact]
        public void InterrogationWonWithTheWheelPaysItsRewardAndReturnsToExploration()
        {
            Table table = Scene(3);
            SelveNexGame game = SelveNexGame.ATInstance;

            Start(table);
            Assert.Equal("TID_Interrogation_01_T1_NPCLine_1", Speak(table.ui).text);

            // Tier 1 wants good cop: Finn's good-cop quarter.
            Spin(table, InterrogationAnswer.GoodCop, InterrogationActor.Finn);
            DialogNode answer = Speak(table.ui);
            Assert.Equal("TID_Interrogation_01_T1_GoodCopFinn_1", answer.text);
            Assert.Equal(InterrogationActor.DetectiveFinn, answer.speaker);
            Assert.Equal("TID_Interrogation_01_T1_CorrectReply_1", Speak(table.ui).text);
            Assert.Equal("TID_Interrogation_01_T2_NPCLine_1", Speak(table.ui).text);

            // Tier 2 wants bad cop, and the other hero must speak: Jake's bad-cop quarter wins.
            Spin(table, InterrogationAnswer.BadCop, InterrogationActor.Jake);
            Assert.Equal("TID_Interrogation_01_T2_BadCopJake_1", Speak(table.ui).text);
            Assert.Equal("TID_Interrogation_01_Pass_1", Speak(table.ui).text);

            InterrogationResult result = InterrogationResult.Instance;
            Assert.True(Engine.RunUntil(() => result.gameObject.activeSelf, 30));
            Press(game, InputManager.ButtonFlags.ButtonA);
            Assert.Equal(WinDosh, game.playerProgress.money);
            Assert.Equal(2, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)WinItem));

            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration, 300));
            Assert.False(table.room.gameObject.activeSelf);
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // With one point of health a wrong answer loses: the result screen offers a retry, which
        // pays nothing, keeps the interrogation going and asks the first question again.
        [Fact]
        public void LostInterrogationOffersARetryAndPaysNothing()
        {
            Table table = Scene(1);
            SelveNexGame game = SelveNexGame.ATInstance;
            Start(table);
            Speak(table.ui);

            Spin(table, InterrogationAnswer.BadCop, InterrogationActor.Finn);
            Assert.Equal("TID_Interrogation_01_T1_BadCopFinn_1", Speak(table.ui).text);
            Assert.Equal("TID_Interrogation_01_T1_WrongReply_1", Speak(table.ui).text);
            Assert.Equal("TID_Interrogation_01_Fail_1", Speak(table.ui).text);

            InterrogationResult result = InterrogationResult.Instance;
            Assert.True(Engine.RunUntil(() => result.gameObject.activeSelf, 30));
            Press(game, InputManager.ButtonFlags.ButtonX);   // retry
            Assert.Equal(0, game.playerProgress.money);
            Assert.Equal(0, Singleton<ATItemsManager>.Instance.GetItemQuantity((int)WinItem));

            Assert.Equal("TID_Interrogation_01_T1_NPCLine_1", Speak(table.ui).text);
            Assert.Equal(InGameState.Interrogation, game.inGameState);
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        class Table
        {
            public StartInterrogationTransitionEvent trigger;
            public InterrogationController controller;
            public InterrogationRoom room;
            public DialogUI ui;
        }

        // The level's trigger starts the interrogation's transition: at its idle point the
        // interrogation starts, and its return gives the controls back.
        static void Start(Table table)
        {
            SelveNexGame game = SelveNexGame.ATInstance;
            table.trigger.Trigger(null, null);
            Engine.RunFrames(2);
            Assert.False(game.inputManager.inputEnabled);
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Interrogation, 60), string.Join("\n---\n", TestScene.Errors));
            Assert.True(Engine.RunUntil(() => game.inputManager.inputEnabled, 60));
        }

        // The next line of the dialog box, once it has been said.
        static DialogNode Speak(DialogUI ui)
        {
            var queue = (Queue<DialogNode>)Field(ui, "m_queue").GetValue(ui);
            Assert.True(Engine.RunUntil(() => queue.Count > 0, 600), string.Join("\n---\n", TestScene.Errors));
            DialogNode line = queue.Peek();
            Assert.True(Engine.RunUntil(() => !ui.IsShowing(line), 300));
            return line;
        }

        // Waits for the wheel to turn into the quarter of the answer and hero, and stops it there.
        static void Spin(Table table, InterrogationAnswer answer, InterrogationActor hero)
        {
            var wheel = (InterrogationWheel)Field(table.controller, "m_interrogationWheel").GetValue(table.controller);
            Assert.True(Engine.RunUntil(() => InterrogationController.States.ChoosingAction.Equals(table.controller.currentState), 300));
            Assert.True(Engine.RunUntil(() => wheel.GetSelectedAnswer() == answer && wheel.GetSelectedCharacter() == hero, 600));
            Press(SelveNexGame.ATInstance, InputManager.ButtonFlags.ButtonA);
            Assert.Equal(answer == InterrogationAnswer.GoodCop ? "Good Cop" : "Bad Cop", ((TextMeshProUGUI)Field(wheel, "m_banner").GetValue(wheel)).text);
        }

        static object Call(object target, string method, params object[] args)
        {
            foreach (var m in target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, method);
        }

        static void Press(SelveNexGame game, InputManager.ButtonFlags button)
        {
            string name = game.inputManager.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(1);
            Input.SetButton(name, false);
            Engine.RunFrames(1);
        }

        // The level with an interrogation: the game, camera (with its fader), items, and the in-game
        // UI's dialog box, transitions and result screen; Finn and Jake in the party; the suspect;
        // the room, its controller (two tiers of one right answer, health, one damage a wrong
        // answer) with the wheel's HUD and Jake's table; and the trigger that starts it all.
        static Table Scene(int health)
        {
            TestScene.StartGameWithCamera();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATCameraController camera = ATCameraController.ATInstance;
            Set(camera, "m_screenFader", Build<ScreenFader>("Fader", ((Component)camera).transform, f => { }));
            Set(camera, "m_audioListener", Build<ThirdPersonAudioListener>("Listener", ((Component)camera).transform,
                l => l.audioListener = ((Component)l).gameObject.AddComponent<AudioListener>()));
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 100));
            game.worldLoadedFirstTime = true;
            var table = new Table { ui = TestScene.DialogBox() };
            TestScene.Transitions();
            WorldScenes.InterrogationResult(new GameObject("Canvas").AddComponent<Canvas>().transform);
            // Finn (the leader) and Jake spawned and registered as SelveNexGame.DoStartGame does.
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            Set(game, "m_jakePrefab", TestScene.PlayerPrefab("Jake", "HERO_Jake"));
            foreach (ATPlayerPawn.PlayerType type in new[] { ATPlayerPawn.PlayerType.Finn, ATPlayerPawn.PlayerType.Jake })
            {
                var hero = (ATPlayerPawn)Call(game, "SpawnPlayer", type, Vector3.zero, false);
                if (type == ATPlayerPawn.PlayerType.Finn) hero.SetLeader(true, true);
                Call(game, "RegisterPartyMember", hero);
            }
            ATAIPawn suspect = Suspect();

            table.room = Room();
            GameObject prefabs = TestScene.Prefabs;
            table.controller = Build<InterrogationController>("InterrogationController", c =>
            {
                Set(c, "m_rotationSpeed", 90f);
                Set(c, "m_health", health);
                Set(c, "m_successCountForNextTier", new[] { 1, 1 });
                Set(c, "m_damageOnFailPerTier", new[] { 1, 1 });
                Set(c, "m_rotationSpeedIncreaseOnFailPerTier", new[] { 0f, 0f });
                Set(c, "m_rotationSpeedIncreasePerNewTier", new[] { 0f });
                Set(c, "m_npcsStartEmotion", new[] { InterrogationEmotion.Confused });
                Set(c, "m_room", table.room);
                Set(c, "m_interrogationHUDPrefab", WorldScenes.InterrogationHUDPrefab(prefabs));
                GameObject jakeTable = Prefab(prefabs, "JakeTable");
                jakeTable.AddComponent<Animator>();
                Set(c, "m_jakeTablePrefab", jakeTable);
            });
            var info = new InterrogationInfo
            {
                npcs = new[] { suspect },
                npcIds = new[] { InterrogationActor.NPC },
                interrogationID = 1,
                interrogationMusic = string.Empty,
                controller = table.controller,
            };
            StartInterrogationEvent start = Build<StartInterrogationEvent>("StartInterrogation", e =>
            {
                Set(e, "m_info", info);
                Set(e, "m_roomAnchor", table.room.transform);
            });
            table.trigger = Build<StartInterrogationTransitionEvent>("InterrogationTransition", e => e.m_onTransitionIdle.Add(start));
            Engine.RunFrames(3);
            return table;
        }

        // The suspect, an enemy of the level made from its prefab, whose AI controller and state
        // machines move it to the room and back.
        static ATAIPawn Suspect()
        {
            return UnityEngine.Object.Instantiate(WorldScenes.FighterPrefab(TestScene.Prefabs, "Gnome", "NME_FireGiant_1", null));
        }

        // The room, switched off until an interrogation: anchors for the heroes and the suspect,
        // the table camera, one light setup, the spotlight and the emotion icons.
        static InterrogationRoom Room()
        {
            GameObject go = new GameObject("InterrogationRoom");
            go.SetActive(false);
            InterrogationRoom room = go.AddComponent<InterrogationRoom>();
            Transform Anchor(string name) { return Prefab(go, name).transform; }
            room.finnAnchor = Anchor("Finn");
            room.finnCameraTarget = Anchor("FinnTarget");
            room.jakeAnchor = Anchor("Jake");
            room.jakeGoAwayTarget = Anchor("JakeAway");
            room.jakeCameraTarget = Anchor("JakeTarget");
            room.npcAnchors = new[] { Anchor("Suspect") };
            room.npcCameraTargets = new[] { Anchor("SuspectTarget") };
            room.npcID = new[] { InterrogationActor.NPC };
            room.specialCameraPostitions = new Transform[0];
            room.specialCameraTargets = new Transform[0];
            room.lightSetups = new[] { new spotLightSetup { position = Anchor("Light0"), range = 10f, spotAngle = 30f, color = Color.white } };
            room.emotions = Prefab(go, "Emotions").AddComponent<Animator>();
            room.tableVirtualCamera = Prefab(go, "TableCamera").AddComponent<Cinemachine.CinemachineVirtualCamera>();
            room.tableVirtualCameraOriginalTransfrom = Anchor("TableCameraHome");
            room.cameraMovementTime = 0.5f;
            room.interrogationLightObject = Prefab(go, "Spotlight");
            room.interrogationLight = room.interrogationLightObject.AddComponent<Light>();
            room.interrogationLightIntensity = 2f;
            room.lightChangeTime = 0.5f;
            room.interrogationLightMesh = Prefab(go, "LightCone");
            room.interrogationLightMeshRenderer = room.interrogationLightMesh.AddComponent<MeshRenderer>();
            room.fadeTime = 0.4f;
            Set(room, "m_resultData", new InterrogationResultData
            {
                title = "TID_Interrogation_01_Title",
                successReward = new InterrogationReward { dosh = WinDosh, item = WinItem, itemAmount = 2, encounterResults = new string[0] },
                failureReward = new InterrogationReward { dosh = 0, item = ATItemsManager.ItemsList.None, itemAmount = 0, encounterResults = new string[0] },
            });
            return room;
        }

        #endregion

        #region Tutorials

        // A tip volume shows its tip in the tutorial box; picking something up finishes the pickup
        // tutorial once the tip has stood its minimum two seconds; from then on, also after a save
        // and load, the volume shows nothing.
        [Fact]
        public void TutorialTipShowsOnceAndStaysFinishedAfterSaveAndLoad()
        {
            SelveNexGame game = TutorialGame(false);
            DialogUI ui = TestScene.DialogBox();
            DialogNode tip;
            TutorialEvent volume = PickupTutorial(out tip);

            volume.Trigger(null, null);
            Assert.True(ui.IsShowing(tip));
            ATPlayerPawn finn = UnityEngine.Object.Instantiate(TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            Pickup crate = Build<Pickup>("Pickup", new GameObject("Crate").transform, p => { });
            typeof(Pickup).GetMethod("DoPickup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(crate, new object[] { finn });
            Engine.RunFrames(60);
            Assert.True(ui.IsShowing(tip));
            Assert.True(Engine.RunUntil(() => !ui.IsShowing(tip), 90));
            Assert.Equal(new[] { Tutorial.Type.Pickup }, game.playerProgress.finishedTutorials);

            PickupTutorial(out tip).Trigger(null, null);
            Assert.False(ui.IsShowingAnyDialog());

            Assert.Equal(StorageResult.Type.Saved, TestScene.Await(done => game.playerProgress.Save(r => done(r))).type);
            game = TutorialGame(true);
            ui = TestScene.DialogBox();
            PickupTutorial(out tip).Trigger(null, null);
            Assert.False(ui.IsShowingAnyDialog());
            Assert.True(game.playerProgress.HasFinishedTutorial(Tutorial.Type.Pickup));
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // The game of the first scene, its progress loaded from fresh saves (or the last
        // session's again) and the world loaded (saving waits for it).
        static SelveNexGame TutorialGame(bool again)
        {
            if (!again) TestScene.StartGameWithCamera();
            SelveNexGame game = again ? TestScene.RestartGame<SelveNexGame>(null) : SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 100));
            game.worldLoadedFirstTime = true;
            return game;
        }

        // A volume of the level that teaches picking up, with its one-line tip.
        static TutorialEvent PickupTutorial(out DialogNode tip)
        {
            DialogNode line = ScriptableObject.CreateInstance<DialogNode>();
            line.text = "TID_Tutorial_Pickup";
            line.disableInput = false;
            var dialog = ScriptableObject.CreateInstance<Dialog>();
            Set(dialog, "m_lines", new List<DialogNode> { line });
            Set(dialog, "m_isTutorial", true);
            tip = line;
            return Build<TutorialEvent>("PickupTutorial", t =>
            {
                Set(t, "tutorialType", Tutorial.Type.Pickup);
                Set(t, "tutorialDialog", dialog);
            });
        }

        #endregion

        public void Dispose()
        {
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
