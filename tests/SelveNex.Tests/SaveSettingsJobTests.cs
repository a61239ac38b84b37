using System;
using System.Collections.Generic;
using System.Linq;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // Saves a player makes without a menu and settings kept between starts: a checkpoint the
    // leader walks into, which a continued game starts from; the screen mode and the camera
    // controls, saved by PlayerConfig and applied again as the next start loads them.
    [Collection("Engine")]
    public class SaveSettingsJobTests
    {
        // The start to its title menu, with the settings interfaces its first scene holds (camera
        // speed in the middle of its range, Y not inverted), once the config has been loaded and
        // applied through them; again, over the saves of the last start.
        static SelveNexGame BootWithSettings(bool again)
        {
            if (!again)
            {
                TestScene.FreshSaveFolder();
                TestScene.Errors.Clear();
            }
            int exitCode;
            PlayerStartTests.Run("", out exitCode);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.playerConfig.isInitialized, 120));
            return game;
        }

        // Ashore after sailing to the island's dock, a checkpoint saves where the leader stands (the
        // save point facing most like the leader), not when another hero walks in, and not again from
        // the same checkpoint within 10 s; continuing starts the party there, the boat at its anchor.
        // The heroes are put in and out of the checkpoint's volume on the island's ground.
        [Fact]
        public void CheckpointSavedByLeaderAndContinuedFromThere()
        {
            TestScene.FreshSaveFolder();
            int exitCode;
            string waits = string.Concat(Enumerable.Repeat("wait\n", 10));
            string output = PlayerStartTests.Run("enter\n" + waits + "w w w w\n" + waits, out exitCode);
            Assert.True(!output.Contains("[Exception]"), output);
            SelveNexGame game = SelveNexGame.ATInstance;
            PlayerProgress progress = game.playerProgress;
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration && !progress.onBoat, 300));
            TestScene.Errors.Clear();
            Dock dock = UnityEngine.Object.FindObjectOfType<Dock>();
            BoatAnchor anchor = UnityEngine.Object.FindObjectOfType<BoatAnchor>();
            Assert.Equal(dock.transform.position, progress.playerLastCheckpointPosition);

            Transform north = new GameObject("SaveNorth").transform;
            north.position = new Vector3(0f, 0f, 44f);
            Transform south = new GameObject("SaveSouth").transform;
            south.position = new Vector3(2f, 0f, 44f);
            south.rotation = Quaternion.Euler(0f, 180f, 0f);
            Vector3 inCheckpoint = new Vector3(1f, 0f, 44f);
            Build<SaveCheckpointTrigger>("Checkpoint", t =>
            {
                Set(t, "m_saveTransform", new List<Transform> { north, south });
                ((Component)t).gameObject.AddComponent<BoxCollider>().isTrigger = true;
                ((Component)t).transform.position = inCheckpoint;
            });
            ATPlayerPawn leader = game.party.leader;
            Transform jake = ((Component)game.party.members.First(m => m != leader)).transform;
            Transform leaderTransform = ((Component)leader).transform;
            Vector3 ashore = leaderTransform.position;

            jake.position = inCheckpoint;
            Engine.RunFrames(2);
            Assert.Equal(dock.transform.position, progress.playerLastCheckpointPosition);
            jake.position = ashore;
            leaderTransform.rotation = Quaternion.identity;
            leaderTransform.position = inCheckpoint;
            Engine.RunFrames(2);
            Assert.Equal(north.position, progress.playerLastCheckpointPosition);
            leaderTransform.position = ashore;
            Engine.RunFrames(2);
            leaderTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
            leaderTransform.position = inCheckpoint;
            Engine.RunFrames(2);
            Assert.Equal(north.position, progress.playerLastCheckpointPosition);
            leaderTransform.position = ashore;
            Engine.RunFrames(610);
            leaderTransform.position = inCheckpoint;
            Engine.RunFrames(2);
            Assert.Equal(south.position, progress.playerLastCheckpointPosition);
            Assert.Equal(south.position, progress.playerPosition);
            Engine.RunFrames(5);
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n", TestScene.Errors));

            output = PlayerStartTests.Run("down\nenter\nwait\nwait\nwait\n", out exitCode);
            Assert.Contains("[MainMenu]   New game |> Continue |  Quit", output);
            Assert.True(!output.Contains("[Exception]"), output);
            game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            Assert.Equal(InGameState.Exploration, game.inGameState);
            Vector3 position = ((Component)game.party.leader).transform.position;
            Assert.Equal(new Vector2(2f, 44f), new Vector2(position.x, position.z));
            Assert.Equal(anchor.transform.position.x, ((Component)UnityEngine.Object.FindObjectOfType<Boat>()).transform.position.x);
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n", TestScene.Errors));
        }

        // A shrine's lit material, saved in one game, is not carried into a New game picked at the
        // next start: the shrine built in the new world shows unlit.
        [Fact]
        public void NewGameStartsWithTheLastGamesShrineUnlit()
        {
            TestScene.FreshSaveFolder();
            Func<MaterialStateGroup> shrine = () => Build<MaterialStateGroup>("Shrine", g =>
            {
                Set(g, "uniqueId", "Shrine");
                Set(g, "m_renderers", new Renderer[] { ((Component)g).gameObject.AddComponent<MeshRenderer>() });
                Set(g, "m_activeMaterial", new Material());
                Set(g, "m_inactiveMaterial", new Material());
            });
            int exitCode;
            PlayerStartTests.Run("enter\nwait\nwait\nwait\n", out exitCode);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            MaterialStateGroup lit = shrine();
            Engine.RunFrames(1);
            lit.SetMaterialsActive(true);
            game.playerProgress.Save();
            Engine.RunFrames(5);

            PlayerStartTests.Run("enter\nwait\nwait\nwait\n", out exitCode);
            game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            MaterialStateGroup again = shrine();
            Engine.RunFrames(1);
            Assert.False(again.activated);
        }

        [Fact]
        public void ChangedVideoSettingsAreSavedAndAppliedAfterLoad()
        {
            try
            {
                SelveNexGame game = BootWithSettings(false);
                VideoSettingsInterface video = VideoSettingsInterface.Instance;
                video.Resolution = new Resolution { width = 1280, height = 720, refreshRate = 60 };
                video.FullScreen = false;
                video.VSync = false;
                game.playerConfig.SaveVideoSettings();
                Engine.RunFrames(2);

                // The next start: the display in its own mode until the saved settings are applied.
                Screen.SetResolution(1920, 1080, true);
                QualitySettings.vSyncCount = 1;
                BootWithSettings(true);
                Assert.Equal(1280, Screen.width);
                Assert.Equal(720, Screen.height);
                Assert.False(Screen.fullScreen);
                Assert.Equal(0, QualitySettings.vSyncCount);
                Assert.Empty(TestScene.Errors);
            }
            finally
            {
                Screen.SetResolution(1920, 1080, true);
                QualitySettings.vSyncCount = 1;
            }
        }

        // Camera speed 0..1 maps onto look sensitivity 0.5..1.5; the first start applies the defaults.
        [Fact]
        public void CameraSpeedAndInvertYAreSavedAndAppliedAfterLoad()
        {
            SelveNexGame game = BootWithSettings(false);
            Assert.Equal(1f, game.inputManager.lookXSensitivity, 3);
            InputSettingsInterface.Instance.CameraSpeedMultiplier = 1f;
            InputSettingsInterface.Instance.InvertYAxis = true;
            game.playerConfig.SaveInputSettings();
            Engine.RunFrames(2);

            game = BootWithSettings(true);
            Assert.Equal(1.5f, game.inputManager.lookXSensitivity, 3);
            Assert.True(game.inputManager.invertLookY);
            Assert.Empty(TestScene.Errors);
        }
    }
}
