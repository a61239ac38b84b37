using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The menu framework: MenuManager's stack with focus and the game's menu callbacks, a button press
    // reaching the current menu's action, the popup dialog's answer, and volumes kept by PlayerConfig.
    [Collection("Engine")]
    public class MenuTests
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

        // Input actions of Resources/Buttons/ATInputActionsDB: 0 is Confirm (ButtonA), 1 is Back (ButtonB).
        const int Confirm = 0, Back = 1;

        // The game as the first scene holds it, with its default volumes and the event system;
        // again, it starts over the saves of the last boot.
        static CountingGame Boot(bool again = false)
        {
            Action<CountingGame> setup = g =>
            {
                UnityEngine.Debug.quiet = true;
                GameObject audio = (GameObject)Field(g, "m_audioManagerPrefab").GetValue(g);
                Set(audio.GetComponent<MixSystemController>(), "m_defaultVolumeSettings", new VolumeSettings { master = -1f, SFX = -2f, music = -3f, VO = -4f });
            };
            CountingGame game = again ? TestScene.RestartGame(setup) : TestScene.StartGame(setup);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Engine.RunUntil(() => game.playerConfig.isLoaded, 120);
            return game;
        }

        static MenuManager Menus(params FrontendMenu[] prefabs)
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

        static T MenuPrefab<T>(params MenuActionDef[] actions) where T : FrontendMenu
        {
            T menu = Template<T>(TestScene.Prefabs, typeof(T).Name);
            Set(menu, "globalActionDefinitions", new List<MenuActionDef>(actions));
            return menu;
        }

        static PopupDialog PopupPrefab()
        {
            return PopupDialogPrefab(TestScene.Prefabs, OptionPrefab(TestScene.Prefabs));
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
            Assert.Empty(TestScene.Errors);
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
            Assert.Empty(TestScene.Errors);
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
            Assert.Empty(TestScene.Errors);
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
            Assert.Empty(TestScene.Errors);
        }

        [Fact]
        public void ChangedVolumeIsSavedAndAppliedAfterLoad()
        {
            CountingGame game = Boot();
            Assert.Equal(-3f, MixSystemController.Instance.MusicVolume);
            MixSystemController.Instance.MusicVolume = -12f;
            game.playerConfig.SaveAudioSettings();
            Engine.RunFrames(2);

            // The next start reads the saved settings and sets the mixer from them.
            game = Boot(true);
            float mixerMusic;
            ((AudioMixer)Field(MixSystemController.Instance, "m_masterMixer").GetValue(MixSystemController.Instance)).GetFloat("m_musicVol", out mixerMusic);
            Assert.Equal(-12f, MixSystemController.Instance.MusicVolume);
            Assert.Equal(-12f, mixerMusic);
            Assert.Equal(-2f, MixSystemController.Instance.SFXVolume);
            Assert.Empty(TestScene.Errors);
        }
    }
}
