using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SelveNex.Tests
{
    // The menu framework: MenuManager's stack with focus and the game's menu callbacks, a button press
    // reaching the current menu's action, the popup dialog's answer, and volumes kept by PlayerConfig.
    [Collection("Engine")]
    public class MenuTests : IDisposable
    {
        // The game as the first scene holds it, counting the menu callbacks MenuManager makes.
        public class CountingGame : SelveNexGame
        {
            public int opened;
            public int closed;
            public override void OnMenuOpen() { base.OnMenuOpen(); opened++; }
            public override void OnMenuClosed() { base.OnMenuClosed(); closed++; }
        }

        // A menu that records the actions it is asked to run (MenuManager finds menus by exact type).
        public class RecordingMenu : FrontendMenu
        {
            public List<int> executed = new List<int>();
            protected override void ExecuteMenuAction(MenuActionType actionType) { executed.Add((int)actionType); }
        }

        public class OtherMenu : RecordingMenu { }

        List<string> m_errors = new List<string>();
        GameObject m_prefabs;

        public MenuTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) m_errors.Add(message);
        }

        // Input actions of Resources/Buttons/ATInputActionsDB: 0 is Confirm (ButtonA), 1 is Back (ButtonB).
        const int Confirm = 0, Back = 1;

        CountingGame Boot(string dataDir = null)
        {
            Engine.Reset();
            UnityEngine.Debug.quiet = true;
            Environment.SetEnvironmentVariable("SELVENEX_DATA", dataDir ?? NewDataDir());
            m_prefabs = new GameObject("[Prefabs]");
            m_prefabs.SetActive(false);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            CountingGame game = Build<CountingGame>("Game", g =>
            {
                Set(g, "m_audioManagerPrefab", AudioManagerPrefab());
                g.questDatabase = ScriptableObject.CreateInstance<QuestDatabase>();
                g.gameRegionDatabase = ScriptableObject.CreateInstance<GameRegionDatabase>();
            });
            Engine.RunUntil(() => game.playerConfig.isLoaded, 120);
            return game;
        }

        static string NewDataDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "menutests-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        MenuManager Menus(params FrontendMenu[] prefabs)
        {
            List<FrontendMenuDef> defs = new List<FrontendMenuDef>();
            foreach (FrontendMenu prefab in prefabs)
            {
                defs.Add(new FrontendMenuDef { prefab = prefab });
            }
            MenuManager menuManager = Build<MenuManager>("MenuManager", m => Set(m, "menuDefs", defs));
            Engine.RunFrames(1);
            return menuManager;
        }

        T Template<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(m_prefabs.transform, false);
            return go.AddComponent<T>();
        }

        T MenuPrefab<T>(params MenuActionDef[] actions) where T : FrontendMenu
        {
            T menu = Template<T>(typeof(T).Name);
            Set(menu, "globalActionDefinitions", new List<MenuActionDef>(actions));
            return menu;
        }

        PopupDialog PopupPrefab()
        {
            FrontendMenuOption option = Template<Button>("Option").gameObject.AddComponent<FrontendMenuOption>();
            PopupDialog popup = Template<PopupDialog>("PopupDialog");
            Set(popup, "optionPrefab", option);
            Set(popup, "optionDefinitions", new List<MenuOptionDef>());
            Set(popup, "m_titleText", Text(((Component)popup).transform));
            Set(popup, "m_bodyText", Text(((Component)popup).transform));
            Set(popup, "m_okOptionDefs", new[] { Option(PopUpDialogResult.Confirm) });
            Set(popup, "m_yesNoOptionDefs", new[] { Option(PopUpDialogResult.Confirm), Option(PopUpDialogResult.Cancel) });
            return popup;
        }

        static Localizable Text(Transform parent)
        {
            GameObject go = new GameObject("Text");
            go.transform.SetParent(parent, false);
            Localizable text = go.AddComponent<Localizable>();
            Set(text, "m_text", go.AddComponent<TextMeshProUGUI>());
            Set(text, "m_translateAutomatically", false);
            return text;
        }

        static MenuOptionDef Option(PopUpDialogResult result)
        {
            return new MenuOptionDef { textId = result.ToString(), actions = new List<MenuActionDef> { Action(Confirm, (int)result) } };
        }

        static MenuActionDef Action(int inputAction, int menuAction)
        {
            return new MenuActionDef { inputActionTagIndex = new InputActionTagIndex { value = inputAction }, menuAction = new MenuActionType(menuAction) };
        }

        // The pad button held for one frame, then released.
        static void Press(InputManager input, InputManager.ButtonFlags button)
        {
            string name = input.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(1);
            Input.SetButton(name, false);
            Engine.RunFrames(1);
        }

        // The popup's options in order: Yes, No (or Ok).
        static FrontendMenuOption[] Options(PopupDialog popup)
        {
            return popup.GetComponentsInChildren<FrontendMenuOption>();
        }

        // The audio manager prefab the game instantiates: a mixer with its snapshots and default volumes.
        GameObject AudioManagerPrefab()
        {
            MixSystemController mix = Template<MixSystemController>("AudioManager");
            AudioMixer mixer = new AudioMixer();
            Set(mix, "m_masterMixer", mixer);
            string[] snapshots = { "Default", "Pause", "Cutscene", "Battle", "Interrogation", "Loading", "Map", "Shop" };
            for (int i = 0; i < snapshots.Length; i++)
            {
                FieldInfo field = Field(mix, "m_mixerSnap" + snapshots[i]);
                object settings = Activator.CreateInstance(field.FieldType, true);
                Set(settings, "snapshotType", (MixerSnapshotType)i);
                Set(settings, "snapshot", new AudioMixerSnapshot { name = snapshots[i], audioMixer = mixer });
                field.SetValue(mix, settings);
            }
            Set(mix, "m_defaultReverbSettings", new ReverbSettings());
            Set(mix, "m_defaultVolumeSettings", new VolumeSettings { master = -1f, SFX = -2f, music = -3f, VO = -4f });
            ((Component)mix).gameObject.AddComponent<MusicSystemController>();
            return ((Component)mix).gameObject;
        }

        // A scene object: its fields are in place before it wakes.
        static T Build<T>(string name, Action<T> setup) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            setup(component);
            go.SetActive(true);
            return component;
        }

        static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        static FieldInfo Field(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(target.GetType().Name + "." + field);
        }

        [Fact]
        public void PushAndPopMoveFocusAndTellTheGame()
        {
            CountingGame game = Boot();
            MenuManager menus = Menus(MenuPrefab<RecordingMenu>(), MenuPrefab<OtherMenu>());

            FrontendMenu first = menus.PushMenu(typeof(RecordingMenu));
            FrontendMenu second = menus.PushMenu(typeof(OtherMenu));
            Assert.Same(second, menus.CurrentMenu);
            Assert.True(second.IsActive);
            Assert.False(first.IsActive);
            Assert.True(((Component)first).gameObject.activeSelf);
            Assert.Equal(2, game.opened);

            second.CloseMenu();
            Assert.Same(first, menus.CurrentMenu);
            Assert.True(first.IsActive);
            Assert.False(((Component)second).gameObject.activeSelf);
            Assert.Equal(1, game.closed);
            Assert.Empty(m_errors);
        }

        [Fact]
        public void ButtonPressRunsTheCurrentMenusActiveAction()
        {
            CountingGame game = Boot();
            MenuActionDef inactive = Action(Back, 7);
            inactive.active = false;
            MenuManager menus = Menus(MenuPrefab<RecordingMenu>(Action(Confirm, 3), inactive), MenuPrefab<OtherMenu>(Action(Confirm, 5)));
            RecordingMenu lower = (RecordingMenu)menus.PushMenu(typeof(OtherMenu));
            RecordingMenu menu = (RecordingMenu)menus.PushMenu(typeof(RecordingMenu));

            // A runs the top menu's action; B's action is inactive and X has none; the menu below hears nothing.
            Press(game.inputManager, InputManager.ButtonFlags.ButtonA);
            Press(game.inputManager, InputManager.ButtonFlags.ButtonB);
            Press(game.inputManager, InputManager.ButtonFlags.ButtonX);

            Assert.Equal(new List<int> { 3 }, menu.executed);
            Assert.Empty(lower.executed);
            Assert.Empty(m_errors);
        }

        [Fact]
        public void PopupDialogAnswersWithTheChosenOption()
        {
            CountingGame game = Boot();
            MenuManager menus = Menus(PopupPrefab());
            PopupDialog popup = (PopupDialog)menus.GetMenu(typeof(PopupDialog));
            List<PopUpDialogResult> results = new List<PopUpDialogResult>();
            PopUpDialogData data = new PopUpDialogData("Title", "Body", PopUpDialogTextType.PlainText, PopUpDialogType.YesNo, results.Add);

            // No is selected first; choosing Yes answers Confirm.
            popup.Show(data);
            Press(game.inputManager, InputManager.ButtonFlags.ButtonA);
            popup.Show(data);
            Options(popup)[0].SetSelected();
            Press(game.inputManager, InputManager.ButtonFlags.ButtonA);

            Assert.Equal(new List<PopUpDialogResult> { PopUpDialogResult.Cancel, PopUpDialogResult.Confirm }, results);
            Assert.Null(menus.CurrentMenu);
            Assert.Empty(m_errors);
        }

        // A dialog shown over another answers first with its own choice; the one below then shows again.
        [Fact]
        public void PopupShownOverAnotherAnswersEachWithItsOwnChoice()
        {
            CountingGame game = Boot();
            MenuManager menus = Menus(PopupPrefab());
            PopupDialog popup = (PopupDialog)menus.GetMenu(typeof(PopupDialog));
            List<string> results = new List<string>();

            popup.Show(new PopUpDialogData("Lower", "", PopUpDialogTextType.PlainText, PopUpDialogType.YesNo, r => results.Add("lower " + r)));
            popup.Show(new PopUpDialogData("Upper", "", PopUpDialogTextType.PlainText, PopUpDialogType.YesNo, r => results.Add("upper " + r)));
            Options(popup)[0].SetSelected();
            Press(game.inputManager, InputManager.ButtonFlags.ButtonA);
            Assert.Equal(new List<string> { "upper Confirm" }, results);
            Assert.Same(popup, menus.CurrentMenu);

            Press(game.inputManager, InputManager.ButtonFlags.ButtonA);
            Assert.Equal(new List<string> { "upper Confirm", "lower Cancel" }, results);
            Assert.Null(menus.CurrentMenu);
            Assert.Empty(m_errors);
        }

        [Fact]
        public void ChangedVolumeIsSavedAndAppliedAfterLoad()
        {
            string dataDir = NewDataDir();
            CountingGame game = Boot(dataDir);
            Assert.Equal(-3f, MixSystemController.Instance.MusicVolume);
            MixSystemController.Instance.MusicVolume = -12f;
            game.playerConfig.SaveAudioSettings();
            Engine.RunFrames(2);

            // The next start reads the saved settings and sets the mixer from them.
            game = Boot(dataDir);
            float mixerMusic;
            ((AudioMixer)Field(MixSystemController.Instance, "m_masterMixer").GetValue(MixSystemController.Instance)).GetFloat("m_musicVol", out mixerMusic);
            Assert.Equal(-12f, MixSystemController.Instance.MusicVolume);
            Assert.Equal(-12f, mixerMusic);
            Assert.Equal(-2f, MixSystemController.Instance.SFXVolume);
            Assert.Empty(m_errors);
        }
    }
}
