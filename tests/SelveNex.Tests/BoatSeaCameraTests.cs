using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SelveNex.Player.FirstScene;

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
            var game = TestScene.StartGame();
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
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // Sea loot placed below the water rises onto the wave surface around Poseidon's level,
        // keeps its x and z, and rides up or down as the time fed to the water shader moves on.
        [Fact]
        public void FloatingLootRidesTheWaves()
        {
            TestScene.StartGame();
            var water = new Material();
            water.SetFloat("_WaveHeight", 1f);
            water.SetFloat("_ExternalTime", 0f);
            var tile = Prefab(TestScene.Prefabs, "WaterTile");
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
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // When the leader enters a reposition zone, the camera pans to the zone's view over the
        // zone's time, eased by its scale function (quadratic in-out: an eighth of the way at a
        // quarter of the time), and freezes exactly on the view when the pan ends.
        [Fact]
        public void CameraZonePansToItsViewThroughTheScaleFunction()
        {
            TestScene.StartGame();
            var camera = TestScene.GameCamera("Camera");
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
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // A higher-priority zone entered during a pan waits until that pan has ended, then takes
        // the camera to its own view; leaving every zone frees the camera again.
        [Fact]
        public void CameraZoneSwitchWaitsForThePanAndLeavingFreesTheCamera()
        {
            TestScene.StartGame();
            var camera = TestScene.GameCamera("Camera");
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
            Assert.Equal(new string[0], TestScene.Errors);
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
    }
}
