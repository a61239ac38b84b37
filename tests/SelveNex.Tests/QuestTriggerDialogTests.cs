using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // Quests, the scripted triggers that drive the world, and talks with characters.
    [Collection("Engine")]
    public class QuestTriggerDialogTests
    {
        const int PlayerLayer = 8;

        // The game object of the first scene with the quest assets, its progress loaded from the
        // save folder (a fresh one, or the last session's again), and the world loaded (saving waits for it).
        static SelveNexGame StartGame(QuestDatabase quests, bool again = false)
        {
            System.Action<SelveNexGame> setup = g =>
            {
                g.questDatabase = quests;
            };
            SelveNexGame game = again ? TestScene.RestartGame(setup) : TestScene.StartGame(setup);
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 100));
            game.worldLoadedFirstTime = true;
            return game;
        }

        static QuestDatabase Quests(params Quest[] quests)
        {
            var db = ScriptableObject.CreateInstance<QuestDatabase>();
            db.questList = new List<Quest>(quests);
            db.questObjectives = new List<Sellaren.Objective>();
            foreach (Quest quest in quests)
            {
                if (quest.requirement.objective != null) db.questObjectives.Add(quest.requirement.objective);
            }
            return db;
        }

        static Quest NewQuest(string id, string objective, int count)
        {
            var quest = ScriptableObject.CreateInstance<Quest>();
            quest.id = id;
            var o = ScriptableObject.CreateInstance<Sellaren.Objective>();
            o.nameID = objective;
            quest.requirement = new Quest.Requirement { objective = o, value = count };
            return quest;
        }

        // A handler as a level designer hangs it on a trigger.
        static T Handler<T>(System.Action<T> setup) where T : TriggerEvent
        {
            return Build<T>(typeof(T).Name, setup);
        }

        static UpdateQuestObjectiveEvent AddToObjective(Quest quest, int value)
        {
            return Handler<UpdateQuestObjectiveEvent>(h =>
            {
                Set(h, "m_objective", quest.requirement.objective);
                Set(h, "m_value", value);
            });
        }

        // An ActivateEvent that switches the given object on (or toggles it).
        static ActivateEvent Activator(GameObject target, ChangeState state = ChangeState.Enable)
        {
            return Handler<ActivateEvent>(h =>
            {
                Set(h, "m_targets", new List<GameObject> { target });
                Set(h, "m_newState", state);
            });
        }

        static GameObject Off(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // A trigger volume where it stands, reacting to the Player layer.
        static Sellaren.EventTrigger Volume(string name, Vector3 at, params TriggerEvent[] handlers)
        {
            return Build<Sellaren.EventTrigger>(name, t =>
            {
                t.handlers.AddRange(handlers);
                t.SetSupportedLayers(1 << PlayerLayer);
                Trigger(t, at);
            });
        }

        static void Trigger(Component volume, Vector3 at)
        {
            volume.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            volume.transform.position = at;
        }

        // The player's body, far from every volume until put in one.
        static Collider Player()
        {
            var player = new GameObject("player");
            player.layer = PlayerLayer;
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.transform.position = Away;
            return player.AddComponent<CapsuleCollider>();
        }

        static readonly Vector3 Away = new Vector3(0f, 0f, -100f);

        // Moves the thing to the place and lets a physics step see it there.
        static void Put(Component thing, Vector3 at)
        {
            thing.transform.position = at;
            Engine.RunFrames(2);
        }

        // The leader the party walks behind, and the boat the game saves its passengers from.
        static void AddLeader(SelveNexGame game)
        {
            // Awake but not playing: the quests read only where it stands.
            ATPlayerPawn jake = Build<ATPlayerPawn>("Jake", p =>
            {
                ((Component)p).gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
                SelveNex.Player.WorldScenes.BattleActions(((Component)p).gameObject, null);
                p.playerType = ATPlayerPawn.PlayerType.Jake;
                p.enabled = false;
            });
            game.party.AddMember(jake);
            var boatGO = new GameObject("Boat");
            boatGO.SetActive(false);
            Boat boat = boatGO.AddComponent<Boat>();
            Set(boat, "m_passengers", new SidequestPassengerDropoff[0]);
            Set(game, "boat", boat);
        }

        // Counting a quest's objective up completes it, pays its reward and starts its follow-up;
        // a later session loads that back, and once no quest is left in progress, none comes back.
        [Fact]
        public void QuestObjectiveCompletesQuestWithRewardAndFollowUpAndSurvivesSaveAndLoad()
        {
            Quest fetch = NewQuest("Q_Fetch", "TID_Objective_Coins", 3);
            fetch.rewards = new[] { new Reward(RewardType.Money, string.Empty, 50, UpgradeType.None, ATItemsManager.ItemsList.None, ATPlayerPawn.PlayerType.None) };
            Quest next = NewQuest("Q_Next", "TID_Objective_Bells", 2);
            fetch.followUpQuest = next;
            QuestDatabase quests = Quests(fetch, next);
            SelveNexGame game = StartGame(quests);
            AddLeader(game);
            QuestLog log = game.playerProgress.questLog;

            Handler<StartQuestEvent>(h => Set(h, "m_quest", fetch)).Trigger(null, null);
            Assert.Same(fetch, log.currentQuest);
            UpdateQuestObjectiveEvent twoCoins = AddToObjective(fetch, 2);
            twoCoins.Trigger(null, null);
            Assert.False(log.HasCompletedQuest(fetch));
            twoCoins.Trigger(null, null);

            Assert.True(log.HasCompletedQuest(fetch));
            Assert.Equal(50, game.playerProgress.money);
            Assert.Same(next, log.currentQuest);
            AddToObjective(next, 1).Trigger(null, null);

            // The next session loads the save and starts the level.
            Engine.RunFrames(2);
            game = StartGame(quests, true);
            AddLeader(game);
            game.playerProgress.OnLevelStart();
            log = game.playerProgress.questLog;
            Assert.True(log.HasCompletedQuest(fetch));
            Assert.Equal(50, game.playerProgress.money);
            Assert.Same(next, log.currentQuest);
            AddToObjective(next, 1).Trigger(null, null);
            Assert.True(log.HasCompletedQuest(next));

            // With the last quest done, the session after has none in progress.
            Engine.RunFrames(2);
            log = StartGame(quests, true).playerProgress.questLog;
            Assert.True(log.HasCompletedQuest(next));
            Assert.False(log.HasStartedQuestOnce(next));
        }

        [Fact]
        public void AndGateWaitsForBothInputs()
        {
            Engine.Reset();
            Collider player = Player();
            Vector3 onA = new Vector3(20f, 0f, 0f), onB = new Vector3(30f, 0f, 0f);

            // An AND gate fed by two pressure plates fires only when both have fired; the plates
            // register with the gate when they start.
            GameObject bridge = Off("bridge");
            LogicGateANDEvent gate = Build<LogicGateANDEvent>("gate", g => g.handlers.Add(Activator(bridge)));
            Volume("plateA", onA, gate);
            Volume("plateB", onB, gate);
            Engine.RunFrames(1);

            Put(player, onA);
            Put(player, Away);
            Put(player, onA);
            Assert.False(bridge.activeSelf);
            Put(player, onB);
            Assert.True(bridge.activeSelf);
        }

        static DialogNode Line(string text, string voice)
        {
            var line = ScriptableObject.CreateInstance<DialogNode>();
            line.text = text;
            line.fabricID = voice;
            line.disableInput = false;
            return line;
        }

        [Fact]
        public void TalkingToAPawnShowsItsFirstAvailableDialogLineByLine()
        {
            StartGame(Quests());
            DialogUI ui = TestScene.DialogBox();

            DialogNode hello = Line("Hello", "VO_Greeting_01");
            DialogNode bye = Line("Bye", "VO_Greeting_02");
            var locked = ScriptableObject.CreateInstance<Dialog>();
            Set(locked, "m_questConditions", new[] { new QuestCondition { quest = NewQuest("Q_Later", "TID_Objective_Later", 1), status = Quest.Status.Completed } });
            var greeting = ScriptableObject.CreateInstance<Dialog>();
            Set(greeting, "m_lines", new List<DialogNode> { hello, bye });
            ATAIPawn npc = Build<ATAIPawn>("npc", p => Set(p, "m_dialog", new[] { locked, greeting }));

            // The pawn offers a talk: the player walks into its interaction volume. A copy of the
            // dialog is shown, and the asset itself is left as it was.
            Engine.RunFrames(1);
            Put(Player(), ((Component)npc).transform.position);
            Assert.False(locked.showing);
            Assert.False(greeting.showing);
            Assert.True(ui.IsShowing(hello));

            // A voiced line ends once its text is out and its voice has finished.
            Assert.True(Engine.RunUntil(() => !ui.IsShowing(hello), 300));
            Assert.True(ui.IsShowing(bye));
            Assert.False(Fabric.EventManager.Instance.IsEventActive("VO_Greeting_01", null));
            Assert.True(Fabric.EventManager.Instance.IsEventActive("VO_Greeting_02", null));
            Assert.True(Engine.RunUntil(() => !ui.IsShowingAnyDialog(), 300));
        }

        // A volume fires only for its layers, once per object however many colliders it has, and its exit handlers only
        // for an object that entered; a call delay holds the handlers back, a trigger count of 1
        // lets it fire once.
        [Fact]
        public void EventTriggerEntersOncePerObjectExitsAfterEnterAndKeepsDelayAndCount()
        {
            Engine.Reset();
            GameObject lamp = Off("lamp"), door = Off("door"), trap = Off("trap");
            Build<Sellaren.EventTrigger>("volume", t =>
            {
                t.handlers.Add(Activator(lamp, ChangeState.Toggle));
                t.exitHandlers.Add(Activator(door, ChangeState.Toggle));
                t.SetSupportedLayers(1 << PlayerLayer);
                Trigger(t, Vector3.zero);
            });
            Collider body = Player();
            body.gameObject.AddComponent<BoxCollider>();   // its feet
            Engine.RunFrames(1);

            var crate = new GameObject("crate").AddComponent<BoxCollider>();
            crate.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            Put(crate, Vector3.zero);
            Assert.False(lamp.activeSelf);
            Put(body, Vector3.zero);
            Assert.True(lamp.activeSelf);
            Assert.False(door.activeSelf);
            Put(body, Away);
            Assert.True(lamp.activeSelf);
            Assert.True(door.activeSelf);

            Build<Sellaren.EventTrigger>("once", t =>
            {
                t.handlers.Add(Activator(trap, ChangeState.Toggle));
                t.SetSupportedLayers(1 << PlayerLayer);
                t.SetTriggerCount(1);
                Set(t, "m_handlersCallDelay", 0.5f);
                Trigger(t, Vector3.zero);
            });
            Engine.RunFrames(1);
            Put(body, Vector3.zero);
            Engine.RunFrames(18);
            Assert.False(trap.activeSelf);
            Engine.RunFrames(20);
            Assert.True(trap.activeSelf);
            Put(body, Away);
            Put(body, Vector3.zero);
            Engine.RunFrames(40);
            Assert.True(trap.activeSelf);
        }

        // A timed trigger starts each enter and exit event once its time has passed since the
        // player crossed the volume, an event at time 0 at once.
        [Fact]
        public void TimedEventTriggerStartsEachEventAfterItsTime()
        {
            Engine.Reset();
            GameObject now = Off("now"), later = Off("later"), leaving = Off("leaving");
            Build<TimedEventTrigger>("timed", t =>
            {
                t.enterEvents.Add(new TimedEvent.TimedTrigger { time = 0f, handler = Activator(now) });
                t.enterEvents.Add(new TimedEvent.TimedTrigger { time = 0.5f, handler = Activator(later) });
                t.exitEvents.Add(new TimedEvent.TimedTrigger { time = 0.25f, handler = Activator(leaving) });
                Trigger(t, Vector3.zero);
            });
            Collider player = Player();
            Engine.RunFrames(1);

            Put(player, Vector3.zero);
            Assert.True(now.activeSelf);
            Engine.RunFrames(25);
            Assert.False(later.activeSelf);
            Put(player, Away);
            Engine.RunFrames(4);
            Assert.True(later.activeSelf);
            Assert.False(leaving.activeSelf);
            Engine.RunFrames(12);
            Assert.True(leaving.activeSelf);
        }

        // A side quest given by an event is only offered: objectives do not count until the
        // player starts it, then they complete it.
        [Fact]
        public void OfferedSideQuestCountsObjectivesOnlyOnceStarted()
        {
            Quest side = NewQuest("Q_Side", "TID_Objective_Shells", 2);
            side.isSideQuest = true;
            SelveNexGame game = StartGame(Quests(side));
            AddLeader(game);
            QuestLog log = game.playerProgress.questLog;
            var offered = new QuestCondition { quest = side, status = Quest.Status.Available };

            Handler<StartQuestEvent>(h => Set(h, "m_quest", side)).Trigger(null, null);
            Assert.True(offered.IsValid());
            AddToObjective(side, 2).Trigger(null, null);
            Assert.False(log.HasCompletedQuest(side));
            Assert.Null(log.currentSideQuest);

            Handler<StartQuestEvent>(h =>
            {
                Set(h, "m_quest", side);
                Set(h, "m_forceStartSidequest", true);
            }).Trigger(null, null);
            Assert.Same(side, log.currentSideQuest);
            AddToObjective(side, 2).Trigger(null, null);
            Assert.True(log.HasCompletedQuest(side));
            Assert.Null(log.currentSideQuest);
        }

        // Ashore, the leader stands at a side quest's giver (the quest offered, not started): B
        // plays its start dialog, the controls held and the HUD hidden; as its line ends, the level's
        // SidequestEndDialogTrigger that follows the lines ends the dialog: the HUD and the controls
        // come back, and a second later the side quest is the current one.
        [Fact]
        public void SideQuestStartsAfterItsStartDialogsLinesEnd()
        {
            Quest side = NewQuest("Q_Shells", "TID_Objective_Shells", 2);
            side.isSideQuest = true;
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Ashore();
            game.questDatabase.questList.Add(side);
            QuestLog log = game.playerProgress.questLog;
            Handler<StartQuestEvent>(h => Set(h, "m_quest", side)).Trigger(null, null);
            Transform leader = ((Component)game.party.leader).transform;
            DialogNode line = Line("Find my shells", "VO_Greeting_01");
            var start = ScriptableObject.CreateInstance<SidequestNode>();
            Set(start, "m_lines", new List<DialogNode> { line });
            SidequestEvent giver = Handler<SidequestEvent>(e =>
            {
                Set(e, "m_quest", side);
                Set(e, "m_dialogStart", start);
                Set(e, "m_dialogsReturn", new List<SidequestNode>());
                Set(e, "m_playerPositions", Build<DialogPlayerAnchors>("Anchors", a =>
                {
                    a.finnAnchor = new GameObject("Finn").transform;
                    a.jakeAnchor = new GameObject("Jake").transform;
                    a.finnAnchor.position = a.jakeAnchor.position = leader.position;
                }));
                Trigger(e, leader.position);
            });
            Set(start, "m_onLinesEnd", Handler<SidequestEndDialogTrigger>(h => Set(h, "m_sidequestEvent", giver)));
            Engine.RunFrames(2);

            SelveNex.Player.Program.Press(game.inputManager, "b");
            Assert.True(Engine.RunUntil(() => Singleton<DialogUI>.Instance.IsShowing(line), 300));
            Assert.False(InGameUI.Instance.ExplorationHUD.IsVisible);
            var controller = (ATPlayerController)game.party.leader.GetController();
            Assert.False(controller.currentControlState.movementEnabled);
            Assert.Null(log.currentSideQuest);

            Assert.True(Engine.RunUntil(() => log.currentSideQuest == side, 600));
            Assert.True(InGameUI.Instance.ExplorationHUD.IsVisible);
            Assert.True(controller.currentControlState.movementEnabled);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // A pawn offers to talk only while one of its dialogs can activate: here while its
        // errand is active, not before and not once it is done.
        [Fact]
        public void PawnOffersTalkOnlyWhileItsDialogsQuestConditionHolds()
        {
            Quest errand = NewQuest("Q_Errand", "TID_Objective_Errand", 1);
            SelveNexGame game = StartGame(Quests(errand));
            AddLeader(game);
            var hint = ScriptableObject.CreateInstance<Dialog>();
            Set(hint, "m_questConditions", new[] { new QuestCondition { quest = errand, status = Quest.Status.Active } });
            ATAIPawn npc = Build<ATAIPawn>("npc", p => Set(p, "m_dialog", new[] { hint }));
            Engine.RunFrames(1);
            Assert.Null(((Component)npc).transform.Find("Interact"));

            Handler<StartQuestEvent>(h => Set(h, "m_quest", errand)).Trigger(null, null);
            Transform interact = ((Component)npc).transform.Find("Interact");
            Assert.True(interact.gameObject.activeSelf);

            Handler<CompleteQuestEvent>(h => Set(h, "m_quest", errand)).Trigger(null, null);
            Assert.False(interact.gameObject.activeSelf);
        }
    }
}
