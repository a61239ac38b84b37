using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sellaren;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SelveNex.Tests
{
    // The framework's first-commit code as it rests on the engine stand-in: singletons, scene
    // streaming, saved data and state machines, run over frames.
    [Collection("Engine")]
    public class EngineAndCoreTests
    {
        #region Helpers

        class Probe : Singleton<Probe> { }

        class PersistentProbe : Singleton<PersistentProbe>
        {
            /// <summary>
            /// The flag is set in the constructor, so it already holds when the component wakes
            /// inside AddComponent. The test checks the detaching from the parent straight after
            /// that call.
            /// </summary>
            public PersistentProbe() { isPersistant = true; }
        }

        // A BaseObject a streamed scene holds, counting the wake-up calls it gets.
        class Sleeper : BaseObject
        {
            public int postAwakes;
            /// <summary>
            /// This counter lets the stream test check that opening the area calls PostAwake
            /// exactly once.
            /// </summary>
            public override void PostAwake() { postAwakes++; }
        }

        // Runs the StorageManager's queue every frame, as the platform manager does in the game.
        class StoragePump : MonoBehaviour
        {
            public StorageManager manager;
            /// <summary>
            /// This is the only caller of manager.Update in these tests, so work queued on the
            /// manager moves on only while frames run.
            /// </summary>
            void Update() { manager.Update(); }
        }

        class Notes : Storable<Notes>
        {
            public int coins;
            public List<string> islands = new List<string>();

            /// <summary>
            /// Neither field is saved. layout sets the version this instance reports and must be
            /// set before loading. upgradedFrom stays -1 unless an older save was upgraded; for
            /// example, a file saved with layout 1 and loaded with layout 2 calls
            /// UpdateFromOldSavedVersion(1).
            /// </summary>
            [NonSerialized] public int layout = 1;
            [NonSerialized] public int upgradedFrom = -1;

            protected override int version { get { return layout; } }

            protected override void UpdateFromOldSavedVersion(int oldSavedVersion)
            {
                upgradedFrom = oldSavedVersion;
            }

            /// <summary>
            /// The key "notes" names the save file, which the tests look for as notes.dat under
            /// Application.persistentDataPath.
            /// </summary>
            public Notes(StorageManager storageManager) : base("notes", storageManager, true) { }
        }

        enum Step { Idle, Walk, Rest }

        class Walker : StateMachine
        {
            public List<string> log = new List<string>();
            int m_idleFrames;

            protected override void Awake()
            {
                base.Awake();
                InitializeStates<Step>();
            }

            protected override void Start()
            {
                base.Start();
                currentState = Step.Idle;
            }

            public override void DoUpdate() { SMUpdate(); }

            void Idle_EnterState() { log.Add("enter Idle"); }
            /// <summary>
            /// On the third call the state changes to Walk. That logs "exit Idle" and then "enter
            /// Walk from Idle", as lastState already names Idle when Walk_EnterState runs.
            /// </summary>
            void Idle_Update() { if (++m_idleFrames == 3) currentState = Step.Walk; }
            void Idle_ExitState() { log.Add("exit Idle"); }
            /// <summary>
            /// The state methods mix private, protected and public access, and each one is expected
            /// in the log, so the state machine must find them all.
            /// </summary>
            protected void Walk_EnterState() { log.Add("enter Walk from " + lastState); }
            /// <summary>
            /// Rest has only an enter method and Walk has no exit method, so the log ends at four
            /// entries once Walk has run for 0.1 s.
            /// </summary>
            public void Walk_Update() { if (TimeInCurrentState() >= 0.1f) currentState = Step.Rest; }
            void Rest_EnterState() { log.Add("enter Rest at frame " + Time.frameCount); }
        }

        /// <summary>
        /// GetMethod returns null for a name that does not exist, and Invoke on that fails with a
        /// NullReferenceException. It throws AmbiguousMatchException when the name is overloaded.
        /// Results come back boxed, so callers cast them, for example to bool.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        static StorageManager NewStorage()
        {
            TestScene.FreshSaveFolder();
            StoragePump pump = new GameObject("Storage").AddComponent<StoragePump>();
            pump.manager = new StorageManager(pump);
            pump.manager.Init();
            return pump.manager;
        }

        #endregion

        [Fact]
        public void SingletonFindsTheSceneInstanceDestroysCopiesAndCreatesOneWhenNone()
        {
            Engine.Reset();
            Probe placed = new GameObject("Placed").AddComponent<Probe>();
            Assert.Same(placed, Probe.Instance);

            Probe copy = new GameObject("Copy").AddComponent<Probe>();
            Engine.RunFrames(1);
            // Assert.True(copy == null) is used instead of Assert.Null because the destroyed copy
            // is still a live C# reference, and only the engine's == operator reports it as null.
            // The check comes after one frame has run.
            Assert.True(copy == null);
            Assert.Same(placed, Probe.Instance);

            UnityEngine.Object.Destroy(placed.gameObject);
            Engine.RunFrames(1);
            // With the placed instance destroyed, reading Instance builds a new object named after
            // the class, and later reads return that same object.
            Probe created = Probe.Instance;
            Assert.True(created != null);
            Assert.Equal("Probe", created.name);
            Assert.Same(created, Probe.Instance);
        }

        // A persistent singleton placed under another object leaves it and outlives a single scene
        // load; a plain one goes with its scene.
        [Fact]
        public void PersistentSingletonOutlivesSceneLoad()
        {
            Engine.Reset();
            GameObject holder = new GameObject("Holder");
            GameObject go = new GameObject("Persistent");
            go.transform.SetParent(holder.transform, false);
            PersistentProbe persistent = go.AddComponent<PersistentProbe>();
            Probe plain = new GameObject("Plain").AddComponent<Probe>();
            // This is checked with no frame run yet, so the singleton must leave Holder while it
            // wakes.
            Assert.Null(((Component)persistent).transform.parent);

            // A single-mode load of another scene, finished within one frame, must destroy the
            // plain singleton and spare the persistent one.
            SceneManager.LoadScene("Next");
            Engine.RunFrames(1);

            Assert.True(persistent != null);
            Assert.Same(persistent, PersistentProbe.Instance);
            Assert.True(plain == null);
        }

        // An area key opens every scene of its packet, wakes the stream objects those scenes hold,
        // and closing it destroys their objects and unloads the scenes.
        [Fact]
        public void StreamDirectorOpensAndClosesAScenePacket()
        {
            Engine.Reset();
            StreamDirector director = StreamDirector.Instance;
            // The handler below fills scenes[1], so the CandyKingdom packet must list at least two
            // scenes.
            string[] scenes = StreamDirector.GetScenePackets()["CandyKingdom"].GetScenes();
            string opened = null;
            bool unloaded = false;
            director.OnSceneLoaded += name => opened = name;
            director.OnUnloadQueueFinished += () => unloaded = true;

            Sleeper sleeper = null;
            GameObject chest = null;
            // Making the loaded scene active puts the new objects into it; the previous active
            // scene is restored afterwards. The chest starts inactive, so finding it active after
            // the open shows that the stream turned it on.
            Action<Scene, LoadSceneMode> fillScene = (scene, mode) =>
            {
                if (scene.name != scenes[1]) return;
                Scene previous = SceneManager.GetActiveScene();
                SceneManager.SetActiveScene(scene);
                chest = new GameObject("Chest");
                chest.SetActive(false);
                sleeper = chest.AddComponent<Sleeper>();
                StreamObjects area = new GameObject("Area").AddComponent<StreamObjects>();
                area.gameObjects = new[] { chest };
                area.streamObjects = new BaseObject[] { sleeper };
                SceneManager.SetActiveScene(previous);
            };
            SceneManager.sceneLoaded += fillScene;
            // The finally block unsubscribes even when the wait fails, so the handler cannot act
            // on scene loads in later tests through the static sceneLoaded event.
            try
            {
                Call(director, "OpenScene", "CandyKingdom");
                // This waits for both the OnSceneLoaded callback and the director going idle, for
                // at most 300 frames.
                Assert.True(Engine.RunUntil(() => opened != null && !director.isBusy, 300));
            }
            finally
            {
                SceneManager.sceneLoaded -= fillScene;
            }

            Assert.Equal("CandyKingdom", opened);
            Assert.True((bool)Call(director, "IsLoaded", "CandyKingdom"));
            foreach (string scene in scenes)
                Assert.True(SceneManager.GetSceneByName(scene).isLoaded, scene);
            Assert.True(chest.activeSelf);
            Assert.Equal(1, sleeper.postAwakes);

            Call(director, "CloseScene", "CandyKingdom");
            Assert.True(Engine.RunUntil(() => unloaded && !director.isBusy, 300));

            Assert.False((bool)Call(director, "IsLoaded", "CandyKingdom"));
            foreach (string scene in scenes)
                Assert.False(SceneManager.GetSceneByName(scene).IsValid(), scene);
            // The chest went with its scene, while the director, which was not created in any of
            // the packet's scenes, survives the close.
            Assert.True(chest == null);
            Assert.True(director != null);
        }

        // A close (or a stop, as quitting to the menu does) before the queued load starts cancels
        // it and leaves the director idle; an unknown key loads nothing, logs an error and leaves
        // the director free for the next area; an open while that area is unloading reloads it.
        [Fact]
        public void StreamDirectorCancelsQueuedOpenAndGetsPastUnknownArea()
        {
            Engine.Reset();
            StreamDirector director = StreamDirector.Instance;
            int scenesBefore = SceneManager.sceneCount;

            Call(director, "OpenScene", "Sea");
            Engine.RunFrames(2);
            Call(director, "CloseScene", "Sea");
            Assert.True(Engine.RunUntil(() => !director.isBusy, 2));
            Call(director, "OpenScene", "Sea");
            Engine.RunFrames(2);
            Call(director, "StopLoadingAndUnloadingScenes");
            Assert.True(Engine.RunUntil(() => !director.isBusy, 2));
            // Twenty more frames show that the cancelled open never starts loading late;
            // afterwards the scene count must match the count taken before it.
            Engine.RunFrames(20);
            Assert.False((bool)Call(director, "IsLoaded", "Sea"));
            Assert.Equal(scenesBefore, SceneManager.sceneCount);

            // The check below expects exactly this one logged error, so any other error during the
            // Sea load fails the test.
            TestScene.Errors.Clear();
            UnityEngine.Debug.quiet = true;
            // Both opens are queued with no frame between them, so the unknown key must not hold
            // up Sea behind it.
            Call(director, "OpenScene", "NoSuchArea");
            Call(director, "OpenScene", "Sea");
            Assert.True(Engine.RunUntil(() => (bool)Call(director, "IsLoaded", "Sea") && !director.isBusy, 300));
            Assert.Equal(new[] { "Scenes not found for: NoSuchArea" }, TestScene.Errors);
            Assert.False((bool)Call(director, "IsLoaded", "NoSuchArea"));
            Assert.True(SceneManager.GetSceneByName("Sea_Audio").isLoaded);

            // Opening the area again while it is being unloaded loads it once the unload is done.
            Call(director, "CloseScene", "Sea");
            Engine.RunFrames(1);
            Assert.True(director.isUnloading);
            Call(director, "OpenScene", "Sea");
            Assert.True(Engine.RunUntil(() => !director.isBusy, 300));
            Assert.True((bool)Call(director, "IsLoaded", "Sea"));
            Assert.True(SceneManager.GetSceneByName("Sea_Audio").isLoaded);
        }

        [Fact]
        public void StorableSavesUnderPersistentDataPathAndLoadsIntoNewInstance()
        {
            Engine.Reset();
            StorageManager storage = NewStorage();
            User user = new User(0, "GenericID", "Player");
            Notes saved = new Notes(storage);
            saved.Init(user);
            saved.coins = 7;
            saved.islands.Add("Ocean");

            Assert.Equal(StorageResult.Type.Saved, TestScene.Await(done => saved.Save(r => done(r))).type);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "notes.dat")));

            Notes loaded = new Notes(storage);
            loaded.Init(user);
            Assert.Equal(StorageResult.Type.Loaded, TestScene.Await(done => loaded.Load(r => done(r))).type);
            Assert.True(loaded.isLoaded);
            Assert.Equal(7, loaded.coins);
            Assert.Equal(new[] { "Ocean" }, loaded.islands);
        }

        // An older save is upgraded on load; later loads come from the cache until Init (a user
        // change) drops it.
        [Fact]
        public void StorableUpgradesOlderSaveAndServesCacheUntilUserIsSetAgain()
        {
            Engine.Reset();
            StorageManager storage = NewStorage();
            User user = new User(0, "GenericID", "Player");
            Notes old = new Notes(storage);
            old.Init(user);
            old.coins = 7;
            TestScene.Await(done => old.Save(r => done(r)));

            Notes current = new Notes(storage);
            current.layout = 2;
            current.Init(user);
            TestScene.Await(done => current.Load(r => done(r)));
            Assert.Equal(1, current.upgradedFrom);

            string path = Path.Combine(Application.persistentDataPath, "notes.dat");
            // Every "7" in the saved text becomes "99" without going through the storage, so any
            // other "7" in the file would change too.
            File.WriteAllText(path, File.ReadAllText(path).Replace("7", "99"));
            current.coins = 0;
            // coins was zeroed and comes back as 7, not 99, so this load came from the cache and
            // not from the edited file.
            Assert.Equal(StorageResult.Type.Loaded, TestScene.Await(done => current.Load(r => done(r))).type);
            Assert.Equal(7, current.coins);

            // Calling Init with the user again drops the cache, so the next load reads the edited
            // file.
            current.Init(user);
            TestScene.Await(done => current.Load(r => done(r)));
            Assert.Equal(99, current.coins);
        }

        // Missing data answers LoadNotFound and is not counted as loaded; deleting answers Deleted,
        // then DeleteNotFound.
        [Fact]
        public void StorableReportsMissingSaveAndDeletesSave()
        {
            Engine.Reset();
            StorageManager storage = NewStorage();
            User user = new User(0, "GenericID", "Player");
            Notes notes = new Notes(storage);
            notes.Init(user);

            Assert.Equal(StorageResult.Type.LoadNotFound, TestScene.Await(done => notes.Load(r => done(r))).type);
            Assert.False(notes.isLoaded);

            TestScene.Await(done => notes.Save(r => done(r)));
            Assert.Equal(StorageResult.Type.Deleted, TestScene.Await(done => notes.DeleteSaved(r => done(r))).type);
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "notes.dat")));
            Assert.Equal(StorageResult.Type.DeleteNotFound, TestScene.Await(done => notes.DeleteSaved(r => done(r))).type);
        }

        // States step by frame through their found methods: the enter of the first state on Start,
        // the old state's exit before the new one's enter, and time in state from the game clock.
        [Fact]
        public void StateMachineStepsThroughStatesOverFrames()
        {
            Engine.Reset();
            Walker walker = new GameObject("Walker").AddComponent<Walker>();

            // Equals is called on Step.Rest, so the check works whatever currentState holds before
            // the walker's Start runs.
            Assert.True(Engine.RunUntil(() => Step.Rest.Equals(walker.currentState), 30));

            Assert.Equal(Step.Walk, walker.lastState);
            Assert.Equal(4, walker.log.Count);
            Assert.Equal(new[] { "enter Idle", "exit Idle", "enter Walk from Idle" }, walker.log.GetRange(0, 3));
            Assert.StartsWith("enter Rest at frame ", walker.log[3]);
            int restFrame = int.Parse(walker.log[3].Substring("enter Rest at frame ".Length));
            // Idle for three updates, then Walk for 0.1 s (six frames) of game time.
            Assert.InRange(restFrame, 9, 11);
        }
    }
}
