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

        // The game, and the main camera the pawns look for.
        public static List<string> StartGameWithCamera(Action<SelveNexGame> setup = null)
        {
            StartGame(setup);
            GameCamera("Main Camera", c =>
            {
                ((Component)c).gameObject.tag = "MainCamera";
                FirstScene.Set(c, "m_DefaultDynamicCameraParameters", new DynamicCameraParameters());
            });
            return Errors;
        }

        public static ATPlayerPawn PlayerPrefab(string name, string entityId)
        {
            return PlayerPrefab<ATPlayerController>(name, entityId);
        }

        // A hero prefab under Prefabs, with the controller the test asks for.
        public static ATPlayerPawn PlayerPrefab<TController>(string name, string entityId) where TController : ATPlayerController
        {
            var go = FirstScene.Prefab(Prefabs, name);
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            var info = go.AddComponent<PlayerPawnInfo>();
            FirstScene.Set(info, "m_ID", entityId);
            FirstScene.Set(info, "neck", FirstScene.Prefab(go, "Neck").transform);
            // The hero updates only once a party registers it (OnPartyRegistered enables these).
            var pawn = go.AddComponent<ATPlayerPawn>();
            pawn.enabled = false;
            FirstScene.Set(pawn, "m_actionExecutors", BattleActions(go));
            go.AddComponent<TController>().enabled = false;
            var states = go.AddComponent<ATPawnStateMachine>();
            var playerStates = go.AddComponent<ATPlayerStateMachine>();
            playerStates.enabled = false;
            FirstScene.Set(states, "m_mainStateMachine", playerStates);
            FirstScene.Set(states, "m_animationController", new RuntimeAnimatorController());
            return pawn;
        }

        public static ATAIPawn AIPrefab()
        {
            var go = FirstScene.Prefab(Prefabs, "Gnome");
            go.AddComponent<Animator>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            var info = go.AddComponent<AIPawnInfo>();
            FirstScene.Set(info, "m_ID", "NME_FireGiant_1");
            var pawn = go.AddComponent<ATAIPawn>();
            FirstScene.Set(pawn, "m_pawnInfo", info);
            FirstScene.Set(pawn, "m_dialog", new Dialog[0]);
            FirstScene.Set(pawn, "m_actionExecutors", BattleActions(go));
            return pawn;
        }

        // The "BattleActions" child with an executor for each battle action, as the prefab caches them.
        static ActionExecutor[] BattleActions(GameObject pawn)
        {
            var anchor = new GameObject("BattleActions");
            anchor.transform.SetParent(pawn.transform, false);
            foreach (BattleAbilityType id in Enum.GetValues(typeof(BattleAbilityType)))
                FirstScene.Set(anchor.AddComponent<ActionExecutor>(), "m_abilityID", id);
            return anchor.GetComponents<ActionExecutor>();
        }

        // The dialog box of the in-game UI with its text fields, portraits and animator.
        public static DialogUI DialogBox()
        {
            return FirstScene.Build<DialogUI>("DialogUI", ui =>
            {
                GameObject go = ((Component)ui).gameObject;
                FirstScene.Set(ui, "m_name", FirstScene.Template<TMPro.TextMeshProUGUI>(go, "Name"));
                FirstScene.Set(ui, "m_dialogText", FirstScene.Template<TMPro.TextMeshProUGUI>(go, "Text"));
                FirstScene.Set(ui, "m_tutorialText", FirstScene.Template<TMPro.TextMeshProUGUI>(go, "Tutorial"));
                FirstScene.Set(ui, "m_portrait", FirstScene.Template<UnityEngine.UI.Image>(go, "Portrait"));
                FirstScene.Set(ui, "m_portraitBG", FirstScene.Template<UnityEngine.UI.Image>(go, "PortraitBG"));
                FirstScene.Set(ui, "m_title", FirstScene.Template<UnityEngine.UI.Image>(go, "Title"));
                FirstScene.Set(ui, "m_portraitContainer", FirstScene.Template<Transform>(go, "PortraitContainer").gameObject);
                FirstScene.Set(ui, "m_animator", go.AddComponent<Animator>());
                FirstScene.Set(ui, "m_potraitNames", new List<string> { "Finn" });
                FirstScene.Set(ui, "m_potraitSprites", new List<Sprite> { new Sprite() });
                FirstScene.Set(ui, "m_potraitBGColors", new List<Color> { Color.white });
            });
        }

        // The transition controller of the game scenes, with its HUD prefab and no transitions set up.
        public static TransitionController Transitions()
        {
            return FirstScene.Build<TransitionController>("TransitionController", t =>
            {
                TransitionHUD hud = FirstScene.Template<TransitionHUD>(Prefabs, "TransitionHUD");
                FirstScene.Set(hud, "m_background", ((Component)hud).gameObject.AddComponent<UnityEngine.UI.Image>());
                FirstScene.Set(t, "m_transitionPrefab", ((Component)hud).gameObject);
                FirstScene.Set(t, "m_configurations", new List<TransitionConfiguration>());
            });
        }

        // The in-game UI of the game scenes (exploration HUD, cursor, input bar under the canvas),
        // with the dialog box and the transition controller it reaches.
        public static InGameUI InGameUI(Transform canvas)
        {
            DialogBox();
            Transitions();
            return FirstScene.Build<InGameUI>("InGameUI", ui =>
            {
                FirstScene.Set(ui, "m_inputBarPrefab", FirstScene.InputBarPrefab(Prefabs));
                FirstScene.Set(ui, "m_inputBarLocator", canvas);
                FirstScene.Set(ui, "m_explorationHUDPrefab", ExplorationHUDPrefab(Prefabs));
                FirstScene.Set(ui, "m_explorationHUDLocator", canvas);
                FirstScene.Set(ui, "m_cursorPrefab", FirstScene.Template<MenuCursor>(Prefabs, "Cursor"));
                FirstScene.Set(ui, "m_cursorLocator", canvas);
            });
        }

        // The exploration HUD: party portraits, compass, main and side objective, prompt.
        static ExplorationHUD ExplorationHUDPrefab(GameObject prefabs)
        {
            ExplorationHUD hud = FirstScene.Template<ExplorationHUD>(prefabs, "ExplorationHUD");
            GameObject go = ((Component)hud).gameObject;
            HUDCharacterSelection characters = FirstScene.Template<HUDCharacterSelection>(go, "Characters");
            ((Component)characters).gameObject.AddComponent<Animator>();
            FirstScene.Set(characters, "m_characterIcons", new HUDCharacterIcon[0]);
            FirstScene.Set(characters, "m_planksAnimator", FirstScene.Template<Animator>(go, "Planks"));
            FirstScene.Set(characters, "m_buttonsAnimator", FirstScene.Template<Animator>(go, "Buttons"));
            HUDCompass compass = FirstScene.Template<HUDCompass>(go, "Compass");
            FirstScene.Set(compass, "m_animator", ((Component)compass).gameObject.GetComponent<Animator>());
            FirstScene.Set(compass, "m_compassIcon", FirstScene.Template<UnityEngine.UI.Image>(prefabs, "CompassIcon").gameObject);
            Prompt prompt = FirstScene.Template<Prompt>(go, "Prompt");
            FirstScene.Set(prompt, "m_animator", ((Component)prompt).gameObject.AddComponent<AnimatorWrapper>());
            FirstScene.Set(hud, "m_characterSelection", characters);
            FirstScene.Set(hud, "m_compass", compass);
            FirstScene.Set(hud, "m_objective", Objective(go, "Objective"));
            FirstScene.Set(hud, "m_objectiveSecondary", Objective(go, "SideObjective"));
            FirstScene.Set(hud, "m_interactionPrompt", prompt);
            return hud;
        }

        static HUDObjective Objective(GameObject parent, string name)
        {
            HUDObjective objective = FirstScene.Template<HUDObjective>(parent, name);
            FirstScene.Set(objective, "m_animator", ((Component)objective).gameObject.AddComponent<Animator>());
            FirstScene.Set(objective, "m_name", FirstScene.Template<TMPro.TextMeshProUGUI>(((Component)objective).gameObject, "Name"));
            FirstScene.Set(objective, "m_requirements", FirstScene.Template<TMPro.TextMeshProUGUI>(((Component)objective).gameObject, "Requirements"));
            return objective;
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
