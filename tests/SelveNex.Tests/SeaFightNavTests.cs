using System;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // Jobs at sea with the heroes unlocked later: Marceline's cannon against the Kraken, and BMO's
    // navigation app pinging the beacons around the boat.
    [Collection("Engine")]
    public class SeaFightNavTests : IDisposable
    {
        // A saved game with Marceline and BMO unlocked, continued: the party of four aboard.
        static SelveNexGame AboardWithAllHeroes()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            game.playerProgress.marcelineUnlocked = true;
            game.playerProgress.bmoUnlocked = true;
            game.playerProgress.Save();
            Engine.RunFrames(5);
            game = TestScene.Aboard("down\nenter\n");
            Assert.Equal(4, game.party.partySize);
            return game;
        }

        static void Press(SelveNexGame game, InputManager.ButtonFlags button)
        {
            string name = game.inputManager.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(1);
            Input.SetButton(name, false);
            Engine.RunFrames(1);
        }

        // The Kraken of the sea scene with its health bar, facing the given boat.
        static Kraken NewKraken(Boat boat)
        {
            KrakenHealthBar bar = Build<KrakenHealthBar>("KrakenHealthBar", b =>
            {
                GameObject go = ((Component)b).gameObject;
                go.AddComponent<RectTransform>();
                go.AddComponent<Animator>();
                Set(b, "m_bar", Template<Image>(go, "Bar"));
                Set(b, "m_healthText", Template<TextMeshProUGUI>(go, "Text"));
            });
            return Build<Kraken>("Kraken", k =>
            {
                GameObject go = ((Component)k).gameObject;
                go.AddComponent<Rigidbody>();
                go.AddComponent<Animator>();
                go.AddComponent<SphereCollider>().radius = 9f;
                Set(k, "m_playerBoat", boat);
                Set(k, "m_healthBar", bar);
            });
        }

        // Marceline at the cannon: the attack button fires the ball from the muzzle; flying on,
        // it reaches the surfaced Kraken, whose health drops by one hit, and the loss is saved.
        // Continuing that save, the Kraken surfaces again with the loss still on it.
        // Left out: the Kraken's emerge animation, whose FinishEmerge event the test plays.
        [Fact]
        public void CannonballHitsTheKrakenAndItsDamageIsSaved()
        {
            SelveNexGame game = AboardWithAllHeroes();
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Transform boatTransform = ((Component)boat).transform;
            Kraken kraken = NewKraken(boat);
            kraken.Appear(boatTransform.position + boatTransform.forward * 40f);
            Engine.RunFrames(1);
            TestScene.Call(kraken, "FinishEmerge");

            var ball = (BoatCannonProjectile)Field(boat, "m_shootingProjectile").GetValue(boat);
            GameObject ballObject = ((Component)ball).gameObject;
            Press(game, InputManager.ButtonFlags.ButtonX);
            Assert.True(ballObject.activeSelf);
            Assert.False(boat.CanShoot());
            Assert.True(Engine.RunUntil(() => !ballObject.activeSelf, 60));

            Assert.Equal(900f, kraken.CurrentHealth);
            Assert.Equal(100f, game.playerProgress.krakenHealthLost);
            Engine.RunFrames(5);
            Assert.Equal(new string[0], TestScene.Errors);

            game = TestScene.Aboard("down\nenter\n");
            boat = UnityEngine.Object.FindObjectOfType<Boat>();
            kraken = NewKraken(boat);
            kraken.Appear(((Component)boat).transform.position + Vector3.forward * 40f);
            Engine.RunFrames(1);
            Assert.Equal(900f, kraken.CurrentHealth);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // Continuing a save where the Kraken was beaten, it does not surface again: Appear leaves
        // it down.
        [Fact]
        public void BeatenKrakenStaysDownAfterContinuing()
        {
            SelveNexGame game = AboardWithAllHeroes();
            game.playerProgress.krakenHealthLost = 1000f;
            game.playerProgress.Save();
            Engine.RunFrames(5);

            game = TestScene.Aboard("down\nenter\n");
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            Kraken kraken = NewKraken(boat);
            kraken.Appear(((Component)boat).transform.position + Vector3.forward * 40f);
            Engine.RunFrames(1);
            Assert.False(((Component)kraken).gameObject.activeSelf);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // BMO's app: Y opens it aboard, near the island, and its ping spreads out from the boat;
        // the beacons it reaches light up with their pool's effect (an island's and a quest's), one
        // beyond its reach stays dark, and the island's jetty, which it reaches too, is the boat's
        // alone to set off; Y again closes the app and puts the lit beacons out.
        [Fact]
        public void BMOsPingLightsTheBeaconsInRange()
        {
            SelveNexGame game = AboardWithAllHeroes();
            Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
            var app = (BMONavigationApp)Field(boat, "m_bmoNavigationApp").GetValue(boat);
            Transform appTransform = ((Component)app).transform;
            ((Component)boat).transform.position = new Vector3(0f, 0f, 5f);
            Vector3 here = ((Component)boat).transform.position;
            NavBeacon island = Beacon(here + new Vector3(15f, 0f, 0f), NavBeaconPool.ObjectType.NavBeacon);
            NavBeacon quest = Beacon(here + new Vector3(0f, 0f, -20f), NavBeaconPool.ObjectType.NavBeaconQuest);
            NavBeacon far = Beacon(here + new Vector3(200f, 0f, 0f), NavBeaconPool.ObjectType.NavBeacon);

            Assert.False(boat.IsBMOAppActive());
            Press(game, InputManager.ButtonFlags.ButtonY);
            Assert.True(boat.IsBMOAppActive());
            Engine.RunFrames(90);

            Assert.Equal(50f, appTransform.localScale.x);
            ParticleObject islandLight = Lit(island), questLight = Lit(quest);
            Assert.Equal("NavBeacon", islandLight.name.Split(' ')[0]);
            Assert.Equal("NavBeaconQuest", questLight.name.Split(' ')[0]);
            Assert.Null(Lit(far));

            Press(game, InputManager.ButtonFlags.ButtonY);
            Assert.False(boat.IsBMOAppActive());
            Assert.False(islandLight.particles.isPlaying);
            Assert.False(questLight.particles.isPlaying);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        static NavBeacon Beacon(Vector3 position, NavBeaconPool.ObjectType type)
        {
            NavBeacon beacon = Build<NavBeacon>("Beacon", b =>
            {
                ((Component)b).gameObject.AddComponent<SphereCollider>().isTrigger = true;
                Set(b, "m_particleType", type);
            });
            ((Component)beacon).transform.position = position;
            return beacon;
        }

        // The pooled effect a beacon shows, playing where the beacon stands; null when dark.
        static ParticleObject Lit(NavBeacon beacon)
        {
            var light = (ParticleObject)Field(beacon, "m_particleObject").GetValue(beacon);
            if (light == null || !light.particles.isPlaying) return null;
            Assert.Equal(((Component)beacon).transform.position, light.transform.position);
            return light;
        }

        public void Dispose()
        {
            Input.ReleaseAll();
            TestScene.NewSession();
        }
    }
}
