using System;
using System.Collections.Generic;
using System.Linq;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SelveNex.Player
{
    /// <summary>
    /// The start. Plays the Unity player's part and no more: creates what the first scene holds, runs the
    /// frame loop of the engine stand-in, turns typed keys into the input the game reads, and prints the log
    /// and, when it changes, the current menu with its options (the selected one marked with '>').
    /// </summary>
    public static class Program
    {
        const int FramesPerKey = 30;
        const int BootFrames = 1200;

        static readonly Dictionary<string, InputManager.ButtonFlags> s_buttons = new Dictionary<string, InputManager.ButtonFlags>
        {
            { "enter", InputManager.ButtonFlags.ButtonA }, { "space", InputManager.ButtonFlags.ButtonA }, { "a", InputManager.ButtonFlags.ButtonA },
            { "esc", InputManager.ButtonFlags.ButtonB }, { "escape", InputManager.ButtonFlags.ButtonB }, { "back", InputManager.ButtonFlags.ButtonB }, { "b", InputManager.ButtonFlags.ButtonB },
            { "x", InputManager.ButtonFlags.ButtonX }, { "y", InputManager.ButtonFlags.ButtonY },
            { "q", InputManager.ButtonFlags.ButtonLB }, { "tab", InputManager.ButtonFlags.ButtonRB }, { "e", InputManager.ButtonFlags.ButtonRB },
            { "p", InputManager.ButtonFlags.ButtonStart }, { "start", InputManager.ButtonFlags.ButtonStart },
            { "m", InputManager.ButtonFlags.ButtonSelect }, { "map", InputManager.ButtonFlags.ButtonSelect },
            { "z", InputManager.ButtonFlags.ButtonLeftStick },
        };

        // The keys the game reads itself: on a keyboard, 1 and 2 are the left and right triggers.
        static readonly Dictionary<string, KeyCode> s_keys = new Dictionary<string, KeyCode>
        {
            { "1", KeyCode.Alpha1 }, { "2", KeyCode.Alpha2 },
        };

        static readonly Dictionary<string, Vector2> s_directions = new Dictionary<string, Vector2>
        {
            { "up", Vector2.up }, { "w", Vector2.up }, { "\u001b[A", Vector2.up },
            { "down", -Vector2.up }, { "s", -Vector2.up }, { "\u001b[B", -Vector2.up },
            { "right", new Vector2(1f, 0f) }, { "d", new Vector2(1f, 0f) }, { "\u001b[C", new Vector2(1f, 0f) },
            { "left", new Vector2(-1f, 0f) }, { "\u001b[D", new Vector2(-1f, 0f) },
            { "upleft", new Vector2(-0.7071f, 0.7071f) }, { "upright", new Vector2(0.7071f, 0.7071f) },
        };

        static string s_lastMenu;
        static bool s_pointing;

        public static int Main(string[] args)
        {
            Console.WriteLine("SelveNex: saves in " + Application.persistentDataPath);
            SelveNexGame game = FirstScene.Create();
            game.OnGameStateChanged += (state, previous) => Console.WriteLine("[game state] " + state);

            Engine.RunUntil(() => Application.isQuitRequested || (MenuManager.HasInstance && MenuManager.Instance.CurrentMenu != null), BootFrames);
            PrintMenu();

            string line;
            while (!Application.isQuitRequested && (line = Console.In.ReadLine()) != null)
            {
                foreach (string key in Tokens(line))
                {
                    if (key == "quit")
                    {
                        Application.Quit();
                        break;
                    }
                    Press(game.inputManager, key);
                    PrintMenu();
                    if (Application.isQuitRequested) break;
                }
                if (line.Trim().Length == 0) RunFrames(FramesPerKey);
            }
            Console.WriteLine("SelveNex: bye");
            return 0;
        }

        static IEnumerable<string> Tokens(string line)
        {
            string rest = line;
            foreach (string arrow in new[] { "\u001b[A", "\u001b[B", "\u001b[C", "\u001b[D" })
            {
                rest = rest.Replace(arrow, " " + arrow + " ");
            }
            return rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.StartsWith("\u001b") ? t : t.ToLowerInvariant());
        }

        // One key: a button held for one frame, then released while the game runs on for a moment; a
        // direction held for that moment, long enough to sail or walk, and released, so a menu moves
        // its selection by one step. While the game takes no input or loads scenes (a transition, the
        // way back to the title), the key waits, as a player would.
        public static void Press(InputManager input, string key)
        {
            Engine.RunUntil(() => Application.isQuitRequested || (input.inputEnabled && !StreamDirector.Instance.isBusy), BootFrames);
            PrintMenu();
            InputManager.ButtonFlags button;
            Vector2 direction;
            KeyCode typed;
            if (s_buttons.TryGetValue(key, out button))
            {
                string name = input.GetButtonName(button);
                Input.SetButton(name, true);
                RunFrames(1);
                Input.SetButton(name, false);
                StopPointing(input);
            }
            else if (s_keys.TryGetValue(key, out typed))
            {
                Input.SetKey(typed, true);
                RunFrames(1);
                Input.SetKey(typed, false);
                StopPointing(input);
            }
            else if (s_directions.TryGetValue(key, out direction))
            {
                SetDirection(input, direction);
                RunFrames(FramesPerKey);
                // In battle and training the stick stays pointed at a button of the radial menu until
                // the next key, so the confirm that follows takes that button.
                if (SelveNexGame.ATInstance.inGameState == InGameState.Battle || SelveNexGame.ATInstance.inGameState == InGameState.Training)
                {
                    s_pointing = true;
                    return;
                }
                SetDirection(input, Vector2.zero);
                RunFrames(1);
                return;
            }
            else if (key != "wait")
            {
                Console.WriteLine("SelveNex: unknown key '" + key + "' (arrows or up/down/left/right, upleft, upright, enter, esc, tab, q, e, space, x, y, z, 1, 2, p, m, wait, quit)");
                return;
            }
            StopPointing(input);
            RunFrames(FramesPerKey);
        }

        static void StopPointing(InputManager input)
        {
            if (!s_pointing) return;
            s_pointing = false;
            SetDirection(input, Vector2.zero);
        }

        static void SetDirection(InputManager input, Vector2 direction)
        {
            Input.SetAxis(input.GetUIInputName(InputManager.UIInput.Horizontal), direction.x);
            Input.SetAxis(input.GetUIInputName(InputManager.UIInput.Vertical), direction.y);
            Input.SetAxis(input.GetAxisName(InputManager.Axis.LeftStickX), direction.x);
            Input.SetAxis(input.GetAxisName(InputManager.Axis.LeftStickY), direction.y);
        }

        static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !Application.isQuitRequested; i++)
            {
                Engine.RunFrames(1);
            }
        }

        static void PrintMenu()
        {
            string menu = DescribeMenu();
            if (menu == s_lastMenu) return;
            s_lastMenu = menu;
            Console.WriteLine(menu);
        }

        /// <summary>The current menu and its options, the selected one marked with '>'.</summary>
        public static string DescribeMenu()
        {
            if (Game.HasInstance && SelveNexGame.ATInstance.inGameState == InGameState.Battle) return DescribeBattle(SelveNexGame.ATInstance.battleController);
            if (Game.HasInstance && SelveNexGame.ATInstance.inGameState == InGameState.Training && SelveNexGame.ATInstance.trainingController != null && !(MenuManager.Instance.CurrentMenu is PopupDialog)) return DescribeTraining(SelveNexGame.ATInstance);
            if (!MenuManager.HasInstance || MenuManager.Instance.CurrentMenu == null) return "[no menu]";
            FrontendMenu menu = MenuManager.Instance.CurrentMenu;
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            // The world map's cursor selects the island button it hovers; the island view names its island.
            string island = "";
            if (menu is WorldMap)
            {
                var hovered = (MenuOptionIndex)FirstScene.Field(menu, "m_selectedIndex").GetValue(menu);
                if (hovered.IsValid()) selected = menu.GetComponentsInChildren<FrontendMenuOption>()[hovered].gameObject;
                var name = (TMPro.TextMeshProUGUI)FirstScene.Field(menu, "m_mapIslandName").GetValue(menu);
                if (((GameObject)FirstScene.Field(menu, "m_mapIslandContainer").GetValue(menu)).activeInHierarchy) island = "island " + name.text;
            }
            var options = menu.GetComponentsInChildren<FrontendMenuOption>()
                .Select(o => (o.gameObject == selected ? "> " : "  ") + OptionText(o));
            return "[" + menu.GetType().Name + "] " + island + string.Join(" |", options);
        }

        // In battle: its step, whose turn it is and, while the hero's radial menu is open, the actions
        // of its buttons (up, left, right), or in the item list the item selected; then the health
        // each fighter lost.
        static string DescribeBattle(BattleController battle)
        {
            if (battle.playerTeam == null || battle.battleQueue == null) return "[Battle] " + battle.currentState;
            string step = battle.currentState + " " + battle.battleQueue[0].battlePawn.info.ID;
            BattleHUD hud = InGameUI.Instance.BattleHUD;
            var director = (PlayerBattleDirector.States)battle.playerBattleDirector.currentState;
            if (director != PlayerBattleDirector.States.Idle) step += ": " + director;
            if (director == PlayerBattleDirector.States.SelectAction && hud.IsMenuReadyForInteraction(director))
            {
                step += " (up " + hud.GetActionButtonMapping(BattleHUD.RadialMenuIconSelection.BUTTON_2)
                    + ", left " + hud.GetActionButtonMapping(BattleHUD.RadialMenuIconSelection.BUTTON_0)
                    + ", right " + hud.GetActionButtonMapping(BattleHUD.RadialMenuIconSelection.BUTTON_4) + ")";
            }
            if (director == PlayerBattleDirector.States.SelectItem)
            {
                InventoryHUD items = ((Component)hud).GetComponentInChildren<InventoryHUD>();
                string tab = ((Localizable)FirstScene.Field(items, "m_tabNameText").GetValue(items)).Text.text;
                string name = ((TMPro.TextMeshProUGUI)FirstScene.Field(items, "m_nameText").GetValue(items)).text;
                step += " (" + tab + ": " + (name.Length > 0 ? name : "none") + ")";
            }
            var fighters = battle.playerTeam.Concat(battle.enemyTeam).Select(p => p.info.ID + (p.isAlive ? " lost " + p.info.lostHealth : " down"));
            return "[Battle] " + step + " | " + string.Join(", ", fighters);
        }

        // In training (but for a popup over it): the hero and the dosh; while the radial group takes
        // input, the stats or abilities view and its buttons up, left and right, each with its
        // ability's points and upgrade cost.
        static string DescribeTraining(SelveNexGame game)
        {
            TrainingHUD hud = UnityEngine.Object.FindObjectOfType<TrainingHUD>();
            ATPlayerPawn hero = game.trainingController.PlayerTypeFromState;
            string step = "[Training] " + hero.playerType + ", dosh " + game.playerProgress.money;
            if (hud == null || hud.TrainingType == TrainingType.None || !game.trainingController.AcceptInput) return step;
            TrainingButtonAnchor[] anchors = hud.GetComponentsInChildren<TrainingButtonAnchor>(true);
            var info = (PlayerPawnInfo)hero.info;
            Func<int, string> button = i =>
            {
                TrainingButton b = anchors[i].Button;
                if (b.Locked) return "locked";
                HeroStat stat = info.upgradeInfo.GetHeroStatForAbility(b.Ability.Type);
                return b.Ability.Type.ToString().Replace("AbilityType_", "") + " " + stat.currentValue + "/" + stat.maxValue + " for " + stat.doshCost;
            };
            return step + ", " + hud.TrainingType + ": up " + button(2) + ", left " + button(0) + ", right " + button(4);
        }

        static string OptionText(FrontendMenuOption option)
        {
            Localizable text = option.GetComponent<Localizable>();
            return text != null && text.Text != null && !string.IsNullOrEmpty(text.Text.text) ? text.Text.text : option.name;
        }
    }
}
