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
    // Pawns, their controllers and the AnimatorWrapper the UI waits on.
    [Collection("Engine")]
    public class PawnTests : IDisposable
    {
        // UI objects (letter box, save icon, HUD panels) wait for their animation to turn "Active"
        // off: the wrapper must call them with the hash when the animation changes it, once per
        // change, and a listener may remove itself while being called.
        [Fact]
        public void AnimatorWrapperTellsListenerWhenBoolChanges()
        {
            Engine.Reset();
            int active = Animator.StringToHash("Active");
            int visible = Animator.StringToHash("Visible");
            var go = new GameObject("LetterBox");
            var animator = go.AddComponent<Animator>();
            var wrapper = go.AddComponent<AnimatorWrapper>();
            animator.SetBool(active, true);

            var calls = new List<int>();
            AnimatorWrapper.ParameterChangedDelegate listener = null;
            listener = hash =>
            {
                calls.Add(hash);
                if (!wrapper.GetBool(active))
                    wrapper.RemoveParameterListener(active, listener);
            };
            wrapper.AddParameterListener(active, listener);

            wrapper.SetBool(visible, false);
            Engine.RunFrames(2);
            Assert.Empty(calls);

            animator.SetBool(active, false); // the hide animation ends
            Engine.RunFrames(1);
            Assert.Equal(new[] { active }, calls);

            wrapper.SetBool(active, true); // removed: no more calls
            Engine.RunFrames(1);
            Assert.Single(calls);
        }

        // Changes through the wrapper reach listeners at once, without waiting for a frame.
        [Fact]
        public void AnimatorWrapperSetBoolNotifiesAtOnce()
        {
            Engine.Reset();
            int hash = Animator.StringToHash("RestoreCompleted");
            var go = new GameObject("Heart");
            go.AddComponent<Animator>();
            var wrapper = go.AddComponent<AnimatorWrapper>();
            int calls = 0;
            wrapper.AddParameterListener(hash, h => calls++);

            wrapper.SetBool(hash, true);
            Assert.Equal(1, calls);
            Assert.True(wrapper.GetBool(hash));
            wrapper.SetBool(hash, true);
            Assert.Equal(1, calls);
        }

        // A hero not yet in the party waits at its ATPlayerSpawner marker: once saved progress has
        // loaded (the marker wakes before that), the spawner has the game make the pawn from its
        // prefab and keeps it under the marker as a follower, not the leader. Heroes already
        // unlocked (Jake) travel with the party, so their marker spawns nothing.
        [Fact]
        public void PlayerSpawnerPlacesLockedHeroAtMarker()
        {
            var errors = TestScene.StartGameWithCamera();
            var game = SelveNexGame.ATInstance;
            Set(game, "m_marcelinePrefab", TestScene.PlayerPrefab("Marceline", "HERO_Marceline"));
            Set(game, "m_jakePrefab", TestScene.PlayerPrefab("Jake", "HERO_Jake"));
            GameObject marceline = Marker(ATPlayerPawn.PlayerType.Marceline, new Vector3(4, 0, 7));
            GameObject jake = Marker(ATPlayerPawn.PlayerType.Jake, Vector3.zero);
            Assert.False(game.playerProgress.isLoaded);

            Assert.True(Engine.RunUntil(() => marceline.GetComponentInChildren<ATPlayerPawn>() != null, 300));
            Engine.RunFrames(2);
            var pawn = marceline.GetComponentInChildren<ATPlayerPawn>();
            Assert.Equal(ATPlayerPawn.PlayerType.Marceline, pawn.playerType);
            Assert.Equal(new Vector3(4, 0, 7), pawn.position);
            Assert.False(pawn.IsLeader);
            Assert.IsType<ATPlayerController>(pawn.GetController());
            Assert.Null(jake.GetComponentInChildren<ATPlayerPawn>());
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // A habitat living on the nav mesh places its population at random on the walkable
        // triangles the scene's nav mesh data holds (a 4 x 4 square, in two triangles). The
        // habitat stands away from the origin: nav mesh points are world positions already.
        [Fact]
        public void HabitatPlacesItsPopulationOnTheNavMesh()
        {
            var errors = TestScene.StartGameWithCamera();
            UnityEngine.AI.NavMesh.AddNavMeshData(new UnityEngine.AI.NavMeshData
            {
                vertices = new[] { new Vector3(10f, 0f, 10f), new Vector3(14f, 0f, 10f), new Vector3(14f, 0f, 14f), new Vector3(10f, 0f, 14f) },
                indices = new[] { 0, 1, 2, 0, 2, 3 },
            });
            ATAIPawn gnome = TestScene.AIPrefab();
            Habitat habitat = Build<Habitat>("Habitat", h =>
            {
                FieldInfo populations = Field(h, "m_population");
                object gnomes = Activator.CreateInstance(populations.FieldType.GetGenericArguments()[0]);
                Set(gnomes, "min", 3);
                Set(gnomes, "max", 3);
                Set(gnomes, "prefab", gnome);
                Set(gnomes, "customisationPresetIDs", new List<string>());
                ((System.Collections.IList)populations.GetValue(h)).Add(gnomes);
                Set(h, "m_useNavMesh", true);
                ((Component)h).transform.position = new Vector3(20f, 0f, -30f);
            });

            ATAIPawn[] spawned = ((Component)habitat).GetComponentsInChildren<ATAIPawn>();
            Assert.Equal(3, spawned.Length);
            foreach (ATAIPawn pawn in spawned)
            {
                Vector3 at = ((Component)pawn).transform.position;
                Assert.True(at.x >= 10f && at.x <= 14f && at.z >= 10f && at.z <= 14f && at.y == 0f, at.ToString());
            }
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static GameObject Marker(ATPlayerPawn.PlayerType type, Vector3 position)
        {
            return ((Component)Build<ATPlayerSpawner>(type + "Spawn", s =>
            {
                ((Component)s).transform.position = position;
                Set(s, "m_playerType", type);
            })).gameObject;
        }

        // Pickups, cutscenes and menus lock the player with a pushed ControlState and unlock with
        // a pop: the state on top rules, and popping more often than pushing must never lose the
        // free state underneath.
        [Fact]
        public void ControlStateStackLocksAndUnlocksThePlayer()
        {
            Engine.Reset();
            var go = new GameObject("Finn");
            go.AddComponent<Rigidbody>();
            var controller = go.AddComponent<Sellaren.PlayerController>();
            Assert.True(controller.currentControlState.movementEnabled);

            controller.PushControlState(new Sellaren.PlayerController.ControlState(false, false, false));
            controller.PushControlState(new Sellaren.PlayerController.ControlState(true, false, true));
            Assert.False(controller.currentControlState.jumpingEnabled);
            Assert.True(controller.currentControlState.movementEnabled);

            controller.PopControlState();
            Assert.False(controller.currentControlState.movementEnabled);
            controller.PopControlState();
            controller.PopControlState();
            Assert.True(controller.currentControlState.movementEnabled);
            Assert.True(controller.currentControlState.jumpingEnabled);
        }

        // Enemies come from EnemiesPool: each pawn the pool makes registers with the game's
        // PawnManager as it wakes; the pool hands it out placed, awake and marked fromPool, and a
        // pooled pawn that dies is put away (deactivated) for reuse rather than destroyed.
        [Fact]
        public void EnemiesPoolHandsOutRegisteredPawns()
        {
            var errors = TestScene.StartGameWithCamera();
            var game = SelveNexGame.ATInstance;
            Build<EnemyLevelIndicatorController>("EnemyLevelIndicators", c => Set(c, "m_conditions", new EnemyIndicatorCondition[0]));
            var pool = Build<EnemiesPool>("EnemiesPool", p => p.m_enemiesPool = new[] { new EnemyPoolObject { type = AIType.Gnome, defaultPrefab = TestScene.AIPrefab(), startingPoolSize = 1 } });
            Engine.RunFrames(2);
            Assert.Equal(1, TotalPawns(game));

            AIPawn pawn = pool.GetFromPool((int)AIType.Gnome, new Vector3(3, 0, 5));
            Engine.RunFrames(2);
            Assert.Equal(1, TotalPawns(game));
            Assert.True(pawn.fromPool);
            Assert.True(((Component)pawn).gameObject.activeInHierarchy);
            Assert.Equal(new Vector3(3, 0, 5), pawn.position);
            Assert.True(pawn.GetComponent<AIPawnInfo>().isAlive);

            pawn.Hurt(1.0f);
            Engine.RunFrames(1);
            Assert.True(pawn != null);
            Assert.False(((Component)pawn).gameObject.activeSelf);

            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static int TotalPawns(SelveNexGame game)
        {
            return (int)typeof(PawnManager).GetProperty("totalPawns", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.pawnManager);
        }

        public void Dispose()
        {
            TestScene.NewSession();
        }
    }
}
