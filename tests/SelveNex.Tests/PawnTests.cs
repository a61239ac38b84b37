using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Pawns, their controllers and the AnimatorWrapper the UI waits on.
    [Collection("Engine")]
    public class PawnTests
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
        // loaded, the spawner has the game make the pawn from its prefab, tells it it spawned and
        // keeps it under the marker, a follower (not the leader) in the spawn state machine.
        [Fact]
        public void PlayerSpawnerPlacesHeroAtMarker()
        {
            var errors = StartGame();
            var game = SelveNexGame.ATInstance;
            Set(game, "m_marcelinePrefab", PlayerPrefab());
            Engine.RunUntil(() => game.playerProgress.isLoaded, 300);

            var marker = new GameObject("MarcelineSpawn");
            marker.SetActive(false);
            marker.transform.position = new Vector3(4, 0, 7);
            Set(marker.AddComponent<ATPlayerSpawner>(), "m_playerType", ATPlayerPawn.PlayerType.Marceline);
            marker.SetActive(true);
            Engine.RunFrames(2);

            var pawn = marker.GetComponentInChildren<ATPlayerPawn>();
            Assert.NotNull(pawn);
            Assert.Equal(ATPlayerPawn.PlayerType.Marceline, pawn.playerType);
            Assert.Equal(new Vector3(4, 0, 7), pawn.position);
            Assert.False(pawn.IsLeader);
            Assert.IsType<ATPlayerController>(pawn.GetController());
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static List<string> StartGame()
        {
            Engine.Reset();
            UnityEngine.Debug.quiet = true;
            string data = Path.Combine(Path.GetTempPath(), "selvenex-pawn-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("SELVENEX_DATA", data);
            var errors = new List<string>();
            Application.logMessageReceived += (msg, stack, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(msg + "\n" + stack);
            };
            var prefabs = new GameObject("[Prefabs]");
            prefabs.SetActive(false);
            s_prefabs = prefabs.transform;
            var go = new GameObject("Game");
            go.SetActive(false);
            var game = go.AddComponent<SelveNexGame>();
            Set(game, "m_audioManagerPrefab", AudioManagerPrefab());
            game.questDatabase = ScriptableObject.CreateInstance<QuestDatabase>();
            game.gameRegionDatabase = ScriptableObject.CreateInstance<GameRegionDatabase>();
            go.SetActive(true);
            // Unity fills serializable class fields from the scene even when left at defaults.
            var camera = new GameObject("Main Camera");
            camera.SetActive(false);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var cameraController = camera.AddComponent<ATCameraController>();
            FieldInfo parameters = Field(cameraController, "m_cameraParameters");
            parameters.SetValue(cameraController, Activator.CreateInstance(parameters.FieldType, true));
            Set(cameraController, "m_DefaultDynamicCameraParameters", new DynamicCameraParameters());
            camera.SetActive(true);
            return errors;
        }

        static Transform s_prefabs;

        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(s_prefabs, false);
            return go;
        }

        static ATPlayerPawn PlayerPrefab()
        {
            var go = Prefab("Marceline");
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            Set(go.AddComponent<PlayerPawnInfo>(), "m_ID", "HERO_Marceline");
            // The hero updates only once a party registers it (OnPartyRegistered enables these).
            var pawn = go.AddComponent<ATPlayerPawn>();
            pawn.enabled = false;
            Set(pawn, "m_actionExecutors", new ActionExecutor[0]);
            go.AddComponent<ATPlayerController>().enabled = false;
            var states = go.AddComponent<ATPawnStateMachine>();
            var playerStates = go.AddComponent<ATPlayerStateMachine>();
            playerStates.enabled = false;
            Set(states, "m_mainStateMachine", playerStates);
            Set(states, "m_animationController", new RuntimeAnimatorController());
            return pawn;
        }

        static GameObject AudioManagerPrefab()
        {
            var mix = Prefab("AudioManager").AddComponent<MixSystemController>();
            var mixer = new UnityEngine.Audio.AudioMixer();
            Set(mix, "m_masterMixer", mixer);
            string[] snapshots = { "Default", "Pause", "Cutscene", "Battle", "Interrogation", "Loading", "Map", "Shop" };
            for (int i = 0; i < snapshots.Length; i++)
            {
                FieldInfo field = Field(mix, "m_mixerSnap" + snapshots[i]);
                object settings = Activator.CreateInstance(field.FieldType, true);
                Set(settings, "snapshotType", (MixerSnapshotType)i);
                Set(settings, "snapshot", new UnityEngine.Audio.AudioMixerSnapshot { name = snapshots[i], audioMixer = mixer });
                field.SetValue(mix, settings);
            }
            Set(mix, "m_defaultReverbSettings", new ReverbSettings());
            Set(mix, "m_defaultVolumeSettings", new VolumeSettings());
            ((Component)mix).gameObject.AddComponent<MusicSystemController>();
            return ((Component)mix).gameObject;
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
    }
}
