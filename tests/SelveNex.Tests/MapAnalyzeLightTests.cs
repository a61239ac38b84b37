using System;
using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The world map the Map button opens, BMO's analyze screen and the lights that follow the
    // party leader.
    [Collection("Engine")]
    public class MapAnalyzeLightTests : IDisposable
    {
        // ---- World map ----

        // Exploring, the player has a quest waypoint 100 m east and 200 m north of the middle of
        // the sea's map collider (1000 m square, drawn 2000 units wide): Select opens the map
        // over the paused game, with the waypoint's marker where the map draws that spot (the
        // map's axes point west and south: -200, -400) and its row in the legend; B closes it.
        [Fact]
        public void MapButtonOpensTheWorldMapWithTrackedObjectsAndBackClosesIt()
        {
            SelveNexGame game = InGame(WorldMapPrefab);
            Transform waypoint = Build<MapTrackedObject>("Waypoint", t => Set(t, "m_trackingPhase", ObjectTrackingPhase.ExplorationOnly)).transform;
            waypoint.position = new Vector3(100f, 0f, 200f);
            Engine.RunFrames(2);

            Press(game, InputManager.ButtonFlags.ButtonSelect);

            WorldMap map = Assert.IsType<WorldMap>(MenuManager.Instance.CurrentMenu);
            Assert.True(game.IsPaused);
            Assert.Equal("Map", MixSnapshot());
            Assert.False(InGameUI.Instance.ExplorationHUD.IsVisible);
            MapObjectMarker marker = Assert.Single(((Component)map).GetComponentsInChildren<MapObjectMarker>());
            Assert.True(Go(marker).activeInHierarchy);
            Assert.Equal(new Vector3(-200f, -400f, 0f), Go(marker).transform.localPosition);
            MapLegendItem legend = Assert.Single(((Component)map).GetComponentsInChildren<MapLegendItem>());
            Assert.Equal("Objective", legend.iconName.Text.text);

            Press(game, InputManager.ButtonFlags.ButtonB);
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu is InGameUIMenu, 10));
            Assert.False(game.IsPaused);
            Assert.Equal("Default", MixSnapshot());
            Assert.True(InGameUI.Instance.ExplorationHUD.IsVisible);
            Assert.Empty(TestScene.Errors);
        }

        // Aboard in the start's world, the boat sails into the Candy Kingdom's region (its trigger
        // a level's), which explores it. On the map the stick moves the cursor up and left onto its
        // button, and A opens the island's view, named; B goes back to the sea's view and B again
        // closes the map. Right of it, the Evil Forest, not explored, does not open.
        [Fact]
        public void CursorOnAnExploredIslandsButtonOpensItsViewAndBackReturns()
        {
            TestScene.FreshSaveFolder();
            SelveNexGame game = TestScene.Aboard("enter\n");
            GameRegionExploredTrigger shore = Build<GameRegionExploredTrigger>("CandyKingdomShore", t =>
            {
                Go(t).AddComponent<BoxCollider>().isTrigger = true;
                Set(t, "exploredRegion", new GameRegionBannerEntry { regionType = GameRegion.CandyKingdom });
            });
            Engine.RunFrames(1);
            TestScene.Call(shore, "OnTriggerEnter", ((Component)UnityEngine.Object.FindObjectOfType<Boat>()).GetComponent<BoxCollider>());

            Press(game, InputManager.ButtonFlags.ButtonSelect);
            WorldMap map = Assert.IsType<WorldMap>(MenuManager.Instance.CurrentMenu);
            GameObject island = (GameObject)Field(map, "m_mapIslandContainer").GetValue(map);
            Stick(game, new Vector2(-0.7071f, 0.7071f));
            Press(game, InputManager.ButtonFlags.ButtonA);
            Assert.True(island.activeInHierarchy);
            Assert.Equal("Candy Kingdom", ((TextMeshProUGUI)Field(map, "m_mapIslandName").GetValue(map)).text);

            Press(game, InputManager.ButtonFlags.ButtonB);
            Assert.False(island.activeInHierarchy);
            Assert.Same(map, MenuManager.Instance.CurrentMenu);
            Stick(game, new Vector2(1f, 0f));
            Press(game, InputManager.ButtonFlags.ButtonA);
            Assert.False(island.activeInHierarchy);

            Press(game, InputManager.ButtonFlags.ButtonB);
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu is InGameUIMenu, 10));
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // The stick held that way for half a second, then let go.
        static void Stick(SelveNexGame game, Vector2 direction)
        {
            string x = game.inputManager.GetAxisName(InputManager.Axis.LeftStickX);
            string y = game.inputManager.GetAxisName(InputManager.Axis.LeftStickY);
            Input.SetAxis(x, direction.x);
            Input.SetAxis(y, direction.y);
            Engine.RunFrames(30);
            Input.SetAxis(x, 0f);
            Input.SetAxis(y, 0f);
            Engine.RunFrames(1);
        }

        // The game in exploration with what its scenes hold for play: the items manager, the map
        // colliders, the menus (the in-game menu and the one the test gives) and the in-game UI,
        // which has pushed its menu.
        static SelveNexGame InGame(System.Func<GameObject, FrontendMenu> menu)
        {
            SelveNexGame game = TestScene.StartGame(g => UnityEngine.Debug.quiet = true);
            GameObject prefabs = TestScene.Prefabs;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraController>();
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>()));
            Build<MapColliders>("MapColliders", m =>
            {
                BoxCollider sea = Template<BoxCollider>(Go(m), "Ocean");
                sea.size = new Vector3(1000f, 10f, 1000f);
                Set(m, "m_maps", new List<MapColliderDef> { new MapColliderDef { islandType = GameRegion.Ocean, mapCollider = sea } });
            });
            Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
            Build<MenuManager>("MenuManager", m => Set(m, "menuDefs", new List<FrontendMenuDef>
            {
                new FrontendMenuDef { prefab = InGameUIMenuPrefab(prefabs), locator = canvas },
                new FrontendMenuDef { prefab = menu(prefabs), locator = canvas },
            }));
            TestScene.InGameUI(canvas);
            Assert.True(Engine.RunUntil(() => game.playerProgress.isLoaded, 120));
            game.worldLoadedFirstTime = true;
            Assert.True(Engine.RunUntil(() => MenuManager.Instance.CurrentMenu is InGameUIMenu, 10));
            Engine.RunFrames(1);
            game.SetGameState(InGameState.Exploration);
            return game;
        }

        // ---- Analyze ----

        // BMO analyzes a battle against two Fire Giants: the screen shows the first one's name,
        // level, tip and, from its Entities row, ice strong against it, flames weak and physical
        // neutral, and (a Fire Giant) immunity to all but Boggled and Frozen; the arena's analyze
        // camera looks at it; one immunity row per effect, none for All. RB moves on to the second giant once the panel has hidden; B ends it.
        // The screen's clips (WorldScenes.AnalyzeClips) take it to its idle, where it takes input,
        // and tell it it has hidden. The battle is the game's, on Finn's first turn; BMO's action,
        // whose "Start" clip event calls Begin, is left out.
        [Fact]
        public void AnalyzeShowsEachEnemysWeaknessesImmunitiesAndTipAndCyclesWithRB()
        {
            List<string> errors = BattleFlowTests.Scene();
            SelveNexGame game = SelveNexGame.ATInstance;
            BattleFlowTests.Finn(game);
            ATAIPawn first = BattleFlowTests.Giant();
            ATAIPawn second = BattleFlowTests.Giant();
            game.StartBattle(new BattleInfo { sceneName = SelveNex.Player.WorldScenes.BattleArenaPacket, triggerPawns = new List<ATAIPawn> { first, second }, enemyFleeTransforms = new Transform[0], playerFleeTransforms = new Transform[0] });
            BattleController battle = game.battleController;
            Assert.True(Engine.RunUntil(() => BattleController.States.SelectAction.Equals(battle.currentState), 600));
            AnalyzeController analyze = InGameUI.Instance.AnalyzeHUD;
            AnalyzeCamera camera = battle.currentArena.analyzeCamera;
            Assert.False(Go(analyze).activeSelf);

            analyze.Begin();
            Assert.True(Go(analyze).activeSelf);
            Assert.Equal("Fire Giant", Texts(analyze, "Name")[0].text);
            Assert.Equal("Fire does little to it. Try ice.", Texts(analyze, "Tip")[0].text);
            Assert.Equal("LVL 5", ((TextMeshProUGUI)Field(analyze, "m_enemyLevel").GetValue(analyze)).text);
            Assert.Equal("Strong against", Weakness(analyze, AttackType.Ice));
            Assert.Equal("Weak against", Weakness(analyze, AttackType.Flames));
            Assert.Null(Weakness(analyze, AttackType.Physical));
            Assert.Equal("Immune to Sleepy", Immunity(analyze, BunkEffectType.Sleepy));
            Assert.Equal("Prone to Frozen", Immunity(analyze, BunkEffectType.Freeze));
            Assert.Equal("Prone to Boggled", Immunity(analyze, BunkEffectType.Boggled));
            Assert.Equal("Immune to Overheat", Immunity(analyze, BunkEffectType.Overheat));
            Assert.True(((Behaviour)Field(camera, "m_camera").GetValue(camera)).enabled);
            Assert.Same(((Component)first).transform, ((Component)camera).GetComponentsInChildren<Cinemachine.CinemachineVirtualCamera>()[0].LookAt);
            Animator cameraStates = Go(camera).GetComponent<Animator>();
            Assert.Equal(1, cameraStates.GetInteger(Animator.StringToHash("TargetID")));

            Engine.RunFrames(30);
            Press(game, InputManager.ButtonFlags.ButtonRB);
            Assert.Equal(1, cameraStates.GetInteger(Animator.StringToHash("TargetID")));
            Assert.True(Engine.RunUntil(() => cameraStates.GetInteger(Animator.StringToHash("TargetID")) == 2, 30));
            Assert.Equal("Fire Giant", Texts(analyze, "Name")[0].text);

            bool ended = false;
            analyze.OnAnalyzeEnd += () => ended = true;
            Engine.RunFrames(30);
            Press(game, InputManager.ButtonFlags.ButtonB);
            Assert.True(ended);
            Assert.False(((Behaviour)Field(camera, "m_camera").GetValue(camera)).enabled);
            Assert.True(Engine.RunUntil(() => !Go(analyze).activeSelf, 30));
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        static TextMeshProUGUI[] Texts(AnalyzeController analyze, string element)
        {
            AnalyzeTextElement text = ((Component)analyze).transform.Find(element).GetComponent<AnalyzeTextElement>();
            return (TextMeshProUGUI[])Field(text, "m_text").GetValue(text);
        }

        // The label an attack type's row shows, or null when it shows none (neutral).
        static string Weakness(AnalyzeController analyze, AttackType type)
        {
            AnalyzeAttackTypeElement row = ((Component)analyze).transform.Find("Weaknesses/" + type).GetComponent<AnalyzeAttackTypeElement>();
            var background = (Image)Field(row, "m_strengthBackground").GetValue(row);
            return background.gameObject.activeSelf ? ((TextMeshProUGUI)Field(row, "m_strengthText").GetValue(row)).text : null;
        }

        static string Immunity(AnalyzeController analyze, BunkEffectType effect)
        {
            AnalyzeBunkImmunityElement row = ((Component)analyze).transform.Find("Immunities/" + effect).GetComponent<AnalyzeBunkImmunityElement>();
            return ((TextMeshProUGUI)Field(row, "m_text").GetValue(row)).text;
        }

        static Sprite[] Sprites(int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite();
            return sprites;
        }

        // ---- Lights ----

        // The world's light manager follows the party leader: once Finn leads at (4, 0, 7), a
        // point light 2 m from him fades on within a refresh cycle (1 s) and fade (2 s) and one
        // 150 m off (beyond its 100 m) stays off; moved next to the far one, the near one fades out
        // and the far one in. The world's sky dome stays centred on him at sea level. Finn is
        // spawned, registered and made leader as SelveNexGame.DoStartGame does.
        [Fact]
        public void PointLightsNearThePartyLeaderTurnOnAndFarOnesOff()
        {
            List<string> errors = TestScene.StartGameWithCamera(g => UnityEngine.Debug.quiet = true);
            SelveNexGame game = SelveNexGame.ATInstance;
            PartyHud();
            SelveNex.Player.WorldScenes.LightManager();
            Transform sky = ((Component)SelveNex.Player.WorldScenes.Skydome()).transform;
            Light near = PointLightAt(new Vector3(4f, 0f, 9f));
            Light far = PointLightAt(new Vector3(4f, 0f, 157f));
            Engine.RunFrames(1);
            TestScene.Ground();
            Set(game, "m_playerPrefab", TestScene.PlayerPrefab("Finn", "HERO_Finn"));
            var finn = (ATPlayerPawn)Call(game, "SpawnPlayer", ATPlayerPawn.PlayerType.Finn, new Vector3(4f, 0f, 7f), false);
            finn.SetLeader(true, true);
            Call(game, "RegisterPartyMember", finn);
            Call(game.party, "SetLeader", ATPlayerPawn.PlayerType.Finn);

            Engine.RunFrames(190);
            Assert.True(near.enabled);
            Assert.Equal(2f, near.intensity);
            Assert.False(far.enabled);
            Assert.Equal(new Vector3(4f, 0f, 7f), sky.position);

            ((Component)finn).transform.position = new Vector3(4f, 3f, 155f);
            Engine.RunFrames(190);
            Assert.Equal(0f, near.intensity);
            Assert.True(far.enabled);
            Assert.Equal(2f, far.intensity);
            Assert.Equal(new Vector3(4f, 0f, 155f), sky.position);
            Assert.True(errors.Count == 0, string.Join("\n---\n", errors));
        }

        // The level's in-game UI, its party wheel with one hero's icon and the portraits it shows.
        static void PartyHud()
        {
            TestScene.InGameUI(new GameObject("Canvas").AddComponent<Canvas>().transform);
            Build<PortraitIcons>("PortraitIcons", p => Set(p, "finnIcons", new List<Sprite>(Sprites(8))));
            HUDCharacterSelection wheel = ((Component)InGameUI.Instance.ExplorationHUD).GetComponentInChildren<HUDCharacterSelection>(true);
            HUDCharacterIcon icon = Build<HUDCharacterIcon>("Icon", ((Component)wheel).transform, i =>
            {
                Go(i).AddComponent<Animator>();
                Set(i, "m_portrait", Template<Image>(Go(i), "Portrait"));
                Set(i, "m_portraitBG", Template<Image>(Go(i), "PortraitBG"));
                Set(i, "m_abilityGlow", Prefab(Go(i), "Glow"));
            });
            Set(wheel, "m_characterIcons", new[] { icon });
        }

        // A point light of the level, off until the manager turns it on, at full intensity 2.
        static Light PointLightAt(Vector3 position)
        {
            GameObject go = new GameObject("PointLight");
            go.SetActive(false);
            go.transform.position = position;
            Light light = go.AddComponent<Light>();
            light.intensity = 2f;
            go.AddComponent<Sellaren.PointLight>();
            light.enabled = false;
            go.SetActive(true);
            return light;
        }

        static object Call(object target, string method, params object[] args)
        {
            foreach (System.Reflection.MethodInfo m in target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new System.MissingMethodException(target.GetType().Name, method);
        }

        // ---- Helpers ----

        // BaseObject shadows gameObject with a field set in Awake: prefabs are read through Component.
        static GameObject Go(Component component)
        {
            return component.gameObject;
        }

        static Localizable Text(GameObject parent, string name)
        {
            Localizable text = Template<Localizable>(parent, name);
            Set(text, "m_text", Go(text).AddComponent<TextMeshProUGUI>());
            Set(text, "m_translateAutomatically", false);
            return text;
        }

        // The pad button held for one frame, then released.
        static void Press(SelveNexGame game, InputManager.ButtonFlags button)
        {
            string name = game.inputManager.GetButtonName(button);
            Input.SetButton(name, true);
            Engine.RunFrames(1);
            Input.SetButton(name, false);
            Engine.RunFrames(2);
        }

        static string MixSnapshot()
        {
            return ((AudioMixer)Field(MixSystemController.Instance, "m_masterMixer").GetValue(MixSystemController.Instance)).currentSnapshot.name;
        }

        // The battle's scene handler goes with the test that set it.
        public void Dispose()
        {
            SceneManager.sceneLoaded -= BattleFlowTests.OnSceneLoaded;
        }
    }
}
