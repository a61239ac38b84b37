using System.IO;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // The framework core as the game joins it: the UpdateManager drives every BaseObject's logic,
    // the game pauses and resumes (audio, updates, game clock) and StorageManager saves and reads
    // back the player's config and progress.
    [Collection("Engine")]
    public class FrameworkCoreTests
    {
        #region Helpers

        class Counter : BaseObject
        {
            public int updates;
            public Counter disableOnUpdate;

            public override void DoUpdate()
            {
                updates++;
                if (disableOnUpdate != null)
                {
                    disableOnUpdate.enabled = false;
                    disableOnUpdate = null;
                }
            }
        }

        static Counter NewCounter(string name)
        {
            return new GameObject(name).AddComponent<Counter>();
        }

        // The game object of the first scene, started with a fresh save folder until its config and
        // progress are loaded.
        static SelveNexGame BootGame()
        {
            SelveNexGame game = TestScene.StartGame();
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded && game.playerConfig.isLoaded, 30));
            return game;
        }

        #endregion

        [Fact]
        public void UpdateManagerRunsDoUpdateFromStartUntilDisabled()
        {
            Engine.Reset();
            Counter counter = NewCounter("Counter");
            Assert.True(Engine.RunUntil(() => counter.updates > 0, 5));
            int started = counter.updates;
            Engine.RunFrames(3);
            Assert.Equal(started + 3, counter.updates);

            counter.enabled = false;
            Engine.RunFrames(3);
            Assert.Equal(started + 3, counter.updates);

            counter.enabled = true;
            Engine.RunFrames(2);
            Assert.Equal(started + 5, counter.updates);
        }

        // An object switched off by another during the same pass is not called for the rest of it.
        [Fact]
        public void ObjectDisabledDuringThePassIsNotUpdatedAgain()
        {
            Engine.Reset();
            Counter first = NewCounter("First");
            Counter second = NewCounter("Second");
            Assert.True(Engine.RunUntil(() => first.updates > 0 && second.updates > 0, 5));
            int secondBefore = second.updates;

            first.disableOnUpdate = second;
            Engine.RunFrames(2);

            Assert.Equal(secondBefore, second.updates);
            Assert.True(UpdateManager.Instance.AlreadyUnregisteredUpdate(second));
        }

        // While paused, pausable audio is paused, BaseObjects get no updates and the game clock
        // stands still; unpausing resumes all three.
        [Fact]
        public void PausingTheGamePausesAudioUpdatesAndGameClock()
        {
            SelveNexGame game = BootGame();
            GameObject music = new GameObject("Music");
            Fabric.Component audio = music.AddComponent<Fabric.Component>();
            music.AddComponent<PausableAudioComponent>();
            Counter counter = NewCounter("Counter");
            Assert.True(Engine.RunUntil(() => counter.updates > 0, 5));

            game.PauseGame();
            Assert.True(game.IsPaused);
            Assert.True(audio.IsPaused);
            int updates = counter.updates;
            float clock = UpdateManager.time;
            Engine.RunFrames(3);
            Assert.Equal(updates, counter.updates);
            Assert.Equal(clock, UpdateManager.time);

            game.UnpauseGame();
            Assert.False(game.IsPaused);
            Assert.False(audio.IsPaused);
            Engine.RunFrames(2);
            Assert.Equal(updates + 2, counter.updates);
            Assert.True(UpdateManager.time > clock);
        }

        [Fact]
        public void ConfigAndProgressSavedAreReadBackByNewInstances()
        {
            SelveNexGame game = BootGame();
            Assert.True(game.playerProgress.newGame);
            // Before the world has loaded once a progress save writes nothing but still reports back.
            Assert.Equal(StorageResult.Type.Saved, TestScene.Await(done => game.playerProgress.Save(r => done(r))).type);

            game.worldLoadedFirstTime = true;
            game.playerConfig.showSubtitles = false;
            game.playerProgress.marcelineUnlocked = true;
            game.playerProgress.finnLevel = 5;
            Assert.Equal(StorageResult.Type.Saved, TestScene.Await(done => game.playerConfig.Save(r => done(r))).type);
            Assert.Equal(StorageResult.Type.Saved, TestScene.Await(done => game.playerProgress.Save(r => done(r))).type);

            PlayerConfig config = new PlayerConfig(game.storageManager, true);
            PlayerProgress progress = new PlayerProgress(game.storageManager, true, null);
            config.Init(game.userManager.currentUser);
            progress.Init(game.userManager.currentUser);
            Assert.Equal(StorageResult.Type.Loaded, TestScene.Await(done => config.Load(r => done(r))).type);
            Assert.Equal(StorageResult.Type.Loaded, TestScene.Await(done => progress.Load(r => done(r))).type);

            Assert.False(config.showSubtitles);
            Assert.False(progress.newGame);
            Assert.True(progress.marcelineUnlocked);
            Assert.Equal(5, progress.finnLevel);
        }

        // Unreadable settings are deleted and the defaults loaded in their place.
        [Fact]
        public void CorruptSettingsAreDeletedAndDefaultsLoaded()
        {
            SelveNexGame game = BootGame();
            User user = game.userManager.currentUser;
            string path = Path.Combine(Application.persistentDataPath, "settings.dat");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, "{ not json");

            PlayerConfig config = new PlayerConfig(game.storageManager, true);
            config.Init(user);
            config.showSubtitles = false;
            Assert.Equal(StorageResult.Type.Loaded, TestScene.Await(done => config.Load(r => done(r))).type);

            Assert.True(config.isLoaded);
            Assert.True(config.showSubtitles);
            Assert.False(File.Exists(path));
        }
    }
}
