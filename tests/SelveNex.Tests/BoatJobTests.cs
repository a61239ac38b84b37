using System;
using System.Collections.Generic;
using System.Linq;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // Jobs on the boat in the world the start program builds: carrying a side-quest passenger
    // aboard and dropping it off where its quest waits, sailing with the throttle, Jake fishing
    // loot, and a pirate ship's crew starting a battle.
    [Collection("Engine")]
    public class BoatJobTests : IDisposable
    {
        static SidequestPassengerDropoff Seated(Boat boat)
        {
            return ((Component)boat).GetComponentsInChildren<SidequestPassengerDropoff>().SingleOrDefault();
        }

        // Finn carries a candy kid to the boat: the board prompt seats it on the boat, hides the
        // kid on land and saves it as a boat passenger; continuing the game seats it again. At the
        // drop-off the prompt, accepted, moves the boat to its anchor, puts the kid on land and
        // advances the side quest by one, completing it.
        // The pickup clip is not played: the test sets the carried pickup and plays its event
        // (DoPickup). Finn stands on the boat, not on the dock, when the board trigger fires.
        [Fact]
        public void PassengerCarriedAboardIsSavedAndDroppedOffForItsSideQuest()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            ATPlayerPawn finn = game.party.leader;
            GameObject kidOnLand = new GameObject("CandyKid");
            SidequestPassengerPickup kid = Build<SidequestPassengerPickup>("Pickup", kidOnLand.transform, p =>
            {
                ((Component)p).gameObject.AddComponent<SphereCollider>();
                Set(p, "m_pickupType", PassengerType.CandyKid);
                Set(p, "m_subPickupType", SubPassengerType.CandyKid_3);
            });
            Field(finn, "currentPickup").SetValue(finn, kid);
            TestScene.Call(kid, "DoPickup", finn);

            var board = Build<BoardBoatPromptEvent>("BoardTrigger", e => e.show = true);
            board.Trigger(((Component)finn).GetComponent<CapsuleCollider>(), null);
            Assert.False(kidOnLand.activeSelf);
            Assert.Equal(SubPassengerType.CandyKid_3, Seated(UnityEngine.Object.FindObjectOfType<Boat>()).SubPassengerType);
            Assert.Equal(new[] { SubPassengerType.CandyKid_3 }, game.playerProgress.boatPassengers);
            Engine.RunFrames(5);

            game = TestScene.Aboard("down\nenter\n");
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Assert.True(boat.HasPassengers(PassengerType.CandyKid));
            Quest rescue = ScriptableObject.CreateInstance<Quest>();
            rescue.id = "Q_CandyKid";
            rescue.isSideQuest = true;
            rescue.requirement = new Quest.Requirement { objective = ScriptableObject.CreateInstance<Sellaren.Objective>(), value = 1 };
            game.questDatabase.questList.Add(rescue);
            Build<StartQuestEvent>("StartRescue", e =>
            {
                Set(e, "m_quest", rescue);
                Set(e, "m_forceStartSidequest", true);
            }).Trigger(null, null);
            SidequestPassengerDropoff landed = Build<SidequestPassengerDropoff>("KidAtHome", d => Set(d, "m_subPickupType", SubPassengerType.CandyKid_3));
            var anchor = new GameObject("Anchor").AddComponent<BoatAnchor>();
            anchor.transform.position = new Vector3(30f, 0f, 40f);
            var dropOff = Build<DropOffPassengersEvent>("DropOffTrigger", e =>
            {
                e.show = true;
                e.dock = new GameObject("Dock").AddComponent<Dock>();
                e.anchor = anchor;
                Set(e, "m_passengerType", PassengerType.CandyKid);
                Set(e, "m_acceptedObjective", rescue.requirement.objective);
                Set(e, "m_dropOffManager", Build<SidequestPassengerDropoffManager>("DropOffs", m =>
                    Set(m, "m_landObjects", new List<SidequestPassengerDropoff> { landed })));
            });
            Assert.False(((Component)landed).gameObject.activeSelf);

            dropOff.Trigger(((Component)boat).GetComponent<BoxCollider>(), null);
            string confirm = game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonA);
            Input.SetButton(confirm, true);
            Engine.RunFrames(1);
            Input.SetButton(confirm, false);
            Assert.True(Engine.RunUntil(() => game.playerProgress.questLog.HasCompletedQuest(rescue), 300));
            Assert.True(((Component)landed).gameObject.activeSelf);
            Assert.False(boat.HasPassengers(PassengerType.CandyKid));
            Assert.Equal(anchor.transform.position, ((Component)boat).transform.position);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // W (the keyboard's forward axis) drives the boat ahead: it gains speed and its rigidbody
        // sails along its heading; S brakes it and then backs it up to its top reverse speed.
        [Fact]
        public void ThrottleDrivesTheBoatAheadAndAstern()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Rigidbody body = ((Component)boat).GetComponent<Rigidbody>();
            string throttle = game.inputManager.GetAxisName(InputManager.Axis.LeftStickY);
            Assert.Equal(0f, boat.GetCurrentSpeed());
            Vector3 start = body.position;

            Input.SetAxis(throttle, 1f);
            Engine.RunFrames(60);
            float speed = boat.GetCurrentSpeed();
            Assert.InRange(speed, 3f, 5f); // 6 a second of thrust less 2 of drag
            Vector3 heading = ((Component)boat).transform.forward;
            heading.y = 0f;
            Assert.True((body.velocity - heading.normalized * speed).magnitude < 0.01f);
            Assert.InRange(Vector3.Dot(body.position - start, heading.normalized), 1.5f, 2.5f); // 0 to 4 m/s in a second
            // The engine sound, named in the scene and resolved to its id as the scene loaded, plays with the speed.
            Fabric.EventManager.EventState engine = Fabric.EventManager.Instance.GetEventState("sfx/boat/engine", ((Component)boat).gameObject);
            Assert.True(engine.isPlaying);
            Assert.True(engine.parameters["velocity"] > 0f);

            Input.SetAxis(throttle, -1f);
            Engine.RunFrames(180);
            Assert.Equal(-4f, boat.GetCurrentSpeed());
            Assert.True(Vector3.Dot(body.velocity, ((Component)boat).transform.forward) < 0f);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // A loot area of the sea (a level's own), which the boat is in, fills from the world's
        // loot pool with a crate or a bottle in the reach of Jake's hand: B has Jake fish it, his
        // hand grabs it, it pays its dosh and goes back to the pool, and his catch ends.
        [Fact]
        public void JakeFishesLootFromTheBoat()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Build<SeaLootArea>("SeaLootArea", a =>
            {
                SphereCollider sphere = ((Component)a).gameObject.AddComponent<SphereCollider>();
                sphere.radius = 3f;
                sphere.isTrigger = true;
                ((Component)a).transform.position = ((Component)boat).transform.position;
                Set(a, "m_SpawnArea", sphere);
                Set(a, "m_NumberOfLootToSpawn", 1);
                Set(a, "m_ItemsToReward", new ATItemsManager.ItemsList[0]);
                Set(a, "m_MinDoshReward", 10);
                Set(a, "m_MaxDoshReward", 11);
                Set(a, "m_TimeToFullRespawn", -1f);
            });
            Engine.RunFrames(3);
            SeaLoot loot = Assert.Single(UnityEngine.Object.FindObjectsOfType<SeaLoot>());
            Assert.NotEqual(LootPool.ObjectType.Fish, loot.poolType);

            string catchButton = game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonB);
            Input.SetButton(catchButton, true);
            Engine.RunFrames(1);
            Input.SetButton(catchButton, false);
            ATPlayerController jake = (ATPlayerController)game.party.jake.GetController();
            Assert.True(jake.isBoatCatching);
            Assert.True(Engine.RunUntil(() => game.playerProgress.money == 10, 120));
            Assert.False(((Component)loot).gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => !jake.isBoatCatching, 120));
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // Sailing into a pirate ship's trigger starts the battle with its crew: the game turns to
        // Battle and Finn, the faster, leads the turn queue against the crew.
        // Left out: the boat and the sea (the battle scene of BattleFlowTests holds Finn on land).
        [Fact]
        public void PirateShipTriggerStartsTheBattleWithItsCrew()
        {
            List<string> errors = BattleFlowTests.Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn finn = BattleFlowTests.Finn(game);
            ATAIPawn pirate = BattleFlowTests.Giant();
            PirateShip ship = Build<PirateShip>("PirateShip", s =>
            {
                Set(s, "m_shipTransform", new GameObject("Deck").transform);
                Set(s, "m_battleInfo", new BattleInfo
                {
                    sceneName = "BattleScene3",
                    triggerPawns = new List<ATAIPawn> { pirate },
                    enemyFleeTransforms = new Transform[0],
                    playerFleeTransforms = new Transform[0],
                });
            });
            Build<StartShipBattleEvent>("ShipBattleTrigger", e => Set(e, "m_pirateShip", ship)).Trigger(null, null);

            Assert.True(Engine.RunUntil(() => game.inGameState == InGameState.Battle, 300));
            Assert.Equal(new IBattlePawn[] { finn, pirate }, game.battleController.battleQueue.ConvertAll(e => e.battlePawn));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        public void Dispose()
        {
            SceneManager.sceneLoaded -= BattleFlowTests.OnSceneLoaded;
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
