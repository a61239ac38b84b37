using System;
using System.IO;
using System.Linq;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // The program's own start, run headless with scripted keys: it boots to the title menu, offers
    // continue only once a game is saved, and starts the game through the loading packets into the
    // world their scenes hold, the party on the boat after a new game's intro, sails to the island
    // and lands there, and quits back to the title from the pause menu.
    [Collection("Engine")]
    public class PlayerStartTests
    {
        internal static string Run(string keys, out int exitCode)
        {
            Engine.Reset();
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(keys));
                Console.SetOut(output);
                exitCode = SelveNex.Player.Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                TestScene.ClearQuitFlags();
            }
            return output.ToString();
        }

        static readonly string Waits = string.Concat(Enumerable.Repeat("wait\n", 10));
        const int Apple = (int)ATItemsManager.ItemsList.Healing_Apple;

        [Fact]
        public void NewGameThenContinueOnceSaved()
        {
            string saves = TestScene.FreshSaveFolder();

            int exitCode;
            string first = Run("enter\nwait\nwait\nwait\n", out exitCode);
            Assert.Equal(0, exitCode);
            Assert.Contains("[MainMenu] > New game |  Quit", first);
            Assert.Contains("Loading: Overworld", first);
            Assert.Contains("[game state] Boat", first);
            Assert.True(!first.Contains("[Exception]"), first);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.True(Engine.RunUntil(() => game.worldLoadedFirstTime, 600));
            Assert.Equal(2, game.party.partySize);
            PlayerProgress progress = game.playerProgress;
            Assert.True(progress.newGame);
            // Starting a game saves nothing; once the world has loaded, a save is written.
            Assert.False(File.Exists(Path.Combine(saves, "progress.dat")));
            progress.money = 25;
            Sellaren.Singleton<ATItemsManager>.Instance.AddItem(Apple, 3);
            progress.Save();
            Engine.RunFrames(5);
            Assert.True(File.Exists(Path.Combine(saves, "progress.dat")));

            // Continued, the pause menu's inventory page lists the saved apples.
            string second = Run("down\nenter\n" + Waits + "p\ne\n", out exitCode);
            Assert.Contains("[MainMenu] > New game |  Continue |  Quit", second);
            Assert.Contains("[MainMenu]   New game |> Continue |  Quit", second);
            Assert.Contains("Loading: Overworld", second);
            Assert.Contains("[game state] Boat", second);
            Assert.True(!second.Contains("[Exception]"), second);
            Assert.False(SelveNexGame.ATInstance.playerProgress.newGame);
            Assert.Equal(25, SelveNexGame.ATInstance.playerProgress.money);
            PauseMenuInventory inventory = Assert.IsType<PauseMenuInventory>(Sellaren.MenuManager.Instance.CurrentMenu);
            InventoryButton slot = ((Component)inventory).GetComponentInChildren<InventoryButton>();
            Assert.Equal(Apple, slot.item.id);
            Assert.Equal("25", ((TMPro.TextMeshProUGUI)SelveNex.Player.FirstScene.Field(inventory, "m_doshText").GetValue(inventory)).text);

            string third = Run("down\ndown\nenter\nenter\n", out exitCode);
            Assert.Equal(0, exitCode);
            Assert.True(Application.isQuitRequested);
            Assert.DoesNotContain("Loading: Overworld", third);
        }

        // Typed keys sail the boat ahead to the island: its jetty lands the party at the dock (its
        // checkpoint saved), and after a quit to the title Continue starts the party there again,
        // the boat at its anchor.
        [Fact]
        public void SailingToTheIslandLandsAndContinueStartsAtTheDock()
        {
            string saves = TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + Waits + "w w w w\n" + Waits + "p\ndown\nenter\nup\nenter\nwait\ndown\nenter\n" + Waits, out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            int landed = output.IndexOf("[game state] Exploration", output.IndexOf("[game state] Boat", output.IndexOf("[game state] Exploration", StringComparison.Ordinal), StringComparison.Ordinal), StringComparison.Ordinal);
            int title = output.IndexOf("[MainMenu]   New game |> Continue |  Quit", StringComparison.Ordinal);
            Assert.True(landed > 0 && title > landed, output);
            Assert.True(output.IndexOf("[game state] Exploration", title, StringComparison.Ordinal) > title, output);
            Assert.True(File.Exists(Path.Combine(saves, "progress.dat")));
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Exploration, game.inGameState);
            Vector3 dock = ((Component)UnityEngine.Object.FindObjectOfType<Dock>()).transform.position;
            Assert.Equal(dock, game.playerProgress.playerLastCheckpointPosition);
            Assert.Equal(dock, ((Component)game.party.leader).transform.position);
            Assert.True(game.party.leader.GetController().MaintainingGround());
            Assert.Equal(((Component)UnityEngine.Object.FindObjectOfType<BoatAnchor>()).transform.position, ((Component)UnityEngine.Object.FindObjectOfType<Boat>()).transform.position);
        }

        // On the island the leader attacks with X (Finn's ability) and the swing ends with its clip,
        // the right bumper hands the lead to Jake, and walking back to the shore boards the party
        // again.
        [Fact]
        public void OnTheIslandFinnAttacksJakeLeadsAndTheShoreBoardsAgain()
        {
            TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + Waits + "w w w w\n" + Waits + "x\ne\ns s s\nwait\n", out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            int landed = output.LastIndexOf("[game state] Exploration", StringComparison.Ordinal);
            Assert.True(output.IndexOf("[game state] Boat", landed, StringComparison.Ordinal) > landed, output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.Same(game.party.jake, game.party.leader);
            Assert.False(((ATPlayerController)game.party.finn.GetController()).IsAttacking);
            Assert.Same(((Component)UnityEngine.Object.FindObjectOfType<Boat>()).transform, ((Component)game.party.leader).transform.parent);
        }

        // Walking off the island's edge the leader falls, until he is put back on the ground where he
        // last walked; there he stands.
        [Fact]
        public void OnTheIslandAFallOffTheEdgeRespawnsOnTheGround()
        {
            TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + Waits + "w w w w\n" + Waits + "w w\nd d\nw w w w w w w w\n", out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            ATPlayerPawn finn = SelveNexGame.ATInstance.party.finn;
            Transform body = ((Component)finn).transform;
            Assert.True(body.position.y < -5f);
            Assert.True(Engine.RunUntil(() => body.position.y > -5f, 600));
            Engine.RunFrames(30);
            Assert.Equal(0f, body.position.y);
            Assert.True(finn.GetController().MaintainingGround());
            Assert.Equal(ATPlayerStateMachine.States.Idle, (ATPlayerStateMachine.States)body.GetComponent<ATPlayerStateMachine>().currentState);
        }

        // On the island Y picks up the thing beside the dock and Y again throws it; then Jake, leading,
        // walks onto his spot ahead, and B stretches him from there: Finn jumps into his hand, and
        // is let go as the clip ends the move; X turns him into the scooter, Finn jumps on, and X
        // again turns him back.
        [Fact]
        public void OnTheIslandYPicksUpAndThrowsAndJakeStretchesAndScoots()
        {
            TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + Waits + "w w w w\n" + Waits + "y\nwait wait wait\ny\nwait\ne\nw w\nb\nwait\n", out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Exploration, game.inGameState);
            Transform thing = UnityEngine.Object.FindObjectOfType<Pickup>().transform.parent;
            Assert.Equal("Island", thing.parent.name);
            Assert.True(thing.GetComponent<Rigidbody>().velocity.magnitude > 10f);
            ATPlayerController finn = (ATPlayerController)game.party.finn.GetController();
            Assert.False((bool)SelveNex.Player.FirstScene.Field(finn, "isCarrying").GetValue(finn));
            ATPlayerPawn jake = game.party.jake;
            Assert.Same(jake, game.party.leader);
            Assert.True(jake.IsSecondaryAbilityActive);
            Assert.Equal("FinnHand", ((Component)game.party.finn).transform.parent.name);

            Engine.RunFrames(90);
            Assert.Equal(GameObject.Find("StretchSpot").transform.position, ((Component)jake).transform.position);
            Assert.False(jake.IsSecondaryAbilityActive);
            Assert.NotEqual("FinnHand", ((Component)game.party.finn).transform.parent.name);
            Assert.True(finn.currentControlState.movementEnabled);
            Assert.True(jake.GetController().currentControlState.movementEnabled);

            Hold(game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonX));
            Engine.RunFrames(60);
            Assert.True(jake.IsPrimaryAbilityActive);
            Assert.Equal("FinnSeat", ((Component)game.party.finn).transform.parent.name);

            Hold(game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonX));
            Engine.RunFrames(120);
            Assert.False(jake.IsPrimaryAbilityActive);
            Assert.True(((Component)jake).transform.Find("Jake_MASTER").gameObject.activeSelf);
            Assert.False(finn.IsScooter);
            Assert.Equal(ATPlayerStateMachine.States.Idle, (ATPlayerStateMachine.States)((Component)jake).GetComponent<ATPlayerStateMachine>().currentState);
        }

        // With BMO in the party (saved once he has joined, continued at the dock), the left bumper
        // hands him the lead: X shocks about him and the attack ends; Y picks up the thing beside the
        // dock and Y again puts it down, as BMO never throws.
        [Fact]
        public void OnTheIslandBMOsXEndsAndHePutsDown()
        {
            TestScene.FreshSaveFolder();
            int exitCode;
            Run("enter\n" + Waits + "w w w w\n" + Waits, out exitCode);
            SelveNexGame game = SelveNexGame.ATInstance;
            game.playerProgress.bmoUnlocked = true;
            game.playerProgress.Save();
            Engine.RunFrames(5);

            string output = Run("down\nenter\n" + Waits + "q\nx\nwait\ny\nwait wait wait\ny\nwait wait\n", out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            game = SelveNexGame.ATInstance;
            ATPlayerPawn bmo = game.party.bmo;
            Assert.Same(bmo, game.party.leader);
            ATPlayerController controller = (ATPlayerController)bmo.GetController();
            Assert.False(controller.IsAttacking);
            Assert.False((bool)SelveNex.Player.FirstScene.Field(controller, "isCarrying").GetValue(controller));
            Assert.Equal("Island", UnityEngine.Object.FindObjectOfType<Pickup>().transform.parent.parent.name);
            Assert.Equal(ATPlayerStateMachine.States.Idle, (ATPlayerStateMachine.States)((Component)bmo).GetComponent<ATPlayerStateMachine>().currentState);
            Assert.True(controller.currentControlState.movementEnabled);
        }

        // Walking on from the dock to the pirate starts the battle against him: the radial menu shows
        // the hero's actions; on his first turn Finn uses one of the new game's three heart vials on
        // himself (up-right, A for the items, A for the vial, A for the target) and the turn goes on;
        // eight turns of defence (right, A) let the slower pirate take his turn, then Finn uses his
        // first special ability (up-left, A, for the specials, the first special and its first
        // level, A for the target) and the heroes attack (up, A for the attack, A for the target)
        // until he is beaten. The first A of each
        // turn dismisses a tip the battle shows in place. The win pays the pirate's dosh and
        // experience, and A leaves the result screen, back to exploring the island.
        [Fact]
        public void PirateOnTheIslandIsFoughtToTheEnd()
        {
            TestScene.FreshSaveFolder();
            string item = "enter\nupright enter\nenter\nenter\nwait\n";
            string defend = string.Concat(Enumerable.Repeat("enter\nd enter\nwait\n", 8));
            string special = "enter\nupleft enter\nwait\nupleft enter\nwait\nupleft enter\nwait\nenter\nwait\n";
            string attack = string.Concat(Enumerable.Repeat("enter\nw enter\nenter\nwait\n", 10));

            int exitCode;
            string output = Run("enter\n" + Waits + "w w w w\n" + Waits + "w w w w w w\nwait wait\n" + item + defend + special + attack + Waits, out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            int battle = output.IndexOf("[game state] Battle", StringComparison.Ordinal);
            int menu = output.IndexOf("[Battle] SelectAction HERO_Finn: SelectAction (up BasicAbility, left Flee, right Defence)", StringComparison.Ordinal);
            Assert.True(battle > 0 && menu > battle, output);
            Assert.True(output.IndexOf("HERO_Finn: SelectItem (Healing: Small Heart Vial)", menu, StringComparison.Ordinal) > menu, output);
            int target = output.IndexOf("HERO_Finn: SelectSubAbility", menu, StringComparison.Ordinal);
            Assert.True(target > menu && output.IndexOf("HERO_Finn: SelectTarget", target, StringComparison.Ordinal) > target, output);
            Assert.True(output.IndexOf("[game state] Exploration", target, StringComparison.Ordinal) > target, output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Exploration, game.inGameState);
            Assert.True(game.battleController.wonPreviousBattle);
            Assert.Equal(15, game.playerProgress.money);
            Assert.True(game.playerProgress.finnStats.currentXP > 0);
            Assert.Equal(2, Sellaren.Singleton<ATItemsManager>.Instance.GetItemQuantity((int)ATItemsManager.ItemsList.Healing_HeartVial));
        }

        // Enemies a level places on the island, from the pirate's prefab: one of a squad, set to
        // wander and chase, sees the leader landed at the dock, runs at him and, near him, starts the
        // battle; one on patrol, whose way crosses a pit, falls in and dies there.
        [Fact]
        public void OnTheIslandAPirateChasesTheLeaderIntoBattleAndAPitKillsAnother()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            ATAIPawn prefab = LevelPirate();

            ATAIPawn chaser = UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 0f, 48f), Quaternion.Euler(0f, 180f, 0f));
            chaser.canWander = chaser.canChase = true;
            SelveNex.Player.FirstScene.Build<CombatSquad>("Squad", s =>
            {
                ((Component)s).transform.position = new Vector3(0f, 1f, 48f);
                SelveNex.Player.FirstScene.Set(s, "m_battleInfo", new BattleInfo
                {
                    sceneName = SelveNex.Player.WorldScenes.BattleArenaPacket,
                    triggerPawns = new System.Collections.Generic.List<ATAIPawn> { chaser },
                    enemyFleeTransforms = new Transform[0],
                    playerFleeTransforms = new Transform[0],
                });
            });
            ATAIPawn patroller = OnPatrol(UnityEngine.Object.Instantiate(prefab, new Vector3(8f, 0f, 46f), Quaternion.Euler(0f, 180f, 0f)), new Vector3(8f, 0f, 36f));
            GameObject pit = new GameObject("Pit");
            pit.layer = LayerMask.NameToLayer("DeathBox");
            pit.transform.position = new Vector3(8f, 0.5f, 40f);
            BoxCollider hole = pit.AddComponent<BoxCollider>();
            hole.isTrigger = true;
            hole.size = new Vector3(3f, 1f, 3f);
            var trigger = pit.AddComponent<Sellaren.EventTrigger>();
            trigger.handlers.Add(pit.AddComponent<DeathBoxEvent>());
            trigger.SetSupportedLayers(1 << LayerMask.NameToLayer("Default"));

            var states = chaser.GetComponent<ATAIStateMachine>();
            Assert.True(Engine.RunUntil(() => ATAIStateMachine.States.Chase.Equals(states.currentState), 300));
            Vector3 seen = ((Component)chaser).transform.position;
            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.True(Vector3.Distance(seen, ((Component)game.party.leader).transform.position) > 7f);
            Assert.True(patroller == null);
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // After the landing (a new game's intro has had the party aboard once before), the leader
        // walks ahead from the dock and Jake walks after him.
        [Fact]
        public void AfterTheLandingJakeWalksAfterTheLeader()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            Transform leader = ((Component)game.party.leader).transform, jake = ((Component)game.party.jake).transform;
            Vector3 start = jake.position;
            Walk(game, () => leader.position.z > start.z + 8f);
            Engine.RunFrames(120);
            Assert.True(jake.position.z > start.z + 4f, jake.position.ToString());
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // A pirate a level places on patrol at his one point, ahead of the dock and facing away from
        // it: the leader walks into him, and he turns to the leader before he patrols on.
        [Fact]
        public void OnTheIslandAPatrollingPirateTurnsToTheLeadersBump()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            ATAIPawn pirate = OnPatrol(UnityEngine.Object.Instantiate(LevelPirate(), new Vector3(0f, 0f, 40f), Quaternion.identity), new Vector3(0f, 0f, 40f));
            var states = pirate.GetComponent<ATAIStateMachine>();
            Assert.True(Engine.RunUntil(() => ATAIStateMachine.States.Patrol.Equals(states.currentState), 120));

            Transform body = ((Component)pirate).transform, leader = ((Component)game.party.leader).transform;
            Walk(game, () => !ATAIStateMachine.States.Patrol.Equals(states.currentState));
            Assert.True(Engine.RunUntil(() => Vector3.Angle(body.forward, leader.position - body.position) < 2f, 120), body.forward.ToString());
            Assert.True(Engine.RunUntil(() => ATAIStateMachine.States.Patrol.Equals(states.currentState), 60));
            Assert.True(TestScene.Errors.Count == 0, string.Join("\n---\n", TestScene.Errors));
        }

        // The pirate's prefab under a level's (inactive) root, for the level to place its enemies from.
        static ATAIPawn LevelPirate()
        {
            var level = new GameObject("Level");
            level.SetActive(false);
            return SelveNex.Player.WorldScenes.FighterPrefab(level, "Pirate", "NME_Pirates_1", null);
        }

        // An enemy set to patrol a route of one point.
        static ATAIPawn OnPatrol(ATAIPawn pawn, Vector3 point)
        {
            SelveNex.Player.FirstScene.Set(pawn, "m_patrolRoute", new[] { new GameObject("PatrolPoint").transform });
            pawn.patrolRoute[0].position = point;
            return pawn;
        }

        // The leader walks ahead (the stick held up) until done, for at most five seconds.
        static void Walk(SelveNexGame game, Func<bool> done)
        {
            string stick = game.inputManager.GetAxisName(InputManager.Axis.LeftStickY);
            Input.SetAxis(stick, 1f);
            Assert.True(Engine.RunUntil(done, 300));
            Input.SetAxis(stick, 0f);
        }

        // A pad plugged in moves the title menu's selection with its stick as the keyboard's arrows do:
        // the menus follow the input method in use.
        [Fact]
        public void PadStickMovesTheTitleMenuSelection()
        {
            Engine.Reset();
            TestScene.FreshSaveFolder();
            SelveNexGame game = SelveNex.Player.FirstScene.Create();
            Assert.True(Engine.RunUntil(() => Sellaren.MenuManager.HasInstance && Sellaren.MenuManager.Instance.CurrentMenu is MainMenu, 1200));
            Input.SetJoystickNames("Pad");
            Engine.RunFrames(180); // the game looks for pads every two seconds
            try
            {
                Input.SetAxis("joystick 1 analog 1", 1f); // the stick held down
                Input.SetAxis("joystick 1 gui vertical", -1f);
                Engine.RunFrames(3);
                Assert.Equal(InputManager.InputMethod.Joystick, game.inputManager.currentInputMethod);
                Assert.Equal("[MainMenu]   New game |> Quit", SelveNex.Player.Program.DescribeMenu());
            }
            finally
            {
                Input.ReleaseAll();
                Input.SetJoystickNames();
            }
        }

        // A damaged settings file: its popup opens before the title menu and takes the key; the
        // answer deletes the file and loads the defaults, and only then the title menu opens.
        [Fact]
        public void DamagedSettingsPopupIsAnsweredBeforeTheTitle()
        {
            string settings = Path.Combine(Directory.CreateDirectory(TestScene.FreshSaveFolder()).FullName, "settings.dat");
            File.WriteAllText(settings, "not a settings file");

            int exitCode;
            string output = Run("enter\n", out exitCode);
            int popup = output.IndexOf("[PopupDialog] > OK", StringComparison.Ordinal);
            Assert.True(popup >= 0 && popup < output.IndexOf("[MainMenu] > New game |  Quit", StringComparison.Ordinal), output);
            Assert.DoesNotContain("Loading: Overworld", output);
            Assert.False(File.Exists(settings));
            Assert.True(SelveNexGame.ATInstance.playerConfig.isLoaded);
        }

        // The title menu's input bar shows the confirm button's sprite for the input method in use:
        // the pad's at first, the keyboard's once a key is pressed, the pad's again once a pad that
        // is plugged in is used.
        [Fact]
        public void InputBarPromptFollowsTheInputMethod()
        {
            TestScene.FreshSaveFolder();
            int exitCode;
            Run("wait\n", out exitCode);
            InputManager input = SelveNexGame.ATInstance.inputManager;
            Func<string> confirm = () => UnityEngine.Object.FindObjectsOfType<InputBarButton>()
                .First(b => b.transform.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text == "Confirm").GetComponent<TMPro.TextMeshProUGUI>().text;
            Assert.Equal("<sprite=\"ButtonIcons_PC\" index=1>", confirm());

            Hold(input.GetButtonName(InputManager.ButtonFlags.ButtonX));
            Assert.Equal("<sprite=\"ButtonIcons_PC\" index=17>", confirm());

            Input.SetJoystickNames("Pad");
            Engine.RunFrames(200);
            Hold("joystick 1 button 2");
            Assert.Equal("<sprite=\"ButtonIcons_PC\" index=1>", confirm());
        }

        static void Hold(string button)
        {
            Input.SetButton(button, true);
            Engine.RunFrames(1);
            Input.SetButton(button, false);
            Engine.RunFrames(1);
        }

        // A new game plays its intro: the party leaves the boat for the cutscene and, as it ends,
        // boards it again with the controls back and the screen faded in; then the map key opens
        // the world map and B closes it.
        [Fact]
        public void NewGameIntroEndsAboardThenMapOpens()
        {
            TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + string.Concat(Enumerable.Repeat("wait\n", 10)) + "m\nesc\n", out exitCode);
            Assert.True(!output.Contains("[Exception]"), output);
            int intro = output.IndexOf("[game state] Exploration", StringComparison.Ordinal);
            Assert.True(intro > 0, output);
            int introEnd = output.IndexOf("[game state] Boat", intro, StringComparison.Ordinal);
            Assert.True(introEnd > intro, output);
            int map = output.IndexOf("[WorldMap]", introEnd, StringComparison.Ordinal);
            Assert.True(map > introEnd, output);
            Assert.Contains("[InGameUIMenu]", output.Substring(map));
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Assert.Same(((Component)boat).transform, ((Component)game.party.leader).transform.parent);
            Assert.True(game.inputManager.inputEnabled);
            Assert.False(boat.isPaused);
            Assert.True(game.party.leader.GetController().currentControlState.movementEnabled);
            Assert.True(ATCameraController.ATInstance.isFadedIn);
        }

        // The pause menu's pages turn on the bumpers: the inventory, then a page for each hero, and
        // back. Its "Quit to main menu" asks first (No is selected); Yes tears the world down and the
        // frontend comes back with the title menu, nothing saved so no Continue; in the next game
        // the quit asks again.
        [Fact]
        public void PauseMenuQuitsToTitle()
        {
            TestScene.FreshSaveFolder();

            int exitCode;
            string output = Run("enter\n" + Waits + "p\ne\ne\nq\nq\ndown\nenter\nup\nenter\nwait\nenter\n" + Waits + "p\ndown\nenter\nup\nenter\nwait\n", out exitCode);
            Assert.True(!output.Contains("[Exception]") && !output.Contains("[Error]"), output);
            int inventory = output.IndexOf("[PauseMenuInventory]", StringComparison.Ordinal);
            int heroes = output.IndexOf("[PauseMenuHeroes] > HeroPage(Clone) |  HeroPage(Clone)", StringComparison.Ordinal);
            int main = output.IndexOf("[PauseMenuMain] > Resume |  Quit to main menu", output.IndexOf("[PauseMenuInventory]", heroes, StringComparison.Ordinal), StringComparison.Ordinal);
            Assert.True(inventory > 0 && heroes > inventory && main > heroes, output);
            int popup = output.IndexOf("[PopupDialog]   Yes |> No", StringComparison.Ordinal);
            Assert.True(output.IndexOf("[PauseMenuMain]   Resume |> Quit to main menu", StringComparison.Ordinal) < popup && popup > main, output);
            int title = output.IndexOf("[MainMenu] > New game |  Quit", popup, StringComparison.Ordinal);
            Assert.True(title > popup, output);
            Assert.True(output.IndexOf("[PopupDialog]   Yes |> No", title, StringComparison.Ordinal) > title, output);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.None, game.inGameState);
            Assert.IsType<MainMenu>(Sellaren.MenuManager.Instance.CurrentMenu);
            Assert.Null(UnityEngine.Object.FindObjectOfType<Boat>());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(game.inputManager.inputEnabled);
        }
    }
}
