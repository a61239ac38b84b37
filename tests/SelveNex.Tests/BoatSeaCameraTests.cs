using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace SelveNex.Tests
{
    // The boat, the sea and the camera: landing at a dock and boarding again switch the game state
    // and stream the dock's island, the ocean lifts floating loot onto its moving waves, and a
    // camera zone pans the camera to its view, eased by the zone's scale function.
    [Collection("Engine")]
    public class BoatSeaCameraTests
    {
        // Landing at a dock makes the game Exploration, streams the dock's island in and only then
        // hands over to the boat's exit steps; the land-side board trigger wakes and the sea-side
        // disembark trigger sleeps. Boarding again mirrors it and closes the island.
        // Left out: Boat.Board/Disembark themselves (they need the full boat prefab, party leader
        // and camera fader); this starts at the SelveNexGame.BoardBoat call they make.
        [Fact]
        public void LandingAtADockAndBoardingAgainFollowTheGameState()
        {
            var errors = StartGame();
            var game = SelveNexGame.ATInstance;
            Engine.RunFrames(2);
            var dock = new GameObject("GelatoDock").AddComponent<Dock>();
            dock.sceneName = "SmallIslandGelato";
            var boardTrigger = new GameObject("BoardTrigger").AddComponent<BoardBoatEvent>();
            var disembarkTrigger = new GameObject("DisembarkTrigger").AddComponent<DisembarkBoatEvent>();
            game.SetGameState(InGameState.Boat);
            Engine.RunFrames(3);
            Assert.False(((Component)boardTrigger).gameObject.activeSelf);
            Assert.True(((Component)disembarkTrigger).gameObject.activeSelf);

            bool islandLoadedWhenLanded = false, landed = false;
            game.BoardBoat(false, dock, () =>
            {
                landed = true;
                islandLoadedWhenLanded = SceneManager.GetSceneByName("SmallIslandGelato_P").isLoaded;
            });
            Assert.Equal(InGameState.Exploration, game.inGameState);
            Assert.True(Engine.RunUntil(() => landed, 600));
            Assert.True(islandLoadedWhenLanded);
            Engine.RunFrames(3);
            Assert.True(((Component)boardTrigger).gameObject.activeSelf);
            Assert.False(((Component)disembarkTrigger).gameObject.activeSelf);

            bool boarded = false;
            game.BoardBoat(true, dock, () => boarded = true);
            Assert.Equal(InGameState.Boat, game.inGameState);
            Assert.True(Engine.RunUntil(() => boarded, 600));
            Assert.False(SceneManager.GetSceneByName("SmallIslandGelato_P").isLoaded);
            Assert.Equal(new string[0], errors);
        }

        // Sea loot placed below the water rises onto the wave surface around Poseidon's level,
        // keeps its x and z, and rides up or down as the time fed to the water shader moves on.
        [Fact]
        public void FloatingLootRidesTheWaves()
        {
            var errors = StartGame();
            var water = new Material();
            water.SetFloat("_WaveHeight", 1f);
            water.SetFloat("_ExternalTime", 0f);
            var tile = Prefab("WaterTile");
            tile.AddComponent<MeshRenderer>().sharedMaterial = water;
            var poseidon = Build<Poseidon>("Poseidon", p =>
            {
                Set(p, "m_waterTilePrefab", tile);
                Set(p, "m_tilePoolSize", 1);
            });
            ((Component)poseidon).transform.position = new Vector3(0f, 2f, 0f);
            var loot = Build<FloatingObject>("Loot", f =>
            {
                Set(f, "m_riseSpeed", 100f);
                Set(f, "m_bobbingHeight", 0f);
            });
            ((Component)loot).transform.position = new Vector3(3f, -5f, 7f);
            loot.initialized = true;

            Engine.RunFrames(10);
            Vector3 before = ((Component)loot).transform.position;
            water.SetFloat("_ExternalTime", 1.3f);
            Engine.RunFrames(1);
            Vector3 after = ((Component)loot).transform.position;

            Assert.Equal(1f, poseidon.waveHeight);
            Assert.Equal(3f, after.x);
            Assert.Equal(7f, after.z);
            Assert.InRange(before.y, 1f, 3f);
            Assert.InRange(after.y, 1f, 3f);
            Assert.True(Math.Abs(before.y - after.y) > 0.01f);
            Assert.Equal(new string[0], errors);
        }

        // When the leader enters a reposition zone, the camera pans to the zone's view over the
        // zone's time, eased by its scale function (quadratic in-out: an eighth of the way at a
        // quarter of the time), and freezes exactly on the view when the pan ends.
        [Fact]
        public void CameraZonePansToItsViewThroughTheScaleFunction()
        {
            var errors = StartGame();
            var camera = Build<ATCameraController>("Camera", c =>
            {
                ((Component)c).gameObject.AddComponent<Camera>();
                FieldInfo parameters = Field(c, "m_cameraParameters");
                parameters.SetValue(c, Activator.CreateInstance(parameters.FieldType));
            });
            var view = new GameObject("View").transform;
            view.position = new Vector3(10f, 5f, -4f);
            var lookAt = new GameObject("LookAt").transform;
            lookAt.position = new Vector3(10f, 0f, 6f);
            var zone = Build<OverrideCameraZone>("Zone", z =>
            {
                Set(z, "m_cameraType", CameraZoneType.Reposition);
                Set(z, "m_cameraPosition", view);
                Set(z, "m_targetPosition", lookAt);
                Set(z, "m_panningAnimTime", 1f);
                Set(z, "m_panningAnimScaleFunc", TinyTweenUtils.ScaleFunc.QuadraticEaseInOut);
            });
            var manager = Build<OverrideCameraZoneManager>("Zones", m => Set(m, "m_cameraZones", new List<OverrideCameraZone> { zone }));
            Engine.RunFrames(2);
            Transform cam = ((Component)camera).transform;
            Assert.Equal(Vector3.zero, cam.position);

            manager.EnqueueCameraZone(zone);
            Engine.RunFrames(2);
            Assert.True(camera.IsCameraAnimating());
            Engine.RunFrames(13); // about a quarter of the pan
            Assert.InRange(cam.position.x, 0.5f, 2f);

            Assert.True(Engine.RunUntil(() => camera.IsFrozen, 120));
            Engine.RunFrames(1);
            Assert.False(camera.IsCameraAnimating());
            Assert.Equal(view.position, cam.position);
            Assert.True(Vector3.Angle(cam.forward, lookAt.position - view.position) < 0.01f);
            Assert.Equal(new string[0], errors);
        }

        // A higher-priority zone entered during a pan waits until that pan has ended, then takes
        // the camera to its own view; leaving every zone frees the camera again.
        [Fact]
        public void CameraZoneSwitchWaitsForThePanAndLeavingFreesTheCamera()
        {
            var errors = StartGame();
            var camera = Build<ATCameraController>("Camera", c =>
            {
                ((Component)c).gameObject.AddComponent<Camera>();
                FieldInfo parameters = Field(c, "m_cameraParameters");
                parameters.SetValue(c, Activator.CreateInstance(parameters.FieldType));
            });
            var lookAt = new GameObject("LookAt").transform;
            OverrideCameraZone low = Zone(1, new Vector3(10f, 5f, -4f), lookAt);
            OverrideCameraZone high = Zone(2, new Vector3(-6f, 3f, -2f), lookAt);
            var manager = Build<OverrideCameraZoneManager>("Zones", m => Set(m, "m_cameraZones", new List<OverrideCameraZone> { low, high }));
            Engine.RunFrames(2);
            Transform cam = ((Component)camera).transform;

            manager.EnqueueCameraZone(low);
            Engine.RunFrames(10);
            manager.EnqueueCameraZone(high);
            Assert.True(Engine.RunUntil(() => cam.position == new Vector3(10f, 5f, -4f), 120));

            Assert.True(Engine.RunUntil(() => camera.IsCameraAnimating(), 10));
            Assert.True(Engine.RunUntil(() => camera.IsFrozen, 120));
            Assert.Equal(new Vector3(-6f, 3f, -2f), cam.position);

            manager.DequeueCameraZone(high);
            manager.DequeueCameraZone(low);
            Engine.RunFrames(2);
            Assert.False(camera.IsFrozen);
            Assert.Equal(new string[0], errors);
        }

        static OverrideCameraZone Zone(int priority, Vector3 view, Transform lookAt)
        {
            var viewTransform = new GameObject("View").transform;
            viewTransform.position = view;
            return Build<OverrideCameraZone>("Zone", z =>
            {
                Set(z, "m_cameraPriority", priority);
                Set(z, "m_cameraType", CameraZoneType.Reposition);
                Set(z, "m_cameraPosition", viewTransform);
                Set(z, "m_targetPosition", lookAt);
                Set(z, "m_panningAnimTime", 0.5f);
            });
        }

        static List<string> StartGame()
        {
            Engine.Reset();
            Directory.CreateDirectory(TestScene.FreshSaveFolder());
            var errors = new List<string>();
            Application.logMessageReceived += (msg, stack, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(msg);
            };
            var prefabs = new GameObject("[Prefabs]");
            prefabs.SetActive(false);
            s_prefabs = prefabs.transform;
            Build<SelveNexGame>("Game", game =>
            {
                Set(game, "m_audioManagerPrefab", AudioManagerPrefab());
                game.questDatabase = ScriptableObject.CreateInstance<QuestDatabase>();
                game.gameRegionDatabase = ScriptableObject.CreateInstance<GameRegionDatabase>();
            });
            return errors;
        }

        static Transform s_prefabs;

        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(s_prefabs, false);
            return go;
        }

        // A scene object: fields set before it wakes.
        static T Build<T>(string name, Action<T> setup) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            setup(component);
            go.SetActive(true);
            return component;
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
