using System;
using System.IO;
using System.Reflection;
using Sellaren;

namespace SelveNex.Tests
{
    // Shared set-up for tests: what a fresh start of the player gives the game's own statics.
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

        // Application.Quit sets every Singleton<T>.applicationIsQuitting for good, after which no
        // singleton is created; a test that quits clears them for the tests after it.
        public static void ClearQuitFlags()
        {
            foreach (Assembly assembly in new[] { typeof(Singleton<>).Assembly, typeof(TestScene).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    for (Type t = type.BaseType; t != null; t = t.BaseType)
                    {
                        if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(Singleton<>))
                        {
                            t.GetField("applicationIsQuitting").SetValue(null, false);
                        }
                    }
                }
            }
        }
    }
}
