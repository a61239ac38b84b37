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
            return FirstScene.Build<ATCameraController>(name, c =>
            {
                ((Component)c).gameObject.AddComponent<Camera>();
                FieldInfo parameters = FirstScene.Field(c, "m_cameraParameters");
                parameters.SetValue(c, Activator.CreateInstance(parameters.FieldType, true));
                if (setup != null) setup(c);
            });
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
