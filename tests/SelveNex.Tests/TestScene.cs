using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using SelveNex.Player;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Shared set-up for tests: a fresh start of the player (the game's statics, its saves, the game
    // object of the first scene) and the errors logged since.
    internal static class TestScene
    {
        // Points saves at the folder: SELVENEX_DATA for Application.persistentDataPath, and
        // StandaloneStorage's copy of it, which it takes once per run as Unity's never changes.
        public static void UseSaveFolder(string folder)
        {
            Environment.SetEnvironmentVariable("SELVENEX_DATA", folder);
            typeof(StandaloneStorage).GetField("dataFolderPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, folder);
        }

        public static string FreshSaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "selvenex-" + Guid.NewGuid().ToString("N"));
            UseSaveFolder(folder);
            return folder;
        }

        // Errors and exceptions logged since the game was last started fresh.
        public static readonly List<string> Errors = new List<string>();

        // The inactive root the current session's prefabs wait under.
        public static GameObject Prefabs;

        static TestScene()
        {
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type != LogType.Log && type != LogType.Warning) Errors.Add(message);
            };
        }

        // A fresh play session: Engine.Reset destroys the objects, but singletons reached from
        // OnDestroy while a scene is torn down stay cached in Singleton<T>'s statics, as they would
        // not after Unity reloads its domain; so those statics are cleared too.
        public static void NewSession()
        {
            Engine.Reset();
            ClearSingletons(true);
            // The engine's random numbers (the enemies' choices among them) start from one seed,
            // so each test plays the same way whatever ran before it.
            typeof(UnityEngine.Random).GetField("s_generator", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(1));
        }

        // A new session with fresh saves and the game as the first scene holds it; setup (a
        // SelveNexGame subclass, more fields) runs before it wakes.
        public static SelveNexGame StartGame(Action<SelveNexGame> setup = null)
        {
            return StartGame<SelveNexGame>(setup);
        }

        public static T StartGame<T>(Action<T> setup) where T : SelveNexGame
        {
            NewSession();
            Directory.CreateDirectory(FreshSaveFolder());
            Errors.Clear();
            return RestartGame(setup);
        }

        // The next session: the game started again over the saves of the last.
        public static T RestartGame<T>(Action<T> setup) where T : SelveNexGame
        {
            NewSession();
            Prefabs = new GameObject("[Prefabs]");
            Prefabs.SetActive(false);
            return FirstScene.Game(Prefabs, setup);
        }

        // A camera with its controller, whose serializable parameters Unity fills from the scene.
        public static ATCameraController GameCamera(string name, Action<ATCameraController> setup = null)
        {
            return WorldScenes.GameCamera(name, setup);
        }

        // The game, the main camera the pawns look for, and the actors' root with the battle
        // controller, which the heroes' battle actions look up as they start.
        public static List<string> StartGameWithCamera(Action<SelveNexGame> setup = null)
        {
            StartGame(setup);
            GameCamera("Main Camera", c =>
            {
                ((Component)c).gameObject.tag = "MainCamera";
                FirstScene.Set(c, "m_DefaultDynamicCameraParameters", new DynamicCameraParameters());
            });
            new GameObject("[Actors]");
            WorldScenes.BattleController();
            return Errors;
        }

        // The game with the camera (and its audio listener) and the in-game UI a level holds, in
        // exploration.
        public static List<string> Explore()
        {
            var errors = StartGameWithCamera();
            ATCameraController camera = ATCameraController.ATInstance;
            FirstScene.Set(camera, "m_audioListener", FirstScene.Build<ThirdPersonAudioListener>("Listener", ((Component)camera).transform,
                l => l.audioListener = ((Component)l).gameObject.AddComponent<AudioListener>()));
            SelveNexGame.ATInstance.SetGameState(InGameState.Exploration);
            InGameUI(new GameObject("Canvas").AddComponent<Canvas>().transform);
            return errors;
        }

        // The heroes spawned at (4, 0, 7) and registered as SelveNexGame.DoStartGame does, the
        // first made leader.
        public static ATPlayerPawn[] SpawnParty(SelveNexGame game, params ATPlayerPawn.PlayerType[] types)
        {
            var pawns = new List<ATPlayerPawn>();
            foreach (ATPlayerPawn.PlayerType type in types)
            {
                var pawn = (ATPlayerPawn)Call(game, "SpawnPlayer", type, new Vector3(4f, 0f, 7f), false);
                if (pawns.Count == 0) pawn.SetLeader(true, true);
                Call(game, "RegisterPartyMember", pawn);
                if (pawns.Count == 0) Call(game.party, "SetLeader", type);
                pawns.Add(pawn);
            }
            return pawns.ToArray();
        }

        // The ground the heroes stand on: a box on the default layer, its top at y 0.
        public static BoxCollider Ground()
        {
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.size = new Vector3(1000f, 1f, 1000f);
            return ground;
        }

        public static bool Is(ATPlayerStateMachine states, ATPlayerStateMachine.States state)
        {
            return states.currentState != null && (ATPlayerStateMachine.States)states.currentState == state;
        }

        // Calls a method of the game's that only the game's own code may reach.
        public static object Call(object target, string method, params object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, method);
        }

        public static ATPlayerPawn PlayerPrefab(string name, string entityId)
        {
            return PlayerPrefab<ATPlayerController>(name, entityId);
        }

        // A hero prefab under Prefabs, with the controller the test asks for.
        public static ATPlayerPawn PlayerPrefab<TController>(string name, string entityId) where TController : ATPlayerController
        {
            return WorldScenes.HeroPrefab<TController>(Prefabs, name, entityId);
        }

        public static ATAIPawn AIPrefab(string id = "NME_FireGiant_1", Type infoType = null)
        {
            return WorldScenes.EnemyPrefab(Prefabs, "Gnome", id, infoType);
        }

        // The dialog box of the in-game UI with its text fields, portraits and animator.
        public static DialogUI DialogBox()
        {
            return WorldScenes.DialogBox();
        }

        // The transition controller of the game scenes, with its HUD prefab and the interrogation's
        // transition.
        public static TransitionController Transitions()
        {
            return WorldScenes.Transitions(Prefabs);
        }

        // The in-game UI of the game scenes (exploration HUD, cursor, input bar under the canvas),
        // with the dialog box, the transition controller and the portraits it reaches.
        public static InGameUI InGameUI(Transform canvas)
        {
            return WorldScenes.InGameUI(Prefabs, canvas);
        }

        static readonly string Waits = string.Concat(System.Linq.Enumerable.Repeat("wait\n", 10));

        // The start program run with the keys (a new game or continue from the title), played to
        // the end of its intro: the party aboard the boat, the world loaded.
        public static SelveNexGame Aboard(string keys)
        {
            int exitCode;
            string output = PlayerStartTests.Run(keys + Waits, out exitCode);
            Assert.True(!output.Contains("[Exception]"), output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            Errors.Clear();
            return game;
        }

        // The start program run to a new game landed at the island's dock: the party ashore, exploring.
        public static SelveNexGame Ashore()
        {
            int exitCode;
            string output = PlayerStartTests.Run("enter\n" + Waits + "w w w w\n" + Waits, out exitCode);
            Assert.True(!output.Contains("[Exception]"), output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Exploration && !game.playerProgress.onBoat, 300));
            Errors.Clear();
            return game;
        }

        // Runs a StorageManager operation over frames to its answer.
        public static StorageResult Await(Action<Action<StorageResult>> operation)
        {
            StorageResult result = null;
            operation(r => result = r);
            Assert.True(Engine.RunUntil(() => result != null, 5));
            return result;
        }

        // Application.Quit sets every Singleton<T>.applicationIsQuitting for good, after which no
        // singleton is created; a test that quits clears them for the tests after it.
        public static void ClearQuitFlags()
        {
            ClearSingletons(false);
        }

        static void ClearSingletons(bool instances)
        {
            foreach (Assembly assembly in new[] { typeof(Singleton<>).Assembly, typeof(TestScene).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    for (Type t = type.BaseType; t != null; t = t.BaseType)
                    {
                        if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(Singleton<>))
                        {
                            if (instances) t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                            t.GetField("applicationIsQuitting").SetValue(null, false);
                        }
                    }
                }
            }
        }
    }
}
