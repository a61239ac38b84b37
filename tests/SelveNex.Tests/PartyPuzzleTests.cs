using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // What a level asks of the party on land: take a hero in, split it and bring it together
    // again, hold a gate open by standing on its button, and be fetched back to land after
    // falling into the water.
    // A hero is put in or out of a trigger volume, and the engine's physics reports it.
    [Collection("Engine")]
    public class PartyPuzzleTests : IDisposable
    {
        const ATPlayerPawn.PlayerType Finn = ATPlayerPawn.PlayerType.Finn;
        const ATPlayerPawn.PlayerType Jake = ATPlayerPawn.PlayerType.Jake;
        const ATPlayerPawn.PlayerType Marceline = ATPlayerPawn.PlayerType.Marceline;

        // Marceline, placed in the level from her hero prefab, joins the party as its trigger
        // fires: she follows, unlocked, and Finn keeps the lead.
        [Fact]
        public void MarcelinePlacedInTheLevelJoinsTheParty()
        {
            TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            ATPlayerPawn finn = TestScene.SpawnParty(game, Finn)[0];
            ATPlayerPawn marceline = UnityEngine.Object.Instantiate(TestScene.PlayerPrefab("Marceline", "HERO_Marceline"), new Vector3(4f, 0f, 0f), Quaternion.identity);
            Engine.RunFrames(3);

            Build<NPCJoinPartyEvent>("MarcelineJoins", e => { }).Trigger(null, null);
            Assert.Equal(new[] { finn, marceline }, game.party.members);
            Assert.Same(finn, game.party.leader);
            Assert.True(game.playerProgress.marcelineUnlocked);
        }

        // A split leaves Finn behind, walking to his anchor on his own, while Marceline leads Jake
        // on (the camera following her); combining takes Finn back into the party behind them,
        // Marceline keeping the lead.
        [Fact]
        public void SplitLeavesAHeroAtItsAnchorAndCombineTakesItBack()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            Set(game, "m_jakePrefab", TestScene.PlayerPrefab("Jake", "HERO_Jake"));
            Set(game, "m_marcelinePrefab", TestScene.PlayerPrefab("Marceline", "HERO_Marceline"));
            ATPlayerPawn[] heroes = TestScene.SpawnParty(game, Finn, Jake, Marceline);
            ATPlayerPawn finn = heroes[0], jake = heroes[1], marceline = heroes[2];
            Engine.RunFrames(3);

            Transform anchor = new GameObject("FinnWaitsHere").transform;
            anchor.position = new Vector3(10f, 0f, 7f);
            Build<SplitPartyEvent>("SplitParty", e =>
            {
                Set(e, "m_members", Jake);
                Set(e, "m_newPartyLeader", Marceline);
                Set(e, "m_anchorPoints", new[] { anchor, null, null, null });
            }).Trigger(null, null);
            Assert.Equal(new[] { jake, marceline }, game.party.members);
            Assert.Same(marceline, game.party.leader);
            Assert.True(marceline.IsLeader);
            Assert.False(finn.IsLeader);
            Assert.Null(game.party.finn);
            Assert.True(TestScene.Is(finn.GetComponent<ATPlayerStateMachine>(), ATPlayerStateMachine.States.SplitPartyIdle));
            Assert.True(TestScene.Is(jake.GetComponent<ATPlayerStateMachine>(), ATPlayerStateMachine.States.PartyFollow));
            Assert.Same(((Component)marceline).transform, Singleton<CameraController>.Instance.Target);
            var agent = finn.GetComponent<UnityEngine.AI.NavMeshAgent>();
            Assert.True(Engine.RunUntil(() => agent.enabled, 10));
            Assert.Equal(anchor.position, agent.path.corners[agent.path.corners.Length - 1]);

            Build<CombinePartyEvent>("CombineParty", e => { }).Trigger(null, null);
            Assert.Equal(new[] { jake, marceline, finn }, game.party.members);
            Assert.Same(marceline, game.party.leader);
            Assert.Same(finn, game.party.finn);
            Assert.True(TestScene.Is(finn.GetComponent<ATPlayerStateMachine>(), ATPlayerStateMachine.States.PartyFollow));

            // Split again: Jake, before the leader in the list, stays behind, and Finn takes the
            // lead from Marceline, who follows him.
            Build<SplitPartyEvent>("SplitAgain", e =>
            {
                Set(e, "m_members", Marceline);
                Set(e, "m_newPartyLeader", Finn);
            }).Trigger(null, null);
            Assert.Equal(new[] { marceline, finn }, game.party.members);
            Assert.Same(finn, game.party.leader);
            Assert.False(marceline.IsLeader);
            Assert.True(TestScene.Is(marceline.GetComponent<ATPlayerStateMachine>(), ATPlayerStateMachine.States.PartyFollow));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // A step gate: the first hero on the button presses it down and opens the gate; a second
        // hero on it and the first stepping off change nothing; the last one off lets the button up
        // and closes the gate.
        [Fact]
        public void GateStaysOpenWhileAHeroStandsOnItsButton()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            TestScene.Ground();
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            Set(game, "m_jakePrefab", TestScene.PlayerPrefab("Jake", "HERO_Jake"));
            ATPlayerPawn[] heroes = TestScene.SpawnParty(game, Finn, Jake);
            Transform finn = ((Component)heroes[0]).transform, jake = ((Component)heroes[1]).transform;
            Vector3 onButton = new Vector3(-10f, 0f, 0f), away = finn.position;

            Vector3 closed = new Vector3(0f, 0f, 20f), open = new Vector3(0f, 4f, 20f);
            var gate = new GameObject("Gate");
            QuickAnimationEvent opening = Move(gate, closed, open, false);
            QuickAnimationEvent closing = Move(gate, open, closed, true);
            Vector3 up = Vector3.zero, down = new Vector3(0f, -0.2f, 0f);
            var plate = new GameObject("Plate");
            QuickAnimationEvent pressing = Move(plate, up, down, false);
            QuickAnimationEvent releasing = Move(plate, down, up, true);
            PuzzleButtonEventTrigger button = Build<PuzzleButtonEventTrigger>("Button", b =>
            {
                ((Component)b).gameObject.AddComponent<BoxCollider>().isTrigger = true;
                ((Component)b).transform.position = onButton;
                plate.transform.SetParent(((Component)b).transform, false);
                Set(b, "m_buttonDownAnimation", pressing);
                Set(b, "m_buttonUpAnimation", releasing);
                Set(b, "m_limitToActivePlayer", false);
                b.enterEvents.Add(new TimedEvent.TimedTrigger { time = 0f, handler = opening });
                b.exitEvents.Add(new TimedEvent.TimedTrigger { time = 0f, handler = closing });
            });
            Engine.RunFrames(2);
            Assert.Equal(closed, gate.transform.localPosition);

            finn.position = onButton;
            Engine.RunFrames(70);
            Assert.Equal(down, plate.transform.localPosition);
            Assert.Equal(open, gate.transform.localPosition);

            // Jake leads there, as a follower walks after the leader.
            TestScene.Call(game.party, "SetLeader", ATPlayerPawn.PlayerType.Jake);
            jake.position = onButton;
            finn.position = away;
            Engine.RunFrames(70);
            Assert.Equal(down, plate.transform.localPosition);
            Assert.Equal(open, gate.transform.localPosition);

            jake.position = away;
            Engine.RunFrames(70);
            Assert.Equal(up, plate.transform.localPosition);
            Assert.Equal(closed, gate.transform.localPosition);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The leader falling into the water hits the sea's death box: a splash, a fade, and the
        // leader stands on the shore the box names (half a unit up), with the water-respawn voice
        // and one water respawn counted for the achievements, though it touched the box twice.
        [Fact]
        public void LeaderFallingIntoWaterIsFetchedBackToLandAndCounted()
        {
            var errors = TestScene.Explore();
            var log = new List<string>();
            Application.LogCallback listen = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += listen;
            try
            {
                SelveNexGame game = SelveNexGame.ATInstance;
                ATPlayerPawn prefab = TestScene.PlayerPrefab("Finn", "HERO_Finn");
                Set(prefab, "m_sndOnWaterRespawnVOEvent", "VO_Finn_WaterRespawn");
                Set(game, "m_playerPrefab", prefab);
                ATPlayerPawn finn = TestScene.SpawnParty(game, Finn)[0];
                Transform transform = ((Component)finn).transform;
                FadedIn(ATCameraController.ATInstance);

                Transform shore = new GameObject("Shore").transform;
                shore.position = new Vector3(2f, 1f, 3f);
                Vector3 inWater = new Vector3(4f, -1f, 30f);
                TeleportToLand water = Build<TeleportToLand>("SeaDeathBox", t =>
                {
                    ((Component)t).gameObject.AddComponent<BoxCollider>().isTrigger = true;
                    ((Component)t).transform.position = inWater;
                    Set(t, "m_respawnPosition", shore);
                    Set(t, "m_triggerSndEvent", "SFX_Splash");
                    Set(t, "m_reason", ATPlayerController.TeleportReason.WaterRespawn);
                });

                transform.position = inWater;
                Engine.RunFrames(2);
                Assert.True(Fabric.EventManager.Instance.IsEventActive("SFX_Splash", ((Component)finn).gameObject));
                Assert.True(transform.position.z == inWater.z);   // until the view has faded out
                transform.position = Vector3.zero;
                Engine.RunFrames(2);
                transform.position = inWater;

                Vector3 landed = shore.position + Vector3.up * 0.5f;
                Assert.True(Engine.RunUntil(() => transform.position == landed, 300));
                Assert.True(Engine.RunUntil(() => Fabric.EventManager.Instance.IsEventActive("VO_Finn_WaterRespawn", ((Component)finn).gameObject), 300));
                Assert.Equal("AchievementManager: Water respawns: 1", Assert.Single(log.FindAll(m => m.StartsWith("AchievementManager: Water respawns"))));
                Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
            }
            finally
            {
                Application.logMessageReceived -= listen;
            }
        }

        // The camera's screen fader (the overworld camera carries one), the view faded in as the
        // level's start leaves it.
        static void FadedIn(ATCameraController camera)
        {
            ScreenFader fader = ((Component)camera).gameObject.AddComponent<ScreenFader>();
            Set(fader, "m_fadeImage", Build<UnityEngine.UI.Image>("Fade", ((Component)camera).transform, i => { }));
            Set(camera, "m_screenFader", fader);
            camera.StartCoroutine(camera.FadeIn());
            Assert.True(Engine.RunUntil(() => !camera.isFaded, 120));
        }

        // A quick animation moving the object from one place to another in a second; the second
        // one on an object keeps the place the first puts it in.
        static QuickAnimationEvent Move(GameObject go, Vector3 from, Vector3 to, bool keepPlace)
        {
            QuickAnimationEvent move = go.AddComponent<QuickAnimationEvent>();
            move.duration = 1f;
            move.startPosition = from;
            move.targetPosition = to;
            move.startRotation = move.targetRotation = Quaternion.identity;
            move.startScale = move.targetScale = Vector3.one;
            Set(move, "m_dontForceInitialPosition", keepPlace);
            return move;
        }

        public void Dispose()
        {
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
