using System;
using System.Collections.Generic;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // What a player does on land: the party leader walks where the stick points and jumps with
    // the A button, the bumpers hand the lead to the next hero, a leader walked onto an ability
    // spot gets its prompt and uses the ability, and a leader that falls for too long is put back
    // where it last stood. The heroes stand on a box collider, as the engine's physics sees them.
    [Collection("Engine")]
    public class ExplorationTests : IDisposable
    {
        // The stick walks the leader where it points (seen from the camera) at its run speed and
        // turns it that way; letting go stops it; A jumps it up and it lands on the ground again.
        [Fact]
        public void LeaderWalksWithTheStickAndJumpsWithA()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            TestScene.Ground();
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            ATPlayerPawn finn = TestScene.SpawnParty(game, ATPlayerPawn.PlayerType.Finn)[0];
            var states = finn.GetComponent<ATPlayerStateMachine>();
            var body = finn.GetComponent<Rigidbody>();
            Transform transform = ((Component)finn).transform;
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Idle), 10));

            InputManager input = game.inputManager;
            string stickX = input.GetAxisName(InputManager.Axis.LeftStickX);
            Input.SetAxis(stickX, 1f);
            Engine.RunFrames(2);
            Assert.True(TestScene.Is(states, ATPlayerStateMachine.States.Walk));
            Assert.Equal(new Vector3(finn.runSpeed, 0f, 0f), body.velocity);
            Assert.True(Vector3.Distance(Vector3.right, transform.forward) < 0.001f);
            Engine.RunFrames(30);
            Assert.InRange(transform.position.x, 4f + finn.runSpeed * 0.4f, 4f + finn.runSpeed * 0.6f);

            Input.SetAxis(stickX, 0f);
            Engine.RunFrames(2);
            Assert.True(TestScene.Is(states, ATPlayerStateMachine.States.Idle));
            Assert.Equal(Vector3.zero, body.velocity);

            Input.SetButton(input.GetButtonName(InputManager.ButtonFlags.ButtonA), true);
            Engine.RunFrames(2);
            Input.SetButton(input.GetButtonName(InputManager.ButtonFlags.ButtonA), false);
            Assert.True(TestScene.Is(states, ATPlayerStateMachine.States.Jump));
            Assert.True(body.velocity.y > 10f);
            Assert.True(Engine.RunUntil(() => transform.position.y > 1f, 30));
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Idle), 120));
            Assert.InRange(transform.position.y, -0.05f, 0.1f);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // Walked onto an ability spot, the leader is offered its ability; B uses it: Finn's lookout ends at once, with a fresh look at the ground under him, and he
        // stands idle again. Switching the lead away and back finds the spot by the hero's capsule.
        [Fact]
        public void LeaderWalkedOntoAnAbilitySpotUsesItsAbility()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            TestScene.Ground();
            ATPlayerPawn prefab = TestScene.PlayerPrefab("Finn", "HERO_Finn");
            Set(prefab, "m_primaryAbility", ((Component)prefab).gameObject.AddComponent<AttackAbility>());
            Set(prefab, "m_secondaryAbility", ((Component)prefab).gameObject.AddComponent<FinnLookoutAbility>());
            Set(game, "m_playerPrefab", prefab);
            Set(game, "m_jakePrefab", TestScene.PlayerPrefab("Jake", "HERO_Jake"));
            ATPlayerPawn finn = TestScene.SpawnParty(game, ATPlayerPawn.PlayerType.Finn, ATPlayerPawn.PlayerType.Jake)[0];
            var states = finn.GetComponent<ATPlayerStateMachine>();
            Build<AbilityTrigger>("LookoutSpot", t =>
            {
                ((Component)t).gameObject.layer = LayerMask.NameToLayer("Trigger");
                ((Component)t).gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
                ((Component)t).GetComponent<BoxCollider>().isTrigger = true;
                ((Component)t).transform.position = new Vector3(8f, 0f, 7f);
            });
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Idle), 10));
            Assert.False(finn.canUseSecondaryAbility);

            InputManager input = game.inputManager;
            Input.SetAxis(input.GetAxisName(InputManager.Axis.LeftStickX), 1f);
            Assert.True(Engine.RunUntil(() => finn.canUseSecondaryAbility, 120));
            Input.SetAxis(input.GetAxisName(InputManager.Axis.LeftStickX), 0f);
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Idle), 10));

            string b = input.GetButtonName(InputManager.ButtonFlags.ButtonB);
            Input.SetButton(b, true);
            Engine.RunFrames(2);
            Input.SetButton(b, false);
            Engine.RunFrames(2);
            Assert.True(TestScene.Is(states, ATPlayerStateMachine.States.Idle));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));

            TestScene.Call(game.party, "SetLeader", ATPlayerPawn.PlayerType.Jake);
            finn.canUseSecondaryAbility = false;
            TestScene.Call(game.party, "SetLeader", ATPlayerPawn.PlayerType.Finn);
            Assert.True(finn.canUseSecondaryAbility);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The right bumper makes the next hero the leader (the old one turns to following it and
        // the camera follows the new one, the HUD's party wheel turning); the left bumper goes back.
        [Fact]
        public void BumpersSwitchThePartyLeader()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            Set(game, "m_marcelinePrefab", TestScene.PlayerPrefab("Marceline", "HERO_Marceline"));
            ATPlayerPawn[] party = TestScene.SpawnParty(game, ATPlayerPawn.PlayerType.Finn, ATPlayerPawn.PlayerType.Marceline);
            ATPlayerPawn finn = party[0], marceline = party[1];
            Engine.RunFrames(3);
            Assert.Same(finn, game.party.leader);

            string next = game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonRB);
            Input.SetButton(next, true);
            Engine.RunFrames(2);
            Input.SetButton(next, false);
            Assert.Same(marceline, game.party.leader);
            Assert.True(marceline.IsLeader);
            Assert.False(finn.IsLeader);
            Assert.True(TestScene.Is(finn.GetComponent<ATPlayerStateMachine>(), ATPlayerStateMachine.States.PartyFollow));
            Assert.Same(((Component)marceline).transform, Singleton<CameraController>.Instance.Target);

            Engine.RunFrames(2);
            string previous = game.inputManager.GetButtonName(InputManager.ButtonFlags.ButtonLB);
            Input.SetButton(previous, true);
            Engine.RunFrames(2);
            Input.SetButton(previous, false);
            Assert.Same(finn, game.party.leader);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // With no ground under it the leader falls, and the stick does not steer the fall; after
        // the pawn's maxFalltime the game fades it back to the oldest of its safe positions (where
        // it became leader), half a unit up, and plays the fall-respawn voice.
        [Fact]
        public void LeaderFallingTooLongIsPutBackWhereItStood()
        {
            var errors = TestScene.Explore();
            SelveNexGame game = SelveNexGame.ATInstance;
            ATPlayerPawn prefab = TestScene.PlayerPrefab("Finn", "HERO_Finn");
            Set(prefab, "m_sndOnFallRespawnVOEvent", "VO_Finn_FallRespawn");
            Set(game, "m_playerPrefab", prefab);
            ATPlayerPawn finn = TestScene.SpawnParty(game, ATPlayerPawn.PlayerType.Finn)[0];
            var states = finn.GetComponent<ATPlayerStateMachine>();
            Transform transform = ((Component)finn).transform;
            Input.SetAxis(game.inputManager.GetAxisName(InputManager.Axis.LeftStickX), 1f);
            Assert.True(Engine.RunUntil(() => TestScene.Is(states, ATPlayerStateMachine.States.Fall), 10));
            Engine.RunFrames(2);
            Assert.Equal(0f, finn.GetComponent<Rigidbody>().velocity.x);

            Assert.True(Engine.RunUntil(() => transform.position.y < -1f, 60));
            Assert.True(Engine.RunUntil(() => transform.position.y > 0f, (int)(finn.maxFalltime * 60) + 120));
            Assert.Equal(new Vector3(4f, 0.5f, 7f), transform.position);
            Assert.True(Fabric.EventManager.Instance.IsEventActive("VO_Finn_FallRespawn", ((Component)finn).gameObject));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        public void Dispose()
        {
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
