using System;
using System.Collections.Generic;
using System.Reflection;
using Sellaren;
using Sellaren.SelveNex;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Player
{
    /// <summary>
    /// What the streamed scenes of the game's world hold, made in their plainest working form when the
    /// engine reports them loaded: the "Overworld" packet's main scene holds the actors' root, the
    /// in-game UI, the map colliders and the in-game menus, the items manager, the battle controller with
    /// the battle UI, the boat with its mounts and parts, the sea (Poseidon) with its loot pool, the main camera with its audio
    /// listener, the light manager and the sky dome, the ability table, the screen fader, a new game's intro
    /// with its cutscene, and one island with a dock and a
    /// pirate to fight; the battle scene holds the arena; a training scene holds the
    /// training arena with its HUD; the "Loading" scene holds the loading screen; the "Frontend" packet's
    /// scene, reopened on quitting to the title, holds the frontend. No
    /// art; only what the code looks up. Objects are made inside the loaded scene, so closing it destroys
    /// them as Unity would. Also the hero prefabs the game spawns its party from, and the enemies'
    /// prefabs: Gumbalt's with his allies' (banana guards and gnomes), Mother Varmint's with her arms
    /// and her varmints', the Flame Guard's, Fern's and the battle cube's.
    /// </summary>
    public static class WorldScenes
    {
        public const string OverworldScene = "Overworld_P";
        public const string FrontendScene = "Frontend";
        public const string LoadingScene = "Loading";

        static GameObject s_prefabs;

        // Fills the world scenes as they load; prefabs is the current session's inactive root.
        public static void Register(GameObject prefabs)
        {
            s_prefabs = prefabs;
            SceneManager.sceneLoaded -= HandleSceneLoaded;
            SceneManager.sceneLoaded += HandleSceneLoaded;
        }

        static void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // A session that ended (Engine.Reset) has destroyed its prefabs: its scenes are not ours.
            if (s_prefabs == null || (scene.name != OverworldScene && scene.name != FrontendScene && scene.name != LoadingScene && scene.name != BattleArenaScene && !scene.name.StartsWith(TrainingScenePrefix))) return;
            // A game starts: the frontend closes with its scene. At the first boot the first scene's
            // frontend (its canvas with the UI and the menus) stands for that scene, so it goes as the
            // world loads, before the world's menus wake.
            if (scene.name == OverworldScene && FrontendUI.HasInstance) UnityEngine.Object.DestroyImmediate(((Component)FrontendUI.Instance).transform.root.gameObject);
            Scene active = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(scene);
            try
            {
                if (scene.name == FrontendScene) Frontend(s_prefabs);
                else if (scene.name == LoadingScene) Loading();
                else if (scene.name == BattleArenaScene) Arena();
                else if (scene.name.StartsWith(TrainingScenePrefix)) TrainingArena(s_prefabs);
                else Overworld(s_prefabs);
            }
            finally
            {
                SceneManager.SetActiveScene(active);
            }
        }

        // The frontend, reopened when a game quits to the title: its UI, which pushes the title menu.
        public static FrontendUI Frontend(GameObject prefabs)
        {
            return FirstScene.Frontend(prefabs, new GameObject("Canvas").AddComponent<Canvas>().transform);
        }

        // The loading scene, open from the first load on: the loading screen, shown while a world loads.
        public static LoadingScreen Loading()
        {
            return Build<LoadingScreen>("LoadingScreen", l => l.gameObject.AddComponent<AnimatorWrapper>());
        }

        // The overworld: the actors' root, the in-game UI with the map colliders and the in-game
        // menus (popup, the root in-game menu, pause menu, world map, shop), the items (a new game's
        // heart vials) and the pool the menus reach, the effects and beacon pools, the ability table,
        // the camera, the light manager and the sky dome, which follow the party leader, the fader,
        // the battle controller, the sea, the boat, the intro and the island.
        public static void Overworld(GameObject prefabs)
        {
            new GameObject("[Actors]");
            Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
            InGameUI(prefabs, canvas);
            MapColliders();
            // A new game starts with three heart vials (each heals a hero a quarter of his health).
            Build<ATItemsManager>("ItemsManager", m => Set(m, "m_startingItems", new List<StartingInventoryItem>
            {
                new StartingInventoryItem { key = ATItemsManager.ItemsList.Healing_HeartVial, value = 3 },
            }));
            Pool(prefabs);
            EffectsPool(prefabs);
            BeaconPool(prefabs);
            SeaLootPool(prefabs);
            Menus(canvas, PopupDialogPrefab(prefabs, OptionPrefab(prefabs)), InGameUIMenuPrefab(prefabs), PauseMenuPrefab(prefabs), WorldMapPrefab(prefabs), ShopMenuPrefab(prefabs));
            AbilityTable();
            MainCamera();
            LightManager();
            Skydome();
            Fader(canvas);
            BattleController();
            // What the battle controller shows a battle with, and a pirate on the island to fight.
            BattleUI(prefabs, canvas);
            IslandPirate(prefabs);
            Sea(prefabs);
            Boat(prefabs);
            Intro();
            Island();
        }

        // The battle controller with the player's director, which it turns on for a battle; the
        // heroes' battle actions look it up as they start.
        public static BattleController BattleController()
        {
            return Build<BattleController>("BattleController", b => Set(b, "m_playerBattleDirector",
                Build<PlayerBattleDirector>("PlayerBattleDirector", ((Component)b).transform, d => d.enabled = false)));
        }

        // One island straight ahead of the boat's start: its ground, on the Default layer the heroes
        // walk on, from 30 to 70 units ahead, with its nav mesh; the jetty's trigger, where the boat
        // sailing in lands the party at the dock and is parked at its anchor, facing the open sea; and
        // the trigger at the shore that boards the party again when a hero walks into it.
        public static void Island()
        {
            Transform island = new GameObject("Island").transform;
            Build<BoxCollider>("Ground", island, g => g.size = new Vector3(40f, 2f, 40f)).transform.position = new Vector3(0f, -1f, 50f);
            // Its nav mesh: the ground's top beyond the shore, baked with the scene.
            UnityEngine.AI.NavMesh.AddNavMeshData(new UnityEngine.AI.NavMeshData
            {
                vertices = new[] { new Vector3(-20f, 0f, 33f), new Vector3(-20f, 0f, 70f), new Vector3(20f, 0f, 70f), new Vector3(20f, 0f, 33f) },
                indices = new[] { 0, 1, 2, 0, 2, 3 },
            });
            Dock dock = Build<Dock>("Dock", island, d => ((Component)d).transform.position = new Vector3(0f, 0f, 34f));
            BoatAnchor anchor = Build<BoatAnchor>("BoatAnchor", island, a => a.transform.SetPositionAndRotation(new Vector3(0f, 0f, 12f), Quaternion.Euler(0f, 180f, 0f)));
            Trigger<DisembarkBoatEvent>("Jetty", island, new Vector3(0f, 0f, 24f), new Vector3(20f, 10f, 6f), "Default", e =>
            {
                e.SetDock(dock);
                e.SetAnchor(anchor);
            });
            Trigger<BoardBoatEvent>("Shore", island, new Vector3(0f, 1f, 31f), new Vector3(6f, 2f, 2f), "Player", e => { });
            PickupAndAbilitySpot(island);
        }

        // Beside the dock, a thing to pick up (Y) and throw (Y again): its root, with the collider
        // it flies with once thrown, and under it the pickup with its reach, on the Trigger layer;
        // ahead of the dock, the spot where Jake, leading, stretches (B).
        public static void PickupAndAbilitySpot(Transform island)
        {
            GameObject thing = new GameObject("Pickup");
            thing.transform.SetParent(island, false);
            thing.transform.position = new Vector3(2f, 0.5f, 35f);
            BoxCollider body = thing.AddComponent<BoxCollider>();
            Build<Pickup>("Reach", thing.transform, p =>
            {
                ((Component)p).gameObject.layer = LayerMask.NameToLayer("Trigger");
                SphereCollider reach = ((Component)p).GetComponent<SphereCollider>();
                reach.isTrigger = true;
                reach.radius = 2f;
                Set(p, "m_canBeThrown", true);
                Set(p, "m_throwCollider", body);
            });
            Build<AbilityTrigger>("StretchSpot", island, t =>
            {
                t.gameObject.layer = LayerMask.NameToLayer("Trigger");
                t.transform.position = new Vector3(0f, 0f, 40f);
                BoxCollider volume = t.gameObject.AddComponent<BoxCollider>();
                volume.center = new Vector3(0f, 1f, 0f);
                volume.size = new Vector3(10f, 2f, 4f);
                volume.isTrigger = true;
                Set(t, "m_canBeUsedBy", ATPlayerPawn.PlayerType.Jake);
            });
        }

        // A trigger volume that hands what enters it, of the layer given, to its handler.
        static T Trigger<T>(string name, Transform parent, Vector3 position, Vector3 size, string layer, Action<T> setup) where T : TriggerEvent
        {
            return Build<T>(name, parent, e =>
            {
                GameObject go = ((Component)e).gameObject;
                go.transform.position = position;
                BoxCollider volume = go.AddComponent<BoxCollider>();
                volume.size = size;
                volume.isTrigger = true;
                Sellaren.EventTrigger trigger = go.AddComponent<Sellaren.EventTrigger>();
                trigger.handlers.Add(e);
                trigger.SetSupportedLayers(1 << LayerMask.NameToLayer(layer));
                setup(e);
            });
        }

        // A level's main camera with its fader and audio listener.
        public static ATCameraController MainCamera()
        {
            return GameCamera("Main Camera", c =>
            {
                ((Component)c).gameObject.tag = "MainCamera";
                Set(c, "m_DefaultDynamicCameraParameters", new DynamicCameraParameters());
                // The fader: a full-screen image over the view, faded in and out.
                Set(((Component)c).gameObject.AddComponent<ScreenFader>(), "m_fadeImage", Build<Image>("Fade", ((Component)c).transform, i => { }));
                Set(c, "m_audioListener", Build<ThirdPersonAudioListener>("Listener", ((Component)c).transform,
                    l => l.audioListener = ((Component)l).gameObject.AddComponent<AudioListener>()));
            });
        }

        // The light manager (ATLightManager): it turns on the point lights near the party leader.
        public static ATLightManager LightManager()
        {
            return Build<ATLightManager>("LightManager", m => { });
        }

        // The sky dome, centred on the party leader, with its zones' look from its location mask: a
        // blank placeholder of one pixel, all of it the default zone (element 0), and the renderer
        // that would draw another zone's sky.
        public static Skydome Skydome()
        {
            return Build<Skydome>("Skydome", s =>
            {
                Set(s, "m_overrideRenderer", Build<MeshRenderer>("Override", ((Component)s).transform, r => { }));
                Set(s, "m_locationMask", new Texture2D(1, 1));
                Type zone = typeof(Skydome).GetNestedType("ZoneSettings", BindingFlags.NonPublic);
                Array zones = Array.CreateInstance(zone, 1);
                zones.SetValue(Activator.CreateInstance(zone), 0);
                Set(s, "m_zonesSettings", zones);
            });
        }

        // The colliders the world map draws each region from: the sea, as wide as Poseidon's map.
        public static MapColliders MapColliders()
        {
            return Build<MapColliders>("MapColliders", m =>
            {
                BoxCollider sea = Template<BoxCollider>(((Component)m).gameObject, "Ocean");
                sea.size = new Vector3(2000f, 10f, 2000f);
                var maps = new List<MapColliderDef> { new MapColliderDef { islandType = GameRegion.Ocean, mapCollider = sea } };
                // Each island's map, two hundred units square.
                foreach (GameRegion region in Enum.GetValues(typeof(GameRegion)))
                {
                    if (region == GameRegion.Ocean) continue;
                    BoxCollider island = Template<BoxCollider>(((Component)m).gameObject, region.ToString());
                    island.size = new Vector3(200f, 10f, 200f);
                    maps.Add(new MapColliderDef { islandType = region, mapCollider = island });
                }
                Set(m, "m_maps", maps);
            });
        }

        // The battle arena's packet ("BattleScene3"), whose scene holds the arena and its camera.
        public const string BattleArenaPacket = "BattleScene3";
        public const string BattleArenaScene = BattleArenaPacket + "_Gameplay";

        // A pirate on the island, some twenty units ahead of the dock, and the ground before him: the
        // first hero walking onto it starts the battle against him (once).
        public static StartBattleEvent IslandPirate(GameObject prefabs)
        {
            ATAIPawn pirate = UnityEngine.Object.Instantiate(FighterPrefab(prefabs, "Pirate", "NME_Pirates_1", null), new Vector3(0f, 0f, 57f), Quaternion.Euler(0f, 180f, 0f));
            StartBattleEvent battle = Trigger<StartBattleEvent>("PirateBattle", ((Component)pirate).transform, new Vector3(0f, 1f, 53f), new Vector3(8f, 2f, 4f), "Player", e =>
                Set(e, "m_battleInfo", new BattleInfo
                {
                    sceneName = BattleArenaPacket,
                    triggerPawns = new List<ATAIPawn> { pirate },
                    enemyFleeTransforms = new Transform[0],
                    playerFleeTransforms = new Transform[0],
                }));
            ((Component)battle).GetComponent<Sellaren.EventTrigger>().SetTriggerCount(1);
            return battle;
        }

        // An enemy prefab under prefabs with its info (the Entities row id) and battle actions.
        public static ATAIPawn EnemyPrefab(GameObject prefabs, string name, string id, Type infoType, Type pawnType = null)
        {
            var go = Prefab(prefabs, name);
            go.AddComponent<Animator>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            var info = (AIPawnInfo)go.AddComponent(infoType ?? typeof(AIPawnInfo));
            Set(info, "m_ID", id);
            Set(info, "neck", Neck(go));
            Set(info, "m_startingInventory", Inventory());
            var pawn = (ATAIPawn)go.AddComponent(pawnType ?? typeof(ATAIPawn));
            Set(pawn, "m_pawnInfo", info);
            Set(pawn, "m_dialog", new Dialog[0]);
            Set(pawn, "m_actionExecutors", BattleActions(go, id));
            return pawn;
        }

        // An enemy's starting inventory, empty: the shields it makes in battle go in it.
        static ATAIInventory Inventory()
        {
            ATAIInventory inventory = ScriptableObject.CreateInstance<ATAIInventory>();
            Set(inventory, "m_inventory", new List<StartingInventoryItem>());
            return inventory;
        }

        // An enemy prefab that fights where a battle controller is: with its battle state machine,
        // off until its battle spot hands over to it through its pawn state machine, and the clips
        // of its actions.
        public static ATAIPawn FighterPrefab(GameObject prefabs, string name, string id, Type infoType, Type pawnType = null)
        {
            ATAIPawn pawn = EnemyPrefab(prefabs, name, id, infoType, pawnType);
            GameObject go = ((Component)pawn).gameObject;
            Set(go.GetComponent<AIPawnInfo>(), "m_collider", go.GetComponent<CapsuleCollider>());
            bool mother = id == "NME_MotherVarmint_1";
            bool giant = id == "NME_FireGiant_1";
            var battle = (BattleStateMachine)go.AddComponent(mother ? typeof(MotherVarmintBattleStateMachine) : giant ? typeof(FireGiantBattleStateMachine) : typeof(BattleStateMachine));
            battle.enabled = false;
            // The Fire Giant's stances: the burst of his back's flap as his open back is hit; and
            // his death's bursts, off until it shows them. He uses the shields he makes at the front.
            if (giant)
            {
                Set(go.GetComponent<AIPawnInfo>(), "m_canUseItems", true);
                Set(battle, "m_buttFlapExplosion", Template<ATVFXObject>(go, "ButtFlapExplosion"));
                foreach (string vfx in new[] { "m_neckDeathVfx", "m_bodyDeathVFfx" })
                {
                    GameObject burst = Prefab(go, vfx.Substring(2));
                    burst.SetActive(false);
                    Set(battle, vfx, burst);
                }
            }
            Set(pawn, "m_battleStateMachine", battle);
            var states = go.AddComponent<ATPawnStateMachine>();
            Set(states, "m_battleStateMachine", battle);
            Set(states, "m_animationController", new RuntimeAnimatorController());
            WorldAI(go, pawn, states);
            if (giant) go.AddComponent<FireGiantBattleClips>();
            else if (mother) go.AddComponent<MotherVarmintBattleClips>();
            else if (id == "NME_FlameGuard_1") go.AddComponent<FlameGuardBattleClips>();
            else if (id == "NME_Fern_1") go.AddComponent<FernBattleClips>();
            else if (id == "NME_Gnome_1") go.AddComponent<GnomeBattleClips>();
            else if (id == "NME_BattleCube_1") go.AddComponent<BattleCubeBattleClips>();
            else if (id == "NME_Pirates_1") go.AddComponent<PirateBattleClips>();
            else if (id == "NME_BananaGuard_1") go.AddComponent<BananaGuardBattleClips>();
            else if (id == "NME_Varmint_1") go.AddComponent<VarmintBattleClips>();
            else go.AddComponent<BattleClips>();
            return pawn;
        }

        // An enemy's parts in the world: its AI state machine (spawning, idle, wander, chase, battle,
        // knocked out), which its controller runs through its pawn state machine while it explores,
        // the nav agent and obstacle it switches, its eye line, a trigger the leader bumps into (its
        // kinematic body has it and its collider report to it and to a pit), its voice as it idles
        // and chases, and what makes a combat enemy look for the player, walk and run. Whether it
        // wanders and chases is the level's (a squad spawner's) to say.
        static void WorldAI(GameObject go, ATAIPawn pawn, ATPawnStateMachine states)
        {
            var ai = go.AddComponent<ATAIStateMachine>();
            Set(states, "m_mainStateMachine", ai);
            Set(states, "m_aiStateMachine", ai);
            Set(pawn, "m_stateMachine", ai);
            go.AddComponent<ATAIController>();
            Set(pawn, "m_voiceHandler", go.AddComponent<ATVoiceHandler>());
            go.AddComponent<Rigidbody>().isKinematic = true;
            Set(pawn, "m_navMeshAgent", go.GetComponent<UnityEngine.AI.NavMeshAgent>());
            Set(pawn, "m_navMeshObstacle", go.GetComponent<UnityEngine.AI.NavMeshObstacle>());
            Transform eyeLine = Part(go, "EyeLine");
            eyeLine.localPosition = new Vector3(0f, 1.7f, 0f);
            Set(pawn, "m_eyeLine", eyeLine);
            GameObject bump = Part(go, "Bump").gameObject;
            bump.layer = LayerMask.NameToLayer("Trigger");
            SphereCollider volume = bump.AddComponent<SphereCollider>();
            volume.isTrigger = true;
            volume.center = new Vector3(0f, 1f, 0f);
            volume.radius = 1.5f;
            Set(pawn, "m_typeOfAI", TypeOfAI.Combat);
            Set(pawn, "m_canViewPlayer", true);
            pawn.walkSpeed = 2f;
            pawn.runSpeed = 5f;
        }

        // The boss Gumbalt, who summons his allies in battle, two at a time, made at the battle's
        // start from his allies' prefabs (banana guards, then gnomes) and placed as he summons
        // them.
        public static ATAIPawn GumbaltPrefab(GameObject prefabs)
        {
            ATAIPawn gumbalt = FighterPrefab(prefabs, "Gumbalt", "NME_Gumbalt_1", typeof(GumbaltPawnInfo));
            var info = (GumbaltPawnInfo)((IBattlePawn)gumbalt).info;
            info.isBoss = true;
            Set(info, "m_canBlock", true);
            GameObject guard = ((Component)FighterPrefab(prefabs, "BananaGuard", "NME_BananaGuard_1", null)).gameObject;
            PawnCustomization look = guard.AddComponent<PawnCustomization>();
            look.customizableObjects = new List<GameObject>();
            look.customizationPresets = new List<CustomizationPreset>();
            Set(info, "m_allies", new[] { guard, ((Component)GnomePrefab(prefabs)).gameObject });
            Set(info, "m_allyInventory", Inventory());
            Set(info, "m_bananaGuardsPresetNames", new[] { "NME_BananaGuard_1" });
            Set(info, "m_gnomesPresetNames", new[] { "NME_Gnome_1" });
            return gumbalt;
        }

        // The boss Mother Varmint, standing over the arena's four enemy spots, fought through her
        // two arms (each over two spots) until both are cut down; the four varmints she hatches
        // from the eggs her tail launches are made at the battle's start from the varmint's prefab
        // (its egg, its body and the throw that carries it to its spot).
        public static ATAIPawn MotherVarmintPrefab(GameObject prefabs)
        {
            ATAIPawn mother = FighterPrefab(prefabs, "MotherVarmint", "NME_MotherVarmint_1", typeof(MotherVarmintPawnInfo));
            GameObject go = ((Component)mother).gameObject;
            var info = (MotherVarmintPawnInfo)((IBattlePawn)mother).info;
            info.isBoss = true;
            Set(mother, "m_battleSize", 4);
            foreach (string side in new[] { "Left", "Right" })
            {
                BodyPart arm = Template<BodyPart>(go, side + "Arm");
                arm.transform.localPosition = new Vector3(side == "Left" ? 2f : -2f, 0f, 0f);
                var armInfo = Go(arm).AddComponent<BodyPartInfo>();
                Set(armInfo, "m_ID", "NME_MotherVarmint_Arm_1");
                Set(armInfo, "m_collider", Go(arm).AddComponent<CapsuleCollider>());
                Set(armInfo, "neck", arm.transform);
                Set(arm, "m_pawnInfo", armInfo);
                Set(arm, "m_mesh", Go(arm).AddComponent<SkinnedMeshRenderer>());
                Set(info, "m_" + side.ToLower() + "Arm", arm);
            }
            ATAIPawn varmint = FighterPrefab(prefabs, "Varmint", "NME_Varmint_1", null, typeof(AIVarmint));
            GameObject egg = Prefab(((Component)varmint).gameObject, "Egg");
            Set(varmint, "m_egg", egg);
            Set(varmint, "m_eggAnimator", egg.AddComponent<Animator>());
            Set(varmint, "m_mesh", Prefab(((Component)varmint).gameObject, "Mesh"));
            Set(varmint, "m_projectile", ((Component)varmint).gameObject.AddComponent<ATProjectile>());
            Set(varmint, "m_pawnStateMachine", ((Component)varmint).GetComponent<ATPawnStateMachine>());
            Set(info, "m_varmintPrefab", varmint);
            Set(info, "m_childCount", 4);
            return mother;
        }

        // The Flame Guard, who fires himself up, each stage with its flames, and fires his cannon
        // from its barrel (his executors' parts); its shots are the general pool's, its flashes and
        // hits the effects pool's.
        public static ATAIPawn FlameGuardPrefab(GameObject prefabs)
        {
            return FighterPrefab(prefabs, "FlameGuard", "NME_FlameGuard_1", null);
        }

        // The boss Fern, who lashes the heroes with his four vines (one for each hero's spot), casts
        // his spores and drains the heroes' action points with his solar sap (his executors' parts).
        public static ATAIPawn FernPrefab(GameObject prefabs)
        {
            ATAIPawn fern = FighterPrefab(prefabs, "Fern", "NME_Fern_1", null);
            ((AIPawnInfo)((IBattlePawn)fern).info).isBoss = true;
            return fern;
        }

        // The gnome, Gumbalt's other ally, with his look: the knife on his leg, which his basic
        // attack takes in hand, and his second mesh; his one preset is his Entities row, as
        // Gumbalt's summon sets it.
        public static ATAIPawn GnomePrefab(GameObject prefabs)
        {
            ATAIPawn gnome = FighterPrefab(prefabs, "Gnome", "NME_Gnome_1", null);
            GameObject go = ((Component)gnome).gameObject;
            var look = go.AddComponent<GnomePawnCustomization>();
            look.legKnife = Prefab(go, "LegKnife");
            look.armKnife = Prefab(go, "ArmKnife");
            look.armKnife.SetActive(false);
            Set(look, "m_secondRenderer", go.AddComponent<SkinnedMeshRenderer>());
            look.customizableObjects = new List<GameObject> { look.legKnife };
            look.customizationPresets = new List<CustomizationPreset> { new CustomizationPreset { presetName = "NME_Gnome_1", states = new List<bool> { true }, material = new Material() } };
            return gnome;
        }

        // The battle cube, whose sides light up as each of its jinx shots leaves its barrel (its
        // executors' parts); the shots are the general pool's, their hits the effects pool's.
        public static ATAIPawn BattleCubePrefab(GameObject prefabs)
        {
            return FighterPrefab(prefabs, "BattleCube", "NME_BattleCube_1", null);
        }

        // A hero's parts for battle: its battle state machine, what its info lets it do (block,
        // flee, use items), and the clips the battle waits on: its idle and its actions.
        static void HeroBattleParts(GameObject hero, PlayerPawnInfo info, CapsuleCollider body)
        {
            // In battle, the hero's state machine hands over to it.
            var battle = hero.AddComponent<ATPlayerBattleStateMachine>();
            battle.enabled = false;
            Set(hero.GetComponent<ATPawnStateMachine>(), "m_battleStateMachine", battle);
            foreach (string can in new[] { "m_canFlee", "m_canUseItems" })
                Set(info, can, true);
            // Finn and Jake block; Marceline's defence regains health, BMO's action points.
            bool bmo = info.playerType == ATPlayerPawn.PlayerType.BMO;
            Set(info, "m_canBlock", !bmo && info.playerType != ATPlayerPawn.PlayerType.Marceline);
            Set(info, "m_collider", body);
            // Where the camera looks at him from when he uses an item on himself.
            Set(info, "m_lookAtCameraPosition", Prefab(hero, "LookAt").transform);
            hero.AddComponent<IdleClip>();
            if (bmo) hero.AddComponent<BmoBattleClips>();
            else if (info.playerType == ATPlayerPawn.PlayerType.Finn) hero.AddComponent<FinnBattleClips>();
            else if (info.playerType == ATPlayerPawn.PlayerType.Jake) hero.AddComponent<JakeBattleClips>();
            else hero.AddComponent<MarcelineBattleClips>();
        }

        // What the in-game UI holds for a battle: the enemies' level indicators, the battle HUD's
        // pool (pop-ups, the heroes' hearts, the enemies' health bars), and the battle UI with the
        // battle HUD, the result screen and the analyze screen, under the canvas.
        public static BattleUI BattleUI(GameObject prefabs, Transform canvas)
        {
            // An enemy's level mark shows within 30 units of the camera: one look for an enemy above
            // the heroes' highest level, one for the rest, each with the enemy's level.
            Build<EnemyLevelIndicatorController>("EnemyLevelIndicators", c =>
            {
                Set(c, "m_conditions", Array.ConvertAll(new[] { EnemyIndicatorCondition.ConditionType.HeroNOrMoreLevelsLessThan, EnemyIndicatorCondition.ConditionType.HeroNOrMoreLevelsHigherThan }, t =>
                {
                    var condition = new EnemyIndicatorCondition();
                    Set(condition, "m_conditionType", t);
                    Set(condition, "m_value", t == EnemyIndicatorCondition.ConditionType.HeroNOrMoreLevelsLessThan ? 1 : 0);
                    Set(condition, "m_sprite", new Sprite());
                    Set(condition, "m_displayEnemyLevel", true);
                    return condition;
                }));
                Set(c, "m_showRange", 30f);
            });
            HudPool(prefabs,
                new HUDPoolObject { type = HUDPool.ObjectType.PlayerHeartIcon, defaultPrefab = HeartPrefab(prefabs), startingPoolSize = 3 },
                new HUDPoolObject { type = HUDPool.ObjectType.EnemyHealthBar, defaultPrefab = EnemyHealthPrefab(prefabs), startingPoolSize = 1 },
                new HUDPoolObject { type = HUDPool.ObjectType.StatsPopUp, defaultPrefab = StatsPopUpPrefab(prefabs), startingPoolSize = 2 });
            return Build<BattleUI>("BattleUI", b =>
            {
                Set(b, "m_battleHUDPrefab", HudPrefab(prefabs));
                Set(b, "m_battleHUDLocator", canvas);
                Set(b, "m_battleResultsPrefab", ResultScreenPrefab(prefabs));
                Set(b, "m_battleResultsLocator", canvas);
                Set(b, "m_analyzePrefab", AnalyzePrefab(prefabs));
                Set(b, "m_analyzeLocator", canvas);
            });
        }

        // The analyze screen: the enemy's level and health, a row per attack type (Physical to
        // Jinx) with how it fares against it, its name and tip, a row per status effect it is immune
        // or prone to, and the status effects on it with their descriptor; its cancel and toggle
        // buttons.
        static AnalyzeController AnalyzePrefab(GameObject prefabs)
        {
            GameObject go = Prefab(prefabs, "Analyze");
            go.AddComponent<Animator>();
            go.AddComponent<AnalyzeClips>();
            Set(go.AddComponent<AnalyzeTextController>(), "m_groupFactAssociations", new GroupFactAssociation[0]);
            AnalyzeController analyze = go.AddComponent<AnalyzeController>();
            Set(analyze, "m_toggleButton", Prefab(go, "Toggle"));
            Set(analyze, "m_cancelButton", Prefab(go, "Cancel"));
            Set(analyze, "m_attackTypeIcons", Many(9, i => new Sprite()).ToArray());
            Set(analyze, "m_arrowIcons", Many(2, i => new Sprite()).ToArray());
            Set(analyze, "m_bunkEffectIcons", Many(9, i => new Sprite()).ToArray());
            Set(analyze, "m_enemyLevel", Template<TextMeshProUGUI>(go, "Level"));
            Set(analyze, "m_enemyHealth", new[] { Template<TextMeshProUGUI>(go, "Health") });
            Set(analyze, "m_healthFill", Template<Image>(go, "HealthFill"));

            AnalyzeElementContainer weaknesses = Template<AnalyzeElementContainer>(go, "Weaknesses");
            var rows = new List<AnalyzeElement>();
            for (AttackType type = AttackType.Physical; type <= AttackType.Jinx; type++)
            {
                AnalyzeAttackTypeElement row = Template<AnalyzeAttackTypeElement>(Go(weaknesses), type.ToString());
                GameObject rowGo = Go(row);
                rowGo.AddComponent<Animator>();
                foreach (string image in new[] { "m_iconBackground", "m_iconImage", "m_iconArrow", "m_strengthBackground" })
                    Set(row, image, Template<Image>(rowGo, image));
                Set(row, "m_strengthText", Template<TextMeshProUGUI>(rowGo, "Strength"));
                Set(row, "m_awesomeAnchor", Prefab(rowGo, "Awesome").transform);
                Set(row, "m_weakAnchor", Prefab(rowGo, "Weak").transform);
                rows.Add(row);
            }
            Set(weaknesses, "m_elements", rows.ToArray());

            // One row a status effect, each a single bit (None and All have none).
            AnalyzeImmunityContainer immunities = Template<AnalyzeImmunityContainer>(go, "Immunities");
            var immunityRows = new List<AnalyzeElement>();
            for (int bit = 0; bit < 8; bit++)
            {
                AnalyzeBunkImmunityElement row = Template<AnalyzeBunkImmunityElement>(Go(immunities), ((BunkEffectType)(1 << bit)).ToString());
                Set(row, "m_effectIcon", Template<Image>(Go(row), "Icon"));
                Set(row, "m_text", Template<TextMeshProUGUI>(Go(row), "Text"));
                Set(row, "m_effectIconbackground", Template<Image>(Go(row), "Background"));
                Set(row, "m_backgroundSprites", Many(2, i => new Sprite()).ToArray());
                immunityRows.Add(row);
            }
            Set(immunities, "m_elements", immunityRows.ToArray());

            AnalyzeBunkEffectContainer effects = Template<AnalyzeBunkEffectContainer>(go, "BunkEffects");
            Set(effects, "m_elements", new AnalyzeElement[0]);
            AnalyzeTextElement descriptor = AnalyzeText(Go(effects), "Descriptor", AnalyzeTextElement.TextType.BunkEffectActive, 2);
            Go(descriptor).AddComponent<Animator>();
            Set(effects, "bunkDescriptor", descriptor);

            Set(analyze, "m_elements", new AnalyzeElement[]
            {
                weaknesses,
                AnalyzeText(go, "Name", AnalyzeTextElement.TextType.NameHeader, 1),
                AnalyzeText(go, "Tip", AnalyzeTextElement.TextType.Tip, 1),
                immunities,
                effects,
            });
            return analyze;
        }

        // A text of the analyze screen, of the kind given, in as many fields as it shows.
        static AnalyzeTextElement AnalyzeText(GameObject parent, string name, AnalyzeTextElement.TextType type, int texts)
        {
            AnalyzeTextElement element = Template<AnalyzeTextElement>(parent, name);
            Set(element, "m_textType", type);
            Set(element, "m_text", Many(texts, i => Template<TextMeshProUGUI>(Go(element), "Text" + i)).ToArray());
            return element;
        }

        // The pop-up pool of the battle HUD: slot 0 the generic pop-up, slot 1 the bunk-effect one,
        // then any more pooled objects, in HUDPool.ObjectType order.
        public static HUDPool HudPool(GameObject prefabs, params HUDPoolObject[] more)
        {
            return Build<HUDPool>("HUDPool", pool =>
            {
                var objects = new List<HUDPoolObject>
                {
                    new HUDPoolObject { type = HUDPool.ObjectType.BattlePopUp, defaultPrefab = PopUp<GenericCombatPopUp>(prefabs, PopUpType.Generic), startingPoolSize = 2 },
                    new HUDPoolObject { type = HUDPool.ObjectType.BunkEffectPopUp, defaultPrefab = PopUp<BunkEffectPopUp>(prefabs, PopUpType.BunkEffect), startingPoolSize = 2 },
                };
                objects.AddRange(more);
                pool.poolObjects = objects.ToArray();
                Set(pool, "m_hudTransform", ((Component)pool).transform);
            });
        }

        // The effects pool (VFXPool): a blank effect, one waiting, for each kind the game's code takes
        // from it, every kind but None: the hits of each element (a strike's type picks its hit),
        // the status effects, items, flashes, BMO's powers, the boat's cannon, the Flame Guard's
        // cannon and the rest.
        public static VFXPool EffectsPool(GameObject prefabs)
        {
            VFXPool.ObjectType[] types = Array.FindAll((VFXPool.ObjectType[])Enum.GetValues(typeof(VFXPool.ObjectType)), t => t != VFXPool.ObjectType.None);
            return Build<VFXPool>("VFXPool", p => p.poolObjects = Array.ConvertAll(types,
                t => new VFXPoolObject { type = t, defaultPrefab = Template<ATVFXObject>(prefabs, t.ToString()), startingPoolSize = 1 }));
        }

        // The beacons' lights (NavBeaconPool): a blank particle effect, two waiting, for each kind of
        // beacon BMO's navigation app lights.
        public static NavBeaconPool BeaconPool(GameObject prefabs)
        {
            return Build<NavBeaconPool>("NavBeaconPool", p => Set(p, "m_navBeaconObjects", Array.ConvertAll((NavBeaconPool.ObjectType[])Enum.GetValues(typeof(NavBeaconPool.ObjectType)), t =>
            {
                ParticleObject light = Template<ParticleObject>(prefabs, t.ToString());
                light.particles = Go(light).AddComponent<ParticleSystem>();
                return new NavBeaconObject { type = t, defaultPrefab = light, startingPoolSize = 2 };
            })));
        }

        // The loot pool (LootPool): a blank crate, bottle and fish, two waiting of each, that the
        // loot areas at sea fill with; each meets the reach of Jake's fishing hand by its trigger.
        public static LootPool SeaLootPool(GameObject prefabs)
        {
            return Build<LootPool>("LootPool", p => p.poolObjects = Array.ConvertAll(new[] { LootPool.ObjectType.Crate, LootPool.ObjectType.Bottle, LootPool.ObjectType.Fish }, t =>
            {
                SeaLoot loot = Template<SeaLoot>(prefabs, t.ToString());
                Set(loot, "m_ItemReward", new ItemReward());
                Go(loot).AddComponent<SphereCollider>().isTrigger = true;
                return new LootPoolObject { type = t, defaultPrefab = loot, startingPoolSize = 2 };
            }));
        }

        // A pop-up of the pool, of the kind that tells the manager which slot it goes back to.
        static T PopUp<T>(GameObject prefabs, PopUpType type) where T : CombatPopUp
        {
            T popUp = Template<T>(prefabs, typeof(T).Name);
            Set(popUp, "m_popUpType", type);
            Set(popUp, "m_hitText", Text(Go(popUp), "Hit"));
            Set(popUp, "m_aditionalText", Text(Go(popUp), "Additional"));
            // Its texts (missed, blocked, immune, overkill) are the Combat table's.
            foreach (string text in new[] { "m_hitText", "m_aditionalText" })
                Set(Field(popUp, text).GetValue(popUp), "m_type", LocalizationType.Combat);
            popUp.animations = new AnimationClip[32];
            return popUp;
        }

        // The pop-up of a stat effect landing, with its icon.
        static StatsCombatPopUp StatsPopUpPrefab(GameObject prefabs)
        {
            StatsCombatPopUp popUp = PopUp<StatsCombatPopUp>(prefabs, PopUpType.Stats);
            Set(popUp, "m_icon", Template<Image>(Go(popUp), "Icon"));
            return popUp;
        }

        static BattleHUD HudPrefab(GameObject prefabs)
        {
            BattleHUD hud = Template<BattleHUD>(prefabs, "BattleHUD");
            GameObject root = Go(hud);

            BattleTargetSelection targets = Template<BattleTargetSelection>(root, "Targets");
            // A marker for each target a side may hold.
            Set(targets, "m_targets", Many(4, i =>
            {
                SpriteRenderer marker = Template<SpriteRenderer>(Go(targets), "Marker");
                Go(marker).AddComponent<RectTransform>();
                return marker;
            }));
            Set(hud, "m_targetSelection", targets);

            BattleActionSelection actions = Template<BattleActionSelection>(root, "Actions");
            GameObject menu = Go(actions);
            Set(actions, "m_menuAnimator", menu.AddComponent<Animator>());
            menu.AddComponent<ActionMenuClips>();
            Set(actions, "m_actionButtonAnchors", Many(5, i =>
            {
                var anchor = Template<BattleActionSelectionButtonAnchor>(menu, "Anchor" + i);
                Set(anchor, "m_menuIndex", (BattleHUD.RadialMenuIconSelection)i);
                return anchor;
            }));
            Set(actions, "m_backgroundColors", Many(5, i => Color.white));
            var center = Template<BattleActionSelectionCenterButton>(menu, "Center");
            center.ButtonAnimator = Go(center).AddComponent<Animator>();
            center.ArrowImage = Prefab(Go(center), "Arrow");
            center.CancelButton = Prefab(Go(center), "Cancel");
            center.UltimateButton = Prefab(Go(center), "Ultimate");
            Set(actions, "m_centralButton", center);
            var text = Template<BattleAttackSelectionText>(menu, "Description");
            Set(text, "m_titleText", Template<TextMeshProUGUI>(Go(text), "Title"));
            Set(text, "m_descriptionText", Text(Go(text).transform, "Text"));
            Set(text, "m_bunkEffectText", Text(Go(text).transform, "Bunk"));
            foreach (string image in new[] { "m_attackTypeIcon", "m_bunkEffectIcon", "m_titleBackground", "m_descriptionBackground" })
                Set(text, image, Template<Image>(Go(text), image));
            Set(actions, "m_actionText", text);
            Set(hud, "m_actionSelection", actions);
            Set(hud, "m_buttonPrefab", ActionButtonPrefab(prefabs));

            ActionPoints points = Template<ActionPoints>(root, "ActionPoints");
            Set(points, "m_text", Template<TextMeshProUGUI>(Go(points), "Count"));
            APBarSegment bar = Template<APBarSegment>(Go(points), "Bar");
            Set(bar, "m_barFill", Template<Image>(Go(bar), "Fill"));
            Set(bar, "m_initialAnchor", Prefab(Go(bar), "Start").transform);
            Set(bar, "m_endAnchor", Prefab(Go(bar), "End").transform);
            Set(points, "m_APBarMain", bar);
            GameObject icon = Prefab(Go(points), "Icon");
            Set(points, "m_APBarIcon", icon);
            Set(points, "m_iconAnimator", icon.AddComponent<Animator>());
            Set(points, "m_APBarSegmentList", new List<GameObject>());
            Set(hud, "m_actionPoints", points);

            Set(hud, "m_attackDescription", Description(root, true));
            Set(hud, "m_enemiesAttackDescription", Description(root, false));

            var portraits = Template<BattleHUDCharacterPortraitList>(root, "Portraits");
            Set(portraits, "m_portraitPrefab", PortraitPrefab(prefabs));
            Set(hud, "m_heroesPortraits", portraits);
            // The item list, which hides itself as it starts; its opening clip opens it on the items.
            InventoryHUD inventory = ItemGrid(Template<InventoryHUD>(root, "Inventory"), prefabs);
            Go(inventory).AddComponent<AnimatorWrapper>();
            Go(inventory).AddComponent<ItemListClips>();
            Set(hud, "m_inventoryHUD", inventory);
            CombatTutorialHUD tutorial = Template<CombatTutorialHUD>(root, "Tutorial");
            // The tips it shows in place: a hero's ultimate, a hero knocked out, a bunk effect.
            Set(tutorial, "m_useUltimateTutorail", new TutorialCombatEvent { tutorialType = CombatTutorialHUD.CombatTutorialType.Ultimate });
            Set(tutorial, "m_knockedOutTutorail", new TutorialCombatEvent { tutorialType = CombatTutorialHUD.CombatTutorialType.KnockedOut });
            Set(tutorial, "m_bunkEfectTutorail", new TutorialCombatEvent { tutorialType = CombatTutorialHUD.CombatTutorialType.BunkEffectInfo });
            Set(tutorial, "m_bunkEffectAnimations", new List<CombatTutorialHUD.BunkEffectAnimations>());
            CombatTutorialPopUp info = Template<CombatTutorialPopUp>(Go(tutorial), "GenericInfo");
            Go(info).AddComponent<Animator>();
            Set(info, "m_icon", Template<Image>(Go(info), "Icon"));
            Set(info, "m_title", Text(Go(info).transform, "Title"));
            Set(info, "m_text", Text(Go(info).transform, "Text"));
            Set(tutorial, "m_genericInfo", info);
            Set(hud, "m_tutorialHUD", tutorial);

            // Each hero's icon a battle action.
            foreach (string hero in new[] { "m_finnIcons", "m_jakeIcons", "m_marcelineIcons", "m_bmoIcons" })
                Set(hud, hero, Many(Enum.GetValues(typeof(BattleAbilityType)).Length, i => new BattleHUD.AbilitiesIcons { abilityType = (BattleAbilityType)i, icon = new Sprite() }));
            Set(hud, "m_statEffectIcons", Many(Enum.GetValues(typeof(StatModifierType)).Length, i => new BattleHUD.StatEffectIcons { type = (StatModifierType)Enum.GetValues(typeof(StatModifierType)).GetValue(i), icon = new Sprite() }));
            Set(hud, "m_subabilitiesIcons", Many(Enum.GetValues(typeof(AttackType)).Length, i => new BattleHUD.BattleHUDSubabilitiesIcons { type = (AttackType)Enum.GetValues(typeof(AttackType)).GetValue(i) }));
            return hud;
        }

        static BattleActionSelectionButton ActionButtonPrefab(GameObject prefabs)
        {
            var button = Template<BattleActionSelectionButton>(prefabs, "ActionButton");
            GameObject go = Go(button);
            Set(button, "m_buttonAnimator", go.AddComponent<Animator>());
            Set(button, "m_iconImage", Template<Image>(go, "Icon"));
            Set(button, "m_backgroundImage", Template<Image>(go, "Background"));
            var cost = Template<BattleAPCostButton>(go, "Cost");
            cost.Text = Go(cost).AddComponent<TextMeshProUGUI>();
            Set(button, "m_apCostIcon", cost);
            var type = Template<AttackTypeIcon>(go, "Type");
            type.Background = Template<Image>(Go(type), "Background");
            type.Icon = Template<Image>(Go(type), "Icon");
            Set(button, "m_attackTypeIcon", type);
            Set(button, "m_positionalAnimators", Many(6, i => new AnimatorOverrideController()));
            Set(button, "m_tutorialGlow", Prefab(go, "Glow"));
            return button;
        }

        static BattleAttackDescription Description(GameObject root, bool player)
        {
            var description = Template<BattleAttackDescription>(root, player ? "HeroAttack" : "EnemyAttack");
            GameObject go = Go(description);
            var type = Template<AttackTypeIcon>(go, "Type");
            type.Background = Template<Image>(Go(type), "Background");
            type.Icon = Template<Image>(Go(type), "Icon");
            Set(description, "m_icon", type);
            Set(description, "m_textDescription", Template<TextMeshProUGUI>(go, "Text"));
            Set(description, "m_textBackground", Prefab(go, "Background"));
            Set(description, "m_player", player);
            Set(description, "m_animator", go.AddComponent<Animator>());
            return description;
        }

        static BattleHUDCharacterPortrait PortraitPrefab(GameObject prefabs)
        {
            var portrait = Template<BattleHUDCharacterPortrait>(prefabs, "Portrait");
            GameObject go = Go(portrait);
            go.AddComponent<Animator>();
            StatSlots(go.AddComponent<StatIconsController>(), prefabs);
            var health = Template<HealthIndicatorHUD>(go, "Health");
            Set(health, "m_text", Template<TextMeshProUGUI>(Go(health), "Text"));
            Set(health, "m_shadow", Template<TextMeshProUGUI>(Go(health), "Shadow"));
            portrait.HealthIndicator = health;
            portrait.CharacterIcon = Template<Image>(go, "Icon");
            Set(portrait, "m_characterIconBG", Template<Image>(go, "IconBG"));
            portrait.UltimateBarImage = Template<Image>(go, "Ultimate");
            Set(portrait, "m_bunkEffectSlots", new Image[0]);
            return portrait;
        }

        // The slots of a portrait's or health bar's stat effect icons, four, each given its icon,
        // which shows a stat effect's icon, background and arrow, and hides with its clip.
        static void StatSlots(StatIconsController stats, GameObject prefabs)
        {
            Set(stats, "m_slots", Many(4, i => Prefab(Go(stats), "Slot" + i)).ToArray());
            var icon = Template<StatIcon>(prefabs, "StatIcon");
            foreach (string image in new[] { "m_background", "m_icon", "m_arrow" })
                Set(icon, image, Template<Image>(Go(icon), image.Substring(2)));
            Go(icon).AddComponent<Animator>();
            Go(icon).AddComponent<StatIconClips>();
            Set(stats, "m_statIconrefab", icon);
        }

        // A stat effect icon's hiding clip: once hidden, its slot goes off.
        public class StatIconClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("Hide", true, new[] { 0.3f }, new[] { "OnDisableEvent" }, new object[1]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        static Heart HeartPrefab(GameObject prefabs)
        {
            var heart = Template<Heart>(prefabs, "Heart");
            Go(heart).AddComponent<Animator>();
            Go(heart).AddComponent<AnimatorWrapper>();
            Set(heart, "m_image", Go(heart).AddComponent<Image>());
            return heart;
        }

        static EnemyHealth EnemyHealthPrefab(GameObject prefabs)
        {
            var bar = Template<EnemyHealth>(prefabs, "EnemyHealth");
            GameObject go = Go(bar);
            Set(bar, "m_bar", Template<Image>(go, "Bar"));
            Set(bar, "m_healthText", Template<TextMeshProUGUI>(go, "Health"));
            Set(bar, "m_levelText", Template<TextMeshProUGUI>(go, "Level"));
            Set(bar, "m_bunkEffectSlots", new Image[0]);
            var stats = Template<StatIconsController>(go, "Stats");
            StatSlots(stats, prefabs);
            Set(bar, "m_statModifiersController", stats);
            Set(bar, "m_animator", go.AddComponent<Animator>());
            // A colour for each look of the level marks: an enemy above the heroes' highest level, the rest.
            Set(bar, "m_levelColors", new[] { new Color(1f, 0.3f, 0.3f), Color.white });
            Set(bar, "m_levelImage", Template<Image>(go, "LevelBG"));
            return bar;
        }

        // The result screen: victory and defeat titles (the intro animation turns them off), the
        // dosh reward and a hero's experience widget (with the ability a level-up unlocks).
        static CombatResultScreen ResultScreenPrefab(GameObject prefabs)
        {
            var screen = Template<CombatResultScreen>(prefabs, "ResultScreen");
            GameObject go = Go(screen);
            Set(screen, "m_victoryTitle", Prefab(go, "Victory"));
            Set(screen, "m_defeatTitle", Prefab(go, "Defeat"));
            Set(screen, "m_resultScreenAnimator", go.AddComponent<Animator>());
            go.AddComponent<ResultIntroClip>();
            Set(screen, "m_skipAction", Action(0, (int)ResultScreen.MenuAction.Skip));
            Set(screen, "m_continueAction", Action(0, (int)ResultScreen.MenuAction.Continue));
            Set(screen, "m_retryAction", Action(0, (int)ResultScreen.MenuAction.Retry));
            Set(screen, "m_backToMenuAction", Action(1, (int)ResultScreen.MenuAction.BackToMenu));
            var reward = Template<RewardWidget>(prefabs, "Reward");
            Go(reward).AddComponent<Animator>();
            Set(reward, "m_text", Go(reward).AddComponent<TextMeshProUGUI>());
            Set(screen, "m_rewardWidgetPrefab", reward);
            Set(screen, "m_rewardAnchor", go.transform);
            foreach (string image in new[] { "m_victoryLayer0Image", "m_victoryLayer1Image", "m_defeatLayer0Image", "m_defeatLayer1Image" })
                Set(screen, image, Template<Image>(go, image));
            Set(screen, "m_victoryImages_ENG", new[] { new Sprite(), new Sprite() });
            Set(screen, "m_defeatImages_ENG", new[] { new Sprite(), new Sprite() });
            Set(screen, "m_experienceWidgetPrefab", ExperienceWidgetPrefab(prefabs));
            return screen;
        }

        static ExperienceWidget ExperienceWidgetPrefab(GameObject prefabs)
        {
            var widget = Template<ExperienceWidget>(prefabs, "Experience");
            GameObject go = Go(widget);
            foreach (string clip in new[] { "m_showAnimation", "m_showXPAnimation", "m_levelUpAnimation", "m_hideAnimation" })
                Set(widget, clip, new AnimationClip { length = 0.5f });
            Set(widget, "m_animator", go.AddComponent<Animator>());
            var colors = new List<ExperienceWidget.HeroColors>();
            foreach (ATPlayerPawn.PlayerType hero in new[] { ATPlayerPawn.PlayerType.Finn, ATPlayerPawn.PlayerType.Jake, ATPlayerPawn.PlayerType.BMO, ATPlayerPawn.PlayerType.Marceline })
                colors.Add(new ExperienceWidget.HeroColors { playerType = hero });
            Set(widget, "m_heroColors", colors);
            Set(widget, "m_xpBar", Template<Image>(go, "Bar"));
            Set(widget, "m_levelbackground", Template<Image>(go, "LevelBG"));
            Set(widget, "m_levelText", Template<TextMeshProUGUI>(go, "Level"));
            Set(widget, "m_expPopUp", Template<TextMeshProUGUI>(go, "Exp"));
            GameObject bonuses = Prefab(go, "Bonuses");
            Set(widget, "m_bonusesAnimator", bonuses.AddComponent<Animator>());
            GameObject overkill = Prefab(bonuses, "Overskronked");
            overkill.SetActive(false);
            GameObject lastHit = Prefab(bonuses, "LastHit");
            lastHit.SetActive(false);
            Set(widget, "m_overskronkedObject", overkill);
            Set(widget, "m_lastHitObject", lastHit);
            ResultAbilityUnlock unlock = Template<ResultAbilityUnlock>(go, "AbilityUnlock");
            Set(unlock, "m_image", Template<Image>(Go(unlock), "Icon"));
            Go(unlock).AddComponent<Animator>();
            Go(unlock).AddComponent<UnlockClip>();
            Set(widget, "m_abilityUnlock", unlock);
            return widget;
        }

        // The ability unlock's clip: it waits in its HIDDEN state; its Visible trigger shows it for
        // a second, then it is hidden again.
        public class UnlockClip : MonoBehaviour
        {
            static readonly int Visible = Animator.StringToHash("Visible");

            float m_shown = 1f;

            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (animator.GetBool(Visible))
                {
                    animator.ResetTrigger(Visible);
                    animator.Play("Base Layer.SHOWN");
                    m_shown = 0f;
                }
                m_shown += Time.unscaledDeltaTime;
                if (m_shown >= 1f) animator.Play("Base Layer.HIDDEN");
            }
        }

        static List<T> Many<T>(int count, Func<int, T> make)
        {
            var list = new List<T>(count);
            for (int i = 0; i < count; i++) list.Add(make(i));
            return list;
        }

        // The battle scene: the arena with its spots (the heroes', the enemies', where each stands
        // at the end and where their experience shows), its camera and the analyze screen's camera,
        // with a look-at camera for each of up to three enemies.
        public static Arena Arena()
        {
            BattleCamera camera = Build<BattleCamera>("BattleCamera", c =>
            {
                // Its state-driven camera's last instruction is the one a special ability's camera takes.
                var driven = ((Component)c).gameObject.AddComponent<Cinemachine.CinemachineStateDrivenCamera>();
                driven.m_Instructions = new Cinemachine.CinemachineStateDrivenCamera.Instruction[1];
                Set(c, "m_cameraController", driven);
                Set(c, "m_lookAtCamera", new GameObject("LookAt").AddComponent<Cinemachine.CinemachineVirtualCamera>());
                Set(c, "m_stateMachine", ((Component)c).gameObject.AddComponent<Animator>());
            });
            AnalyzeCamera analyze = Build<AnalyzeCamera>("AnalyzeCamera", c =>
            {
                Go(c).AddComponent<Animator>();
                Set(c, "m_camera", Go(c).AddComponent<Cinemachine.CinemachineStateDrivenCamera>());
                for (int i = 0; i < 3; i++) Template<Cinemachine.CinemachineVirtualCamera>(Go(c), "LookAt" + i);
            });
            return Build<Arena>("Arena", a =>
            {
                a.playerPositions = Spots("Hero", 4, -5f);
                a.enemiesPositions = Spots("Enemy", 4, 5f);
                a.endCombatPositions = Spots("End", 7, -3f);
                a.expWidgetAnchors = Array.ConvertAll(Spots("Exp", 4, 0f), s => s.transform);
                a.battleCamera = camera;
                a.analyzeCamera = analyze;
            });
        }

        static BattlePositionInfo[] Spots(string name, int count, float z)
        {
            var spots = new BattlePositionInfo[count];
            for (int i = 0; i < count; i++)
            {
                var spot = new GameObject(name + i).transform;
                spot.position = new Vector3(2f * i, 0f, z);
                spots[i] = new BattlePositionInfo { transform = spot };
            }
            return spots;
        }

        // A fighter's idle clip: its animator starts in the Idle state, which the battle menu waits
        // for before it opens over the hero.
        public class IdleClip : MonoBehaviour
        {
            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == 0) animator.Play("Idle");
            }
        }

        // The result screen's intro clip: a second after the victory or defeat trigger, its titles
        // go off.
        public class ResultIntroClip : MonoBehaviour
        {
            static readonly int Victory = Animator.StringToHash("Victory");
            static readonly int Defeat = Animator.StringToHash("Defeat");

            float m_played;

            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (!animator.GetBool(Victory) && !animator.GetBool(Defeat)) return;
                m_played += Time.unscaledDeltaTime;
                if (m_played < 1f) return;
                m_played = 0f;
                animator.ResetTrigger(Victory);
                animator.ResetTrigger(Defeat);
                var screen = GetComponent<CombatResultScreen>();
                ((GameObject)Field(screen, "m_victoryTitle").GetValue(screen)).SetActive(false);
                ((GameObject)Field(screen, "m_defeatTitle").GetValue(screen)).SetActive(false);
            }
        }

        // The training scenes ("TrainingScene_<region>" packets, each with its "_Gameplay" scene).
        public const string TrainingScenePrefix = "TrainingScene_";

        // A training scene: the arena with a spot per hero (Finn, Jake, Marceline, BMO), its camera
        // and the training HUD it shows (the table of what heroes train is the overworld's).
        public static TrainingArena TrainingArena(GameObject prefabs)
        {
            TrainingCamera camera = Build<TrainingCamera>("TrainingCamera", c => c.gameObject.AddComponent<Animator>());
            return Build<TrainingArena>("TrainingArena", a =>
            {
                GameObject go = a.gameObject;
                Set(a, "m_trainingCamera", camera);
                Set(a, "m_playerPositions", Many(4, i =>
                {
                    Transform spot = Part(go, ((ATPlayerPawn.PlayerType)i).ToString());
                    spot.localPosition = new Vector3(2f * i, 0f, 0f);
                    return new TrainingPositionInfo { transform = spot };
                }).ToArray());
                Set(a, "m_scenery", Part(go, "Scenery"));
                Set(a, "m_trainingHUDPrefab", TrainingHUDPrefab(prefabs));
            });
        }

        // The table of what heroes train (TrainingAbilities), which the overworld's result screen and
        // HUD also read: an entry for each stat and hero ability, in AbilityType order: the four
        // stats, the specials (Finn's and Jake's, BMO's, Marceline's), then each hero's three
        // abilities, which a hero unlocks in the world, each his own, with its nodes at levels 3, 5
        // and 7.
        public static TrainingAbilities AbilityTable()
        {
            var abilities = new List<TrainingAbility>();
            for (AbilityType type = AbilityType.AbilityType_Heart; type <= AbilityType.AbilityType_MarcelineAbility3; type++)
            {
                var ability = new TrainingAbility { Type = type, NameID = "TID_Training_" + type, DescID = "TID_Training_" + type + "_Desc", Icon = new Sprite() };
                if (type >= AbilityType.AbilityType_FinnAbility1)
                {
                    ability.UpgradeType = (AbilitiesList)(1 << 4 * ((type - AbilityType.AbilityType_FinnAbility1) % 3));
                    Set(ability, "m_playerType", new[] { ATPlayerPawn.PlayerType.Finn, ATPlayerPawn.PlayerType.Jake, ATPlayerPawn.PlayerType.BMO, ATPlayerPawn.PlayerType.Marceline }[(type - AbilityType.AbilityType_FinnAbility1) / 3]);
                    Set(ability, "m_conditionalUnlock", true);
                    ability.Level3Icon = new Sprite();
                    ability.Level5Icon = new Sprite();
                    ability.Level7Icon = new Sprite();
                }
                abilities.Add(ability);
            }
            return Build<TrainingAbilities>("TrainingAbilities", t => Set(t, "TrainingAbilityList", abilities));
        }

        // The training HUD: the radial group of five buttons round the stick's arrow, with the chosen
        // ability's name and text, the hero's info and the dosh; A upgrades, Y turns between stats and
        // abilities, B leaves (input actions 0 Confirm, 1 Back, 3 Y), and a tip welcomes a first
        // training.
        static TrainingHUD TrainingHUDPrefab(GameObject prefabs)
        {
            TrainingHUD hud = Template<TrainingHUD>(prefabs, "TrainingHUD");
            GameObject go = Go(hud);
            go.AddComponent<AnimatorWrapper>();
            TrainingRadialGroup group = Template<TrainingRadialGroup>(go, "RadialGroup");
            GameObject radial = Go(group);
            Set(group, "m_menuAnimator", radial.AddComponent<Animator>());
            Set(group, "m_TrainingButtonAnchors", Many(5, i => Template<TrainingButtonAnchor>(radial, "Anchor" + i)));
            TrainingSelectionButton center = Template<TrainingSelectionButton>(radial, "Center");
            center.ArrowImage = Prefab(Go(center), "Arrow");
            Set(center, "m_arrowAnimator", Go(center).AddComponent<Animator>());
            Set(group, "m_centralButton", center);
            GameObject name = Prefab(radial, "AbilityName");
            Set(group, "m_textRoot", name);
            Set(group, "m_abilityText", Template<TextMeshProUGUI>(name, "Text"));
            GameObject description = Prefab(radial, "AbilityDescription");
            Set(group, "m_abilityDescRoot", description);
            Set(group, "m_abilityDesc", Template<TextMeshProUGUI>(description, "Text"));
            Set(hud, "m_TrainingRadialGroup", group);
            Set(hud, "m_TrainingCharacterInfo", CharacterInfo(go));
            Set(hud, "m_doshText", Template<TextMeshProUGUI>(go, "Dosh"));
            Set(hud, "m_buttonPrefab", TrainingButtonPrefab(prefabs));
            Set(hud, "m_charactersAnimator", Template<Animator>(go, "Characters"));
            Set(hud, "m_upgradeAction", Action(0, 0));
            Set(hud, "m_backAction", Action(1, 0));
            Set(hud, "m_actionDefinitionStats", Action(3, 0));
            Set(hud, "m_actionDefinitionAbilities", Action(3, 0));
            return hud;
        }

        // A button of the radial group: the ability's icon, level, progress and cost, and its nodes
        // at levels 3, 5 and 7.
        static TrainingButton TrainingButtonPrefab(GameObject prefabs)
        {
            TrainingButton button = Template<TrainingButton>(prefabs, "TrainingButton");
            GameObject go = Go(button);
            go.AddComponent<Animator>();
            Set(button, "m_buttonAnimator", Template<Animator>(go, "Tile"));
            Set(button, "m_backgroundImage", Template<Image>(go, "Background"));
            Set(button, "m_iconImage", Template<Image>(go, "Icon"));
            Set(button, "m_cost", Template<TextMeshProUGUI>(go, "Cost"));
            Set(button, "m_progression", Template<TextMeshProUGUI>(go, "Progression"));
            Set(button, "m_abilityLevelText", Template<TextMeshProUGUI>(go, "Level"));
            Set(button, "m_abilityLevelFillImage", Template<Image>(go, "Fill"));
            Set(button, "m_abilityLevelFillImageHL", Template<Image>(go, "FillHighlight"));
            Set(button, "m_inputIcon", Prefab(go, "InputIcon"));
            Set(button, "m_doshRoot", Prefab(go, "Dosh"));
            Set(button, "m_progressRoot", Prefab(go, "Progress"));
            foreach (int level in new[] { 3, 5, 7 })
            {
                TrainingButtonLevel node = Template<TrainingButtonLevel>(go, "Level" + level);
                node.IconImage = Template<Image>(node.gameObject, "Icon");
                Set(node, "m_background", Template<Image>(node.gameObject, "Background"));
                Set(node, "m_text", Template<TextMeshProUGUI>(node.gameObject, "Text"));
                Set(node, "m_animator", node.gameObject.AddComponent<Animator>());
                Set(button, "m_level" + level, node);
            }
            return button;
        }

        // The screen fader that training fades out and in through, off until a fade starts.
        public static Fader Fader(Transform canvas)
        {
            return Build<Fader>("Fader", canvas, f =>
            {
                Go(f).AddComponent<Animator>();
                Go(f).AddComponent<FaderClips>();
            });
        }

        // The fader's clips: half a second after Visible turns on the screen is faded out, half a
        // second after it turns off faded in again, and the fader hears of it as from the clips'
        // events.
        public class FaderClips : MonoBehaviour
        {
            static readonly int Visible = Animator.StringToHash("Visible");

            bool m_out;
            float m_played;

            void Update()
            {
                if (GetComponent<Animator>().GetBool(Visible) == m_out) return;
                m_played += Time.unscaledDeltaTime;
                if (m_played < 0.5f) return;
                m_played = 0f;
                m_out = !m_out;
                SendMessage(m_out ? "OnFadeOutCompleted" : "OnFadeInCompleted");
            }
        }

        // A timeline asset of a given length; its tracks (the animation of the scene) are art.
        public class Timeline : UnityEngine.Playables.PlayableAsset
        {
            public double length;

            public override double duration
            {
                get { return length; }
            }

            public override UnityEngine.Playables.Playable CreatePlayable(UnityEngine.Playables.PlayableGraph graph, GameObject owner)
            {
                return default(UnityEngine.Playables.Playable);
            }
        }

        // The fade track of the intro's timeline: as the timeline starts to play, the screen fades in.
        public class FadeTrack : MonoBehaviour
        {
            bool m_played;

            void Update()
            {
                if (m_played || GetComponent<UnityEngine.Playables.PlayableDirector>().state != UnityEngine.Playables.PlayState.Playing) return;
                m_played = true;
                SelveNexGame.ATInstance.StartCoroutine(CameraController.Instance.FadeIn());
            }
        }

        public const float IntroDuration = 2f;

        // A new game's intro. Asked for the intro, the handler takes the party off the boat where it
        // stands, hides the boat and starts its events: the cutscene, whose timeline holds Finn and
        // Jake for its length, and a timer that, as the timeline ends, fires the end event; the end
        // boards the party for the first time and shows the boat tutorial.
        public static IntroCutsceneHandler Intro()
        {
            Transform intro = new GameObject("Intro").transform;
            Cutscene cutscene = Build<Cutscene>("IntroCutsceneTimeline", intro, c =>
            {
                Timeline timeline = ScriptableObject.CreateInstance<Timeline>();
                timeline.length = IntroDuration;
                ((Component)c).gameObject.GetComponent<UnityEngine.Playables.PlayableDirector>().playableAsset = timeline;
                ((Component)c).gameObject.AddComponent<FadeTrack>();
                c.mapping = new[]
                {
                    new Cutscene.Mapping { key = "Finn", playerType = ATPlayerPawn.PlayerType.Finn },
                    new Cutscene.Mapping { key = "Jake", playerType = ATPlayerPawn.PlayerType.Jake },
                };
            });
            StartCutsceneEvent start = Build<StartCutsceneEvent>("StartIntroCutscene", intro, e => Set(e, "m_cutscene", cutscene));
            EndIntroCutsceneEvent end = Build<EndIntroCutsceneEvent>("EndIntroCutscene", intro, e => { });
            TimedEvent timer = Build<TimedEvent>("IntroCutsceneEnd", intro, t =>
                t.timedTriggers = new List<TimedEvent.TimedTrigger> { new TimedEvent.TimedTrigger { time = IntroDuration, handler = end } });
            Build<IntroCutscene>("IntroCutscene", intro, c => Set(c, "m_boatTutorial", BoatTutorial(intro)));
            IntroCutsceneHandler handler = Build<IntroCutsceneHandler>("IntroCutsceneHandler", intro, h =>
            {
                Set(h, "m_cutsceneType", CutsceneType.Intro);
                Set(h, "m_triggerEvents", new List<TriggerEvent> { start, timer });
            });
            ((Component)handler).transform.position = new Vector3(0f, 0f, 6f);
            return handler;
        }

        // The boat tutorial: a tip on accelerating, shown in the dialog box.
        static TutorialEvent BoatTutorial(Transform parent)
        {
            DialogNode line = ScriptableObject.CreateInstance<DialogNode>();
            line.text = "TID_Tutorial_BoatAcceleration";
            line.disableInput = false;
            Dialog dialog = ScriptableObject.CreateInstance<Dialog>();
            Set(dialog, "m_lines", new List<DialogNode> { line });
            Set(dialog, "m_isTutorial", true);
            return Build<TutorialEvent>("BoatTutorial", parent, t =>
            {
                Set(t, "tutorialType", Tutorial.Type.BoatAcceleration);
                Set(t, "tutorialDialog", dialog);
            });
        }

        // Poseidon with its pool of water tiles, whose material carries the wave parameters, and the
        // ocean map baked for it: a calm sea, water everywhere, over two kilometres square about
        // the origin (a map cell every 20 units; one more row and column for the far edges).
        public static Poseidon Sea(GameObject prefabs)
        {
            const int mapCells = 100;
            var heights = new float[(mapCells + 1) * (mapCells + 1)];
            var allowed = new bool[heights.Length];
            for (int i = 0; i < heights.Length; i++)
            {
                heights[i] = 0.5f;
                allowed[i] = true;
            }
            GameObject tile = Prefab(prefabs, "WaterTile");
            Material water = new Material();
            water.SetFloat("_WaveHeight", 1f);
            water.SetFloat("_ExternalTime", 0f);
            tile.AddComponent<MeshRenderer>().sharedMaterial = water;
            return Build<Poseidon>("Poseidon", p =>
            {
                Set(p, "m_waterTilePrefab", tile);
                Set(p, "m_tileSize", 40);
                Set(p, "m_mapSize", new Vector2(2000f, 2000f));
                Set(p, "m_size", mapCells);
                Set(p, "m_minCorner", new Vector3(-1000f, 0f, -1000f));
                Set(p, "m_textureSize", new Vector3(2000f, 0f, 2000f));
                Set(p, "m_heightmap", heights);
                Set(p, "m_tileAllowed", allowed);
            });
        }

        // The boat: a mount for each hero and two passengers, the cannon with its ball, the bow wave,
        // the wake effects, the hatch and wheel, and the tuning values it is driven by.
        public static Boat Boat(GameObject prefabs)
        {
            return Build<Boat>("Boat", b =>
            {
                GameObject go = ((Component)b).gameObject;
                go.tag = "Boat";
                go.AddComponent<Rigidbody>().isKinematic = true;
                Set(b, "m_collider", go.AddComponent<BoxCollider>());
                // The reach of Jake's fishing hand: loot it touches can be caught.
                SphereCollider reach = Part(go, "CatchSphereDetector").gameObject.AddComponent<SphereCollider>();
                reach.gameObject.layer = LayerMask.NameToLayer("Trigger");
                reach.isTrigger = true;
                reach.radius = 5f;
                // His hand, whose grab's clip catches the loot and ends the grab.
                GameObject hand = Part(go, "JakeFishHand").gameObject;
                hand.AddComponent<Animator>();
                Set(hand.AddComponent<JakeHandAnimationHandler>(), "m_boat", b);
                hand.AddComponent<FishHandClips>();
                Set(b, "m_jakeFishHand", hand);
                Set(b, "m_finnMountTransform", Part(go, "FinnMount"));
                Set(b, "m_jakeMountTransform", Part(go, "JakeMount"));
                Set(b, "m_bmoMountTransform", Part(go, "BMOMount"));
                Set(b, "m_marcelineMountTransform", Part(go, "MarcelineMount"));
                Set(b, "m_passengerMountTransforms", new[] { Part(go, "PassengerMount0"), Part(go, "PassengerMount1") });
                Set(b, "m_passengerPrefabs", Passengers(prefabs));
                Set(b, "m_princessBubblegum", Part(go, "PrincessBubblegum").gameObject);
                // The cannon shown with Marceline aboard, its clip turning it on while shown.
                GameObject cannon = Part(go, "Cannon").gameObject;
                Set(b, "m_cannonAnimator", cannon.AddComponent<Animator>());
                cannon.AddComponent<TurretClips>();
                Set(b, "m_hatchAnimator", Part(go, "Hatch").gameObject.AddComponent<Animator>());
                Transform muzzle = Part(go, "CannonFiringPosition");
                muzzle.localPosition = new Vector3(0f, 1f, 2f);
                Set(b, "m_cannonFiringPosition", muzzle);
                // The ball hits what its trigger meets.
                Set(b, "m_shootingProjectile", Build<BoatCannonProjectile>("Cannonball", ((Component)b).transform, p => ((Component)p).gameObject.AddComponent<SphereCollider>().isTrigger = true));
                Set(b, "m_shootingCooldown", 1f);
                Set(b, "m_shootingMissingTime", 2f);
                Set(b, "m_shootingSpeed", 30f);
                Transform front = Part(go, "FrontAnchor");
                front.localPosition = new Vector3(0f, 0f, 3f);
                Set(b, "m_frontAnchorPoint", front);
                b.lookAtBoatTransform = Part(go, "LookAt");
                Set(b, "m_wheel", Part(go, "Wheel"));
                Set(b, "m_bowWaveRenderer", Part(go, "BowWave").gameObject.AddComponent<MeshRenderer>());
                Set(b, "m_boatTrail", Part(go, "Trail"));
                Set(b, "m_boatStationaryVfx", Part(go, "StationaryVfx"));
                Set(b, "m_bmoNavigationApp", Build<BMONavigationApp>("BMONavigationApp", ((Component)b).transform, a =>
                {
                    Part(((Component)a).gameObject, "Screen").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
                    Set(a, "m_navigationRadius", Part(((Component)a).gameObject, "Radius"));
                    Set(a, "m_fadeCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
                    // Its ping: a unit sphere, as the app's scale is the ping's size, lighting the beacons it meets.
                    ((Component)a).gameObject.AddComponent<SphereCollider>().isTrigger = true;
                    // On the triggers' layer, which the boat's own triggers (the jetty) don't take.
                    ((Component)a).gameObject.layer = LayerMask.NameToLayer("Trigger");
                }));
                // Saved hidden: the app is on while its object is, from BMO's ping to its stop.
                ((Component)Field(b, "m_bmoNavigationApp").GetValue(b)).gameObject.SetActive(false);
                // Its sounds: the engine with its speed and the wave height, the waves, the sway, the cannon, a wall hit.
                Set(b, "m_sndBoatVelocityEvent", "sfx/boat/engine");
                Set(b, "m_sndBoatVelocityParameter", "velocity");
                Set(b, "m_sndBoatVelocityWaveHeightParameter", "wave_height");
                Set(b, "m_sndWaveHeightEvent", "sfx/boat/waves");
                Set(b, "m_sndWaveHeightParameter", "wave_height");
                Set(b, "m_sndSwayEvent", "sfx/boat/sway");
                Set(b, "m_sndBoatCannonFireEvent", "sfx/boat/cannon_fire");
                Set(b, "m_sndBoatHitWallEvent", "sfx/boat/hit_wall");
                Set(b, "m_boatConfiguration", new BoatConfiguration
                {
                    maxSpeed = 12f, maxSpeedSlowLoading = 6f, maxReverseSpeed = 4f,
                    acceleration = 6f, reverseAcceleration = 6f, brakingSpeed = 10f, drag = 2f,
                    standardSteeringSpeed = 60f, maxSteeringSpeed = 90f, maxSteerSpeedIncreaseTime = 1f, maxSteerSpeedDecreaseTime = 0.5f,
                    percentageSteeringStopped = 30f,
                    bobbingSpeed = 1f, bobbingHeight = 0.1f, swayingSpeed = 1f, swayingDistance = 2f,
                    swayCenterMaxDistance = 5f, swayCenterMoveSpeed = 5f,
                });
            });
        }

        // The side-quest passengers the boat can seat: a prefab for each kind of passenger.
        static SidequestPassengerDropoff[] Passengers(GameObject prefabs)
        {
            var passengers = new List<SidequestPassengerDropoff>();
            foreach (SubPassengerType kind in Enum.GetValues(typeof(SubPassengerType)))
            {
                SidequestPassengerDropoff passenger = Template<SidequestPassengerDropoff>(prefabs, kind.ToString());
                Set(passenger, "m_pickupType", kind == SubPassengerType.Penguin ? PassengerType.Penguin : PassengerType.CandyKid);
                Set(passenger, "m_subPickupType", kind);
                passengers.Add(passenger);
            }
            return passengers.ToArray();
        }

        static Transform Part(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.transform;
        }

        // A camera with its controller, whose serializable parameters Unity fills from the scene.
        public static ATCameraController GameCamera(string name, Action<ATCameraController> setup = null)
        {
            return Build<ATCameraController>(name, c =>
            {
                ((Component)c).gameObject.AddComponent<Camera>();
                FieldInfo parameters = Field(c, "m_cameraParameters");
                parameters.SetValue(c, Activator.CreateInstance(parameters.FieldType, true));
                if (setup != null) setup(c);
            });
        }

        // A body's neck, at a neck's height over its feet: its info stands where the neck is, and
        // an enemy looks for the leader's.
        static Transform Neck(GameObject go)
        {
            Transform neck = Part(go, "Neck");
            neck.localPosition = new Vector3(0f, 1.5f, 0f);
            return neck;
        }

        // A hero prefab under prefabs, with the controller asked for: on the Player layer, walking on
        // the Default layer, with a slot for the props it carries, its footsteps and the abilities
        // its pawn uses; Jake carries his two models (on land and on the boat).
        public static ATPlayerPawn HeroPrefab<TController>(GameObject prefabs, string name, string entityId) where TController : ATPlayerController
        {
            var go = Prefab(prefabs, name);
            go.layer = LayerMask.NameToLayer("Player");
            go.tag = "Player";
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>();
            // Its body stands on its feet, as the battle puts it back when a battle ends.
            var body = go.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            var agent = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            // Marceline's info keeps her wolf form, Jake's his decoys.
            var info = (PlayerPawnInfo)go.AddComponent(name == "Marceline" ? typeof(MarcelinePawnInfo) : name == "Jake" ? typeof(JakePawnInfo) : typeof(PlayerPawnInfo));
            Set(info, "m_ID", entityId);
            Set(info, "neck", Neck(go));
            info.playerType = (ATPlayerPawn.PlayerType)Enum.Parse(typeof(ATPlayerPawn.PlayerType), name);
            if (entityId == "HERO_Jake")
            {
                // A cutscene's lip sync plays through the model shown (JakeX, stretched, shown
                // only while an ability has him stretch).
                JakeLipSync lipSync = go.AddComponent<JakeLipSync>();
                GameObject jakeModel = Prefab(go, "Jake_MASTER");
                GameObject jakeXModel = Prefab(go, "JakeX_MASTER");
                jakeXModel.AddComponent<Animator>();
                jakeXModel.SetActive(false);
                Set(lipSync, "m_jakeLipSync", jakeModel.AddComponent<RogoDigital.Lipsync.LipSync>());
                Set(lipSync, "m_jakeXLipSync", jakeXModel.AddComponent<RogoDigital.Lipsync.LipSync>());
                jakeModel.AddComponent<JakeSetLipSyncActive>();
                JakeSetLipSyncActive jakeX = jakeXModel.AddComponent<JakeSetLipSyncActive>();
                FieldInfo type = Field(jakeX, "m_lipSyncType");
                type.SetValue(jakeX, Enum.Parse(type.FieldType, "JakeX"));
            }
            // The hero updates only once a party registers it (OnPartyRegistered enables these).
            var pawn = go.AddComponent<ATPlayerPawn>();
            pawn.enabled = false;
            pawn.playerType = info.playerType;
            Set(pawn, "m_actionExecutors", BattleActions(go, entityId));
            Set(pawn, "m_collider", body);
            Set(pawn, "m_agent", agent);
            pawn.propTransform = Prefab(go, "Prop").transform;
            GameObject attack = Prefab(go, "AttackCollider");
            attack.AddComponent<SphereCollider>().isTrigger = true;
            Set(pawn, "attackCollider", attack);
            // It walks on the default layer, where the ground's colliders are.
            TController controller = go.AddComponent<TController>();
            controller.walkableLayer = 1 << LayerMask.NameToLayer("Default");
            controller.enabled = false;
            Abilities(pawn, info.playerType);
            go.AddComponent<ATAnimSoundTrigger>();
            // The clips whose events end its swing, its pickup, throw and putdown, and seat it on Jake's scooter or hand.
            go.AddComponent<HeroClips>();
            var states = go.AddComponent<ATPawnStateMachine>();
            var playerStates = go.AddComponent<ATPlayerStateMachine>();
            playerStates.enabled = false;
            Set(states, "m_mainStateMachine", playerStates);
            Set(states, "m_animationController", new RuntimeAnimatorController());
            HeroBattleParts(go, info, body);
            // In training, the hero's state machine hands over to its training state machine.
            var training = go.AddComponent<ATPlayerTrainingStateMachine>();
            training.enabled = false;
            Set(states, "m_trainingStateMachine", training);
            return pawn;
        }

        // The hero's abilities: X for the first, B for the second where a level offers it, and BMO's torch.
        static void Abilities(ATPlayerPawn pawn, ATPlayerPawn.PlayerType hero)
        {
            GameObject go = ((Component)pawn).gameObject;
            switch (hero)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    Set(pawn, "m_primaryAbility", go.AddComponent<AttackAbility>());
                    Set(pawn, "m_secondaryAbility", go.AddComponent<FinnLookoutAbility>());
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    Set(pawn, "m_primaryAbility", Scooter(pawn));
                    JakeStretchMoveAbility stretch = go.AddComponent<JakeStretchMoveAbility>();
                    GameObject jakeX = go.transform.Find("JakeX_MASTER").gameObject;
                    Set(stretch, "m_jakeModel", go.transform.Find("Jake_MASTER").gameObject);
                    Set(stretch, "m_jakeXModel", jakeX);
                    Set(stretch, "m_finnAttachmentPoint", Part(jakeX, "FinnHand"));
                    Set(stretch, "m_marcelineAttachmentPoint", Part(jakeX, "MarcelineHand"));
                    Set(stretch, "m_bmoAttachmentPoint", Part(jakeX, "BMOHand"));
                    Set(pawn, "m_secondaryAbility", stretch);
                    // JakeX's clips hand their events on to his abilities.
                    JakeAbilityAnimationEvents events = jakeX.AddComponent<JakeAbilityAnimationEvents>();
                    Set(events, "m_jakeRigidbody", go.GetComponent<Rigidbody>());
                    Set(events, "m_scooterAbility", Field(pawn, "m_primaryAbility").GetValue(pawn));
                    Set(events, "m_stretchMoveAbility", stretch);
                    jakeX.AddComponent<JakeXClips>();
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    Set(pawn, "m_primaryAbility", go.AddComponent<AttackAbility>());
                    Material material = new Material();
                    material.SetFloat("_Opacity", 1f);
                    MarcelineInvisibilityAbility invisibility = go.AddComponent<MarcelineInvisibilityAbility>();
                    Set(invisibility, "m_marcelineMaterial", material);
                    Set(pawn, "m_secondaryAbility", invisibility);
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    Set(pawn, "m_primaryAbility", go.AddComponent<BMOSmashAbility>());
                    BMOElectroChargeAbility charge = go.AddComponent<BMOElectroChargeAbility>();
                    Set(charge, "m_vfxActivation", VFXPool.ObjectType.BMOElectroSmallActive);
                    Set(pawn, "m_secondaryAbility", charge);
                    GameObject torch = Prefab(go, "Torch");
                    torch.SetActive(false);
                    BMOTorchAbility light = go.AddComponent<BMOTorchAbility>();
                    Set(light, "m_torch", torch);
                    Set(pawn, "m_bmoTorchAbility", light);
                    break;
            }
        }

        // Jake's scooter: the models Jake turns into, its wheels, the seats the others ride on, the
        // parts of Jake it drives, and its movement's tuning.
        static JakeScooterAbility Scooter(ATPlayerPawn jake)
        {
            GameObject go = ((Component)jake).gameObject;
            JakeScooterAbility scooter = go.AddComponent<JakeScooterAbility>();
            GameObject jakeX = go.transform.Find("JakeX_MASTER").gameObject;
            Transform parent = Part(go, "Scooter");
            Transform model = Part(parent.gameObject, "ScooterModel");
            Set(scooter, "m_jakeModel", go.transform.Find("Jake_MASTER").gameObject);
            Set(scooter, "m_jakeXModel", jakeX);
            Set(scooter, "m_jakeXAnimator", jakeX.GetComponent<Animator>());
            Set(scooter, "m_scooterModelParent", parent.gameObject);
            Set(scooter, "m_scooterModel", model.gameObject);
            Set(scooter, "m_scooterAnimator", model.gameObject.AddComponent<Animator>());
            // Its clip's events reach the scooter ability.
            Set(model.gameObject.AddComponent<JakeScooterAnimationEvents>(), "m_scooterAbility", scooter);
            model.gameObject.AddComponent<ScooterClips>();
            Set(scooter, "m_finnAttachmentPoint", Part(parent.gameObject, "FinnSeat"));
            Set(scooter, "m_marcelineAttachmentPoint", Part(parent.gameObject, "MarcelineSeat"));
            Set(scooter, "m_bmoAttachmentPoint", Part(parent.gameObject, "BMOSeat"));
            Set(scooter, "m_frontWheel", Part(model.gameObject, "FrontWheel"));
            Set(scooter, "m_rearWheel", Part(model.gameObject, "RearWheel"));
            Set(scooter, "m_frontWheelX", Part(jakeX, "FrontWheelX"));
            Set(scooter, "m_rearWheelX", Part(jakeX, "RearWheelX"));
            Set(scooter, "m_jakeController", go.GetComponent<ATPlayerController>());
            Set(scooter, "m_jakePawn", jake);
            Set(scooter, "m_jakeRigidbody", go.GetComponent<Rigidbody>());
            Set(scooter, "m_jakeNavMeshObstacle", go.GetComponent<UnityEngine.AI.NavMeshObstacle>());
            // It rides up to twice as fast as walking, reached in a second, and coasts to a stop in two.
            Set(scooter, "m_maxSpeed", 12f);
            Set(scooter, "m_maxBackwardsSpeed", 4f);
            Set(scooter, "m_accelerationRate", 12f);
            Set(scooter, "m_decelerationRate", 6f);
            return scooter;
        }

        // A clip's part that the game's code waits for: as the parameter that plays a clip turns on
        // in the animator beside it, its events are sent to the animator's object at their times, as
        // Unity calls animation events, and the game's behaviour on the clip's state (if any) is told
        // of the state's start and end; a trigger is used up as the clip starts. A held state lasts
        // while its parameter stays on, and the state after it (if any) plays as it goes off. No
        // animation.
        public abstract class EventClips : MonoBehaviour
        {
            protected class Clip
            {
                public int parameter;
                public bool trigger;
                public float[] times;
                public string[] events;
                public object[] values;
                public Type state;
                public bool held;
                public Type then;
                public bool off;
                public Clip after;
                public int when;
                public bool otherwise;
            }

            protected static Clip Play(string parameter, bool trigger, float[] times, string[] events, object[] values, Type state = null)
            {
                return new Clip { parameter = Animator.StringToHash(parameter), trigger = trigger, times = times, events = events, values = values, state = state };
            }

            protected static Clip Hold(string parameter, Type state, Type then = null)
            {
                return new Clip { parameter = Animator.StringToHash(parameter), times = new float[0], state = state, held = true, then = then };
            }

            // A clip that plays in place of the clip given when that one has played last.
            protected static Clip After(Clip clip, Clip last)
            {
                clip.after = last;
                return clip;
            }

            // A clip that plays only while a float parameter of the animator is above 0 or a bool
            // one is on.
            protected static Clip When(string parameter, Clip clip)
            {
                clip.when = Animator.StringToHash(parameter);
                return clip;
            }

            // A clip that plays as a parameter's own clip has played and the parameter turns off.
            protected static Clip Off(string parameter, float[] times, string[] events, object[] values)
            {
                Clip clip = Play(parameter, false, times, events, values);
                clip.off = true;
                return clip;
            }

            // A clip that plays once the clip given has played last and no other clip plays in its
            // place (a strike's end, unless the strike set its trigger to repeat or follow up).
            protected static Clip Otherwise(Clip last, float[] times, string[] events, object[] values)
            {
                Clip clip = Play("", false, times, events, values);
                clip.parameter = 0;
                clip.after = last;
                clip.otherwise = true;
                return clip;
            }

            protected abstract Clip[] clips { get; }

            Clip m_playing;
            Clip m_last;
            StateMachineBehaviour m_state;
            float m_time;
            int m_next;
            readonly HashSet<int> m_on = new HashSet<int>();

            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (m_playing == null)
                {
                    m_playing = Array.Find(clips, c => (c.after == null || c.after == m_last) && (c.when == 0 || animator.GetFloat(c.when) > 0f || animator.GetBool(c.when)) && (c.off ? m_on.Contains(c.parameter) && !animator.GetBool(c.parameter) : animator.GetBool(c.parameter) && !m_on.Contains(c.parameter)))
                        ?? Array.Find(clips, c => c.otherwise && c.after == m_last);
                    m_on.RemoveWhere(p => !animator.GetBool(p));
                    if (m_playing == null) return;
                    if (m_playing.trigger) animator.ResetTrigger(m_playing.parameter);
                    else if (!m_playing.off) m_on.Add(m_playing.parameter);
                    m_last = m_playing;
                    m_time = 0f;
                    m_next = 0;
                    m_state = m_playing.state != null ? (StateMachineBehaviour)ScriptableObject.CreateInstance(m_playing.state) : null;
                    if (m_state != null) m_state.OnStateEnter(animator, default(AnimatorStateInfo), 0);
                }
                m_time += Time.deltaTime;
                for (; m_next < m_playing.times.Length && m_playing.times[m_next] <= m_time; m_next++)
                {
                    if (m_playing.events[m_next] != null) gameObject.SendMessage(m_playing.events[m_next], m_playing.values[m_next]);
                }
                if (m_next < m_playing.times.Length || (m_playing.held && animator.GetBool(m_playing.parameter))) return;
                if (m_state != null) m_state.OnStateExit(animator, default(AnimatorStateInfo), 0);
                if (m_playing.then != null)
                {
                    var then = (StateMachineBehaviour)ScriptableObject.CreateInstance(m_playing.then);
                    then.OnStateEnter(animator, default(AnimatorStateInfo), 0);
                    then.OnStateExit(animator, default(AnimatorStateInfo), 0);
                }
                m_playing = null;
            }
        }

        // A hero's clips: the swing (the attack collider on, then off, and the swing's end); the
        // pickup, the throw and the putdown (the item taken or let go, then back to idle); the jumps
        // onto Jake's scooter and into his hand as he stretches, whose states seat the hero as they end.
        public class HeroClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("IsAttacking", false, new[] { 0.15f, 0.35f, 0.5f }, new[] { "TriggerAttack", "TriggerAttack", "EndAttack" }, new object[] { 1, 0, null }),
                Play("Pickup", true, new[] { 1.2f, 1.5f }, new[] { "OnTriggerPickup", "BackToIdle" }, new object[2]),
                Play("Throw", true, new[] { 0.4f, 0.7f }, new[] { "OnThrow", "BackToIdle" }, new object[2]),
                Play("Putdown", true, new[] { 0.4f, 0.7f }, new[] { "OnTriggerPutdown", "BackToIdle" }, new object[2]),
                Play("IsScooter", false, new[] { 0.5f }, new string[1], new object[1], typeof(ScooterPassengerJumpAnimationBehaviour)),
                Play("StretchMove", true, new[] { 0.5f }, new string[1], new object[1], typeof(StretchMovePassengerJumpAnimationBehaviour)),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // JakeX's clips: the stretch move (the others let go of his hand, and the move's end), the
        // turn into the scooter, and, turned back from it, the end of the scooter; fishing from the
        // boat (his hand reaches out to the loot, and as the hand's grab ends, his catch ends).
        public class JakeXClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("HorizontalLift", true, new[] { 1.5f, 2f }, new[] { "DetachCharactersFromHand", "DeactivateStretchMove" }, new object[2]),
                Play("ScooterOn", true, new[] { 0.5f }, new[] { "MorphIntoScooter" }, new object[1]),
                Play("ScooterOff", true, new[] { 0.5f }, new[] { "FinishNormalMorphing" }, new object[1]),
                Play("Fishing", false, new[] { 0.3f }, new[] { "ActivateFishingHand" }, new object[1]),
                Off("Fishing", new[] { 0.3f }, new[] { "EndFishGrab" }, new object[1]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The grab of Jake's fishing hand: it catches the loot, then the grab ends.
        public class FishHandClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("GrabFish", true, new[] { 0.5f, 1f }, new[] { "FishGrab", "EndFishGrab" }, new object[2]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The scooter's clip of turning back into Jake.
        public class ScooterClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("ScooterOff", true, new[] { 0.5f }, new[] { "MorphIntoNormal" }, new object[1]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // A fighter's battle clips: the basic attack (it starts, the target dodges or is hurt, and
        // the attack ends), the defence (it ends), the use of an item on himself, an ally or an enemy
        // (the item works, and the use ends) and the specials. A flight ends by itself.
        public class BattleClips : EventClips
        {
            // A fighter's own clips, played before every fighter's.
            protected static Clip[] Concat(Clip[] own, Clip[] all)
            {
                var list = new List<Clip>(own);
                list.AddRange(all);
                return list.ToArray();
            }

            // The fighter's animation events, as many as given.
            protected static string[] Events(int count)
            {
                return Array.ConvertAll(new int[count], i => "HandleBattleAnimationEvent");
            }

            // A special's clip: its own events a tenth of a second apart, then the target dodges
            // or is hurt, and the special ends.
            static Clip Special(string trigger, params string[] own)
            {
                var values = new List<object>(own);
                values.AddRange(new object[] { "Dodge", "Hurt", "End" });
                var times = new float[values.Count];
                for (int i = 0; i < times.Length; i++) times[i] = i < own.Length ? 0.1f * (i + 1) : 0.1f * own.Length + (i == times.Length - 1 ? 0.5f : 0.3f);
                return Play(trigger, true, times, Events(times.Length), values.ToArray());
            }

            protected static readonly Clip[] s_clips =
            {
                Play("BasicAttack", true, new[] { 0.1f, 0.3f, 0.3f, 0.5f }, Events(4), new object[] { "Start", "Dodge", "Hurt", "End" }),
                // The defence: BMO regains action points, Marceline health, then it ends.
                Play("Defence", true, new[] { 0.3f, 0.3f, 0.5f }, Events(3), new object[] { "Regen", "Heal", "End" }),
                // The use of an item: it works, then the use ends.
                Play("UseItem_Self", true, new[] { 0.5f, 1f }, Events(2), new object[] { "UseItem", "End" }),
                Play("UseItem_Ally", true, new[] { 0.5f, 1f }, Events(2), new object[] { "UseItem", "End" }),
                Play("UseItem_Enemy", true, new[] { 0.5f, 1f }, Events(2), new object[] { "UseItem", "End" }),
                // An enemy's specials: a strike (the target dodges or is hurt) or Gumbalt's summon
                // (its glows, the allies called in) or calibration (his blaster retuned), then the end.
                Special("Ability1", "vfx1", "vfx2", "UseItem"),
                Special("Ability2", "vfx1", "vfx2", "UseItem"),
                Special("Ability3", "UseItem"),
                // Gumbalt's bunk effects: their glow, the effect on every target, then the end.
                Play("Ability4", true, new[] { 0.2f, 0.5f, 0.8f }, Events(3), new object[] { "PlayVFX", "UseItem", "End" }),
                // A hero's specials: the cast, the strike, then the end.
                Special("Ability1_Sub1", "Start"), Special("Ability1_Sub2", "Start"), Special("Ability1_Sub3", "Start"),
                Special("Ability2_Sub1", "Start"), Special("Ability2_Sub2", "Start"), Special("Ability2_Sub3", "Start"),
                Special("Ability3_Sub1"), Special("Ability3_Sub2"), Special("Ability3_Sub3"),
                // A super ability: Jake turns into his steamroller, pushes the others aside, rolls over
                // the enemies and turns back, or Marceline turns into the wolf or back; then it ends.
                Play("SuperAbility", true, new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.4f, 0.6f, 0.8f }, Events(7),
                    new object[] { "EnableSteamroller", "PushNeighbours", "Transform", "Dodge", "Hurt", "DisableSteamroller", "End" }),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // A hero's battle clips, before every fighter's: the pose of a special as he picks its
        // target, which plays no event (his specials' own clips are its levels').
        public class HeroBattleClips : BattleClips
        {
            protected static readonly Clip[] s_heroClips = Concat(Array.ConvertAll(new[] { "Ability1", "Ability2", "Ability3" },
                pose => Play(pose, true, new float[0], new string[0], new object[0])), s_clips);

            // A special's clips at each of its three levels.
            protected static Clip[] Levels(string special, Func<string, Clip[]> level)
            {
                var list = new List<Clip>();
                for (int i = 1; i <= 3; i++) list.AddRange(level(special + "_Sub" + i));
                return list.ToArray();
            }

            // A strike's end, unless the strike set its trigger again (to repeat or follow up).
            protected static Clip StrikeEnd(Clip strike)
            {
                return Otherwise(strike, new[] { 0.2f, 0.4f }, Events(2), new object[] { "EndAttack", "End" });
            }

            // A special's strikes, which may repeat, at each of its levels: the strike, then its end.
            protected static Clip[] Strikes(string special)
            {
                return Levels(special, level =>
                {
                    Clip strike = Strike(level, true);
                    return new[] { strike, StrikeEnd(strike) };
                });
            }

            // A strike of a string of them: it starts (the first), the target dodges or is hurt.
            protected static Clip Strike(string trigger, bool first)
            {
                return first ? Play(trigger, true, new[] { 0.1f, 0.3f, 0.3f }, Events(3), new object[] { "Start", "Dodge", "Hurt" })
                    : Play(trigger, true, new[] { 0.2f, 0.2f }, Events(2), new object[] { "Dodge", "Hurt" });
            }

            protected override Clip[] clips
            {
                get { return s_heroClips; }
            }
        }

        // Finn's battle clips, before every hero's: his super ability raises Billy's gauntlet,
        // which waits for its target, and, set again, fires the beam at it until the beam ends;
        // his righteous strike grabs his other sword, strikes and grabs his own again; his speedy
        // strike repeats while its trigger is set again, else the strike ends.
        public class FinnBattleClips : HeroBattleClips
        {
            static readonly Clip s_raise = Play("SuperAbility", true, new[] { 1f }, Events(1), new object[] { "EnableControl" });
            static readonly Clip[] s_finnClips = Concat(new[]
            {
                After(Play("SuperAbility", true, new[] { 0.2f, 0.5f, 1.5f, 1.8f }, Events(4),
                    new object[] { "StartVFX", "StartBeam", "EndBeam", "End" }), s_raise),
                s_raise,
            }, Concat(Levels("Ability2", level => new[]
            {
                Play(level, true, new[] { 0.1f, 0.2f, 0.4f, 0.4f, 0.6f, 0.8f }, Events(6),
                    new object[] { "GrabSword", "Start", "Dodge", "Hurt", "GrabBasicWeapon", "End" }),
            }), Concat(Strikes("Ability3"), s_heroClips)));

            protected override Clip[] clips
            {
                get { return s_finnClips; }
            }
        }

        // BMO's battle clips, before every hero's: his analysis starts the analyze screen and
        // ends as the screen closes; his jingle shows his tape and heals the party, then ends; his
        // blaster's and game changer's shots.
        public class BmoBattleClips : HeroBattleClips
        {
            static readonly Clip[] s_bmoClips = Concat(new[]
            {
                Play("Analyzing", false, new[] { 0f }, new string[1], new object[1]),
                Off("Analyzing", new[] { 0.3f }, Events(1), new object[] { "End" }),
                Play("Ability2_Sub1", true, new[] { 0.3f }, Events(1), new object[] { "Start" }),
                Play("SuperAbility", true, new[] { 0.2f, 0.8f, 1.2f, 1.4f }, Events(4),
                    new object[] { "EnableTape", "Heal", "DisableTape", "End" }),
                Shot("BasicAttack"),
            }, Concat(Levels("Ability3", level => new[] { Shot(level) }), s_heroClips));

            // A shot of his blaster or game changer: it shows, the target may dodge, it fires, and
            // it ends once the shot has had time to land.
            static Clip Shot(string trigger)
            {
                return Play(trigger, true, new[] { 0.1f, 0.3f, 0.4f, 2f }, Events(4), new object[] { "MaterializeWeapon", "Dodge", "Hurt", "End" });
            }

            protected override Clip[] clips
            {
                get { return s_bmoClips; }
            }
        }

        // Jake's battle clips, before every hero's: his dogerang starts, he spins and throws it, and
        // it ends as he stops it; his decoys show one by one as he hides; his whirlwind starts
        // his spin, which hurts the target he reaches, and ends as it stops (his punch plays a
        // special's clip).
        public class JakeBattleClips : HeroBattleClips
        {
            static readonly Clip[] s_jakeClips = Concat(new[]
            {
                Play("Ability1_Sub3", true, new[] { 0.1f, 0.4f }, Events(2), new object[] { "Start", "Spin" }),
                Play("StopDogerang", true, new[] { 0.3f }, Events(1), new object[] { "End" }),
            }, Concat(Levels("Ability2", level => new[]
            {
                Play(level, true, new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.8f }, Events(6), new object[] { "Start", "LeftDecoy1", "LeftDecoy2", "RightDecoy1", "RightDecoy2", "Hide" }),
            }), Concat(Levels("Ability3", level => new[] { Play(level, true, new[] { 0.2f }, Events(1), new object[] { "Start" }) }), Concat(new[]
            {
                Play("WhirlwindSlap", false, Many(30, i => 0.2f * (i + 1)).ToArray(), Events(30), Many(30, i => (object)"Hurt").ToArray()),
                Off("WhirlwindSlap", new[] { 0.3f }, Events(1), new object[] { "End" }),
            }, s_heroClips))));

            protected override Clip[] clips
            {
                get { return s_jakeClips; }
            }
        }

        // Marceline's battle clips, before every hero's: her first special's claw strikes (each
        // may follow up with a claw or, last, her axe), the axe ending it, else the strike ends.
        public class MarcelineBattleClips : HeroBattleClips
        {
            static readonly Clip s_claw = Strike("Claw", false);
            static readonly Clip[] s_marcelineClips = Concat(new[]
            {
                s_claw,
                Play("Axe", true, new[] { 0.2f, 0.2f, 0.4f, 0.6f }, Events(4), new object[] { "Dodge", "Hurt", "EndAttack", "End" }),
                StrikeEnd(s_claw),
            }, Concat(Strikes("Ability1"), s_heroClips));

            protected override Clip[] clips
            {
                get { return s_marcelineClips; }
            }
        }

        // The Fire Giant's battle clips, before every fighter's: his ultimate's casts light him up
        // until he is charged, the first turning his back to the heroes, the second opening its
        // flap (his animator's State); charged, he fires the beam, which hurts the heroes, his
        // lights go off and he turns to the front again. His fireball leaves his hand (its
        // landing ends it). Knocked out, his neck and body burst.
        public class FireGiantBattleClips : BattleClips
        {
            static readonly Clip[] s_giantClips = Concat(new[]
            {
                When("Charged", Play("Ability1", true, new[] { 0.2f, 0.6f, 1.2f, 1.2f, 1.3f, 1.4f }, new[] { "HandleBattleAnimationEvent", "HandleBattleAnimationEvent", "HandleBattleAnimationEvent", "HandleBattleAnimationEvent", "SwitchState", "HandleBattleAnimationEvent" },
                    new object[] { "StartBeam", "Hurt", "EndBeam", "Degrade", 0f, "End" })),
                When("State", Play("Ability1", true, new[] { 0.3f, 0.4f, 0.5f }, new[] { "HandleBattleAnimationEvent", "SwitchState", "HandleBattleAnimationEvent" }, new object[] { "Upgrade", 1f, "End" })),
                Play("Ability1", true, new[] { 0.3f, 0.4f, 0.5f }, new[] { "HandleBattleAnimationEvent", "SwitchState", "HandleBattleAnimationEvent" }, new object[] { "Upgrade", 0.5f, "End" }),
                Play("Ability2", true, new[] { 0.3f }, Events(1), new object[] { "Hurt" }),
                Play("KnockOut", true, new[] { 0.3f, 0.6f }, new[] { "PlayNeckDeathVFX", "PlayBodyDeathVFX" }, new object[2]),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_giantClips; }
            }
        }

        // The Flame Guard's battle clips, before every fighter's: his fire-up raises his stage, and
        // ends; his cannon fires its magic shot, and ends once the shot has had time to land.
        public class FlameGuardBattleClips : BattleClips
        {
            static readonly Clip[] s_guardClips = Concat(new[]
            {
                Play("Ability1", true, new[] { 0.4f, 0.8f }, Events(2), new object[] { "Effect", "End" }),
                Play("Ability2", true, new[] { 0.3f, 2.4f }, Events(2), new object[] { "Fire1", "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_guardClips; }
            }
        }

        // Fern's battle clips, before every fighter's: his vines lash each hero's spot in turn, and
        // end; his spores show and land, and end; his solar sap starts draining, and ends as the
        // drain stops.
        public class FernBattleClips : BattleClips
        {
            static readonly Clip[] s_fernClips = Concat(new[]
            {
                Play("Ability1", true, new[] { 0.1f, 0.3f, 0.4f, 0.5f, 0.6f, 0.9f }, Events(6),
                    new object[] { "Dodge", "Hurt1", "Hurt2", "Hurt3", "Hurt4", "End" }),
                Play("Ability2", true, new[] { 0.2f, 0.4f, 0.7f }, Events(3), new object[] { "PlayFVX", "Hurt", "End" }),
                Play("Ability3", true, new[] { 0.4f }, Events(1), new object[] { "StartDrain" }),
                Play("DrainEnergy", false, new float[0], new string[0], new object[0]),
                Off("DrainEnergy", new[] { 0.5f }, Events(1), new object[] { "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_fernClips; }
            }
        }

        // The gnome's battle clips, before every fighter's: his basic attack takes the knife from
        // his leg, strikes and puts it back; his implosion starts on its target, and ends once it
        // has gone off.
        public class GnomeBattleClips : BattleClips
        {
            static readonly Clip[] s_gnomeClips = Concat(new[]
            {
                Play("BasicAttack", true, new[] { 0.1f, 0.2f, 0.3f, 0.3f, 0.4f, 0.5f }, Events(6),
                    new object[] { "Start", "GrabKnife", "Dodge", "Hurt", "HideKnife", "End" }),
                Play("Ability1", true, new[] { 0.2f, 0.3f, 2.6f }, Events(3), new object[] { "Dodge", "Hurt", "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_gnomeClips; }
            }
        }

        // The battle cube's battle clips, before every fighter's: its jinx shot fires once, its
        // colorburst spinshot once at each hero's spot; each ends by itself as its last shot lands.
        public class BattleCubeBattleClips : BattleClips
        {
            static readonly Clip[] s_cubeClips = Concat(new[]
            {
                Play("BasicAttack", true, new[] { 0.3f }, Events(1), new object[] { "Fire" }),
                Play("Ability1", true, new[] { 0.3f, 0.6f, 0.9f, 1.2f }, Events(4), new object[] { "Fire", "Fire", "Fire", "Fire" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_cubeClips; }
            }
        }

        // The pirate's battle clips, before every fighter's: holding a weapon (his animator's
        // HasWeapon, on as his controller starts, for he starts with one in hand) he throws it,
        // and ends once it has had time to land; empty-handed, he grabs another, and ends.
        public class PirateBattleClips : BattleClips
        {
            static readonly Clip[] s_pirateClips = Concat(new[]
            {
                When("HasWeapon", Play("Ability1", true, new[] { 0.3f, 1.5f }, Events(2), new object[] { "Hurt", "End" })),
                Play("Ability1", true, new[] { 0.4f, 0.8f }, Events(2), new object[] { "SpawnWeapon", "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_pirateClips; }
            }

            void Start()
            {
                GetComponent<Animator>().SetBool("HasWeapon", true);
            }
        }

        // A banana guard's battle clips, before every fighter's: his spear's thrust lights its
        // magic, hurts the target and puts the magic out; his angry swipe, charging (his animator's
        // IsCharging on), only shows it, and the next turn strikes; each then ends.
        public class BananaGuardBattleClips : BattleClips
        {
            static readonly Clip[] s_guardClips = Concat(new[]
            {
                Play("BasicAttack", true, new[] { 0.1f, 0.2f, 0.3f, 0.3f, 0.4f, 0.5f }, Events(6), new object[] { "Start", "Effect", "Dodge", "Hurt", "StopEffect", "End" }),
                When("IsCharging", Play("Ability1", true, new[] { 0.3f, 0.5f }, Events(2), new object[] { "Start", "End" })),
                Play("Ability1", true, new[] { 0.1f, 0.3f, 0.4f, 0.6f }, Events(4), new object[] { "Start", "Hurt", "EndAttack", "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_guardClips; }
            }
        }

        // A varmint's battle clips, before every fighter's: in the swarm it goes underground,
        // each time the swarm's attack is set again it pops up and bites (three times at most),
        // and as the attack ends it comes up, which ends the swarm.
        public class VarmintBattleClips : BattleClips
        {
            static readonly Clip[] s_varmintClips = Swarm();

            static Clip[] Swarm()
            {
                var clips = new List<Clip> { Play("Ability1", true, new[] { 0.3f }, Events(1), new object[] { "Underground" }) };
                for (int i = 0; i < 3; i++)
                    clips.Insert(0, After(Play("Ability1", true, new[] { 0.3f }, Events(1), new object[] { "Hurt" }), clips[0]));
                clips.Add(Play("EndAttack", true, new[] { 0.3f }, Events(1), new object[] { "End" }));
                return Concat(clips.ToArray(), s_clips);
            }

            protected override Clip[] clips
            {
                get { return s_varmintClips; }
            }
        }

        // Mother Varmint's battle clips, before every fighter's: her punch (it starts, the hero is
        // hurt, the punch and the action end); her tail launches four eggs (the launch ends by
        // itself); an arm regrows (the arm revives, then the action goes on) and her healing (she
        // heals, and it ends); her ultimate kills her varmints and hurts the heroes, and ends.
        public class MotherVarmintBattleClips : BattleClips
        {
            static readonly Clip[] s_motherClips = Concat(new[]
            {
                Play("Ability1", true, new[] { 0.1f, 0.3f, 0.4f, 0.5f }, Events(4), new object[] { "Start", "Hurt", "EndAttack", "End" }),
                Play("Ability2", true, new[] { 0.2f, 0.4f, 0.6f, 0.8f }, Events(4), new object[] { "LaunchEgg", "LaunchEgg", "LaunchEgg", "LaunchEgg" }),
                Play("RegenLeftArm", true, new[] { 0.3f, 0.5f }, Events(2), new object[] { "RegenLeftArm", "Start" }),
                Play("RegenRightArm", true, new[] { 0.3f, 0.5f }, Events(2), new object[] { "RegenRightArm", "Start" }),
                Play("Ability3", true, new[] { 0.3f, 0.5f }, Events(2), new object[] { "Heal", "End" }),
                Play("Ability4", true, new[] { 0.2f, 0.6f, 1f }, Events(3), new object[] { "KillVarmints", "Hurt", "End" }),
            }, s_clips);

            protected override Clip[] clips
            {
                get { return s_motherClips; }
            }
        }

        // The analyze screen's clips: shown, it idles and takes the player's input; hidden (as it
        // turns to the next enemy), it says so.
        public class AnalyzeClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("Hide", true, new[] { 0.2f }, new[] { "OnInterfaceHiddenAnimated" }, new object[1]),
                Play("ShowFirst", true, new[] { 0.3f, 0.3f, 0.3f }, new[] { "Idle", "OnEntryAnimated", "SetInputEnabled" }, new object[] { null, null, 1 }),
                Play("Show", true, new[] { 0.3f, 0.3f, 0.3f }, new[] { "Idle", "OnEntryAnimated", "SetInputEnabled" }, new object[] { null, null, 1 }),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }

            void Idle()
            {
                GetComponent<Animator>().Play("Base Layer.IDLE");
            }
        }

        // The battle menu's opening clip: once open, the menu takes the player's choice.
        public class ActionMenuClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("ShowActionMenu", true, new[] { 0.3f }, new[] { "SetMenuReadyForInteraction" }, new object[1]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // An item grid's opening clip (the battle's item list, the shop): once shown, the grid opens
        // on the items.
        public class ItemListClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("Visible", false, new[] { 0.3f }, new[] { "Open" }, new object[1]),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The "BattleActions" child with the game's executor for each battle action of the fighter
        // whose Entities row id is given, as the prefab caches them, each with the parts it reads:
        // the basic attack and the plain strikes hurt their targets, an item is used, the flight leaves
        // the battle.
        public static ActionExecutor[] BattleActions(GameObject pawn, string id)
        {
            var anchor = new GameObject("BattleActions");
            anchor.transform.SetParent(pawn.transform, false);
            foreach (BattleAbilityType action in Enum.GetValues(typeof(BattleAbilityType)))
            {
                var executor = (ActionExecutor)anchor.AddComponent(Executor(id, action));
                if (executor is AbilityExecutor) Set(executor, "m_effectSettings", new EffectSettings());
                Set(executor, "m_abilityID", action);
                ExecutorParts(pawn, executor);
            }
            return anchor.GetComponents<ActionExecutor>();
        }

        // Which executor serves an action of the fighter: its Abilities rows' specials (a hero's
        // Ability1..3 subs and super ability, an enemy's Ability1..4) by what the row does, and the
        // defence where the fighter has its own.
        static Type Executor(string id, BattleAbilityType action)
        {
            string name = action.ToString();
            if (action == BattleAbilityType.Flee) return typeof(FleeExecutor);
            if (action == BattleAbilityType.UseItem) return typeof(UseItemExecutor);
            switch (id)
            {
                case "HERO_Finn":
                    // His super ability fires the beam of Billy's gauntlet.
                    if (action == BattleAbilityType.SuperAbility) return typeof(FinnsBillysGauntlet);
                    // His righteous strikes with the sword he swaps for, and his speedy strikes,
                    // which may repeat.
                    if (name.StartsWith("Ability2_Sub")) return typeof(FinnsAbility);
                    if (name.StartsWith("Ability3_Sub")) return typeof(SpeedyAbility);
                    if (name.Contains("_Sub")) return typeof(AbilityExecutor);
                    break;
                case "HERO_Jake":
                    // His super ability rolls over every enemy as a steamroller.
                    if (action == BattleAbilityType.SuperAbility) return typeof(JakesSteamroller);
                    // His stretchy punch, at its third level (every enemy) his dogerang; his
                    // decoys of the others; his whirlwind spin slap.
                    if (action == BattleAbilityType.Ability1_Sub3) return typeof(Dogerang);
                    if (name.StartsWith("Ability1_Sub")) return typeof(JakesPunch);
                    if (name.StartsWith("Ability2_Sub")) return typeof(JakesDecoy);
                    if (name.StartsWith("Ability3_Sub")) return typeof(WhirlwindSpinSlap);
                    break;
                case "HERO_BMO":
                    // His blaster's shot, his electric shocks, his analysis of the enemy and his
                    // alarm that wakes the sleepers, his game changer's ice shots, and his super
                    // ability's jingle that heals the party; his defence regains action points.
                    if (action == BattleAbilityType.BasicAttack) return typeof(BmoRangedAbility);
                    if (name.StartsWith("Ability1_Sub")) return typeof(BmoShock);
                    if (action == BattleAbilityType.Ability2_Sub1) return typeof(BmoAnalyze);
                    if (name.StartsWith("Ability2_Sub")) return typeof(BmoMegaAlarm);
                    if (name.StartsWith("Ability3_Sub")) return typeof(BmoGameChanger);
                    if (action == BattleAbilityType.SuperAbility) return typeof(BmoJingleExe);
                    if (action == BattleAbilityType.Defence) return typeof(BmoRegen);
                    break;
                case "HERO_Marceline":
                    // Her basic attack, which her super ability's wolf form strengthens, her claws
                    // and axe, her flames (pyro); her defence regains health.
                    if (action == BattleAbilityType.BasicAttack) return typeof(MarcelineBasicAbility);
                    if (name.StartsWith("Ability1_Sub")) return typeof(AxeNClaws);
                    if (name.StartsWith("Ability2_Sub")) return typeof(MarcelinePyro);
                    if (name.Contains("_Sub")) return typeof(AbilityExecutor);
                    if (action == BattleAbilityType.SuperAbility) return typeof(MarcelineWolfForm);
                    if (action == BattleAbilityType.Defence) return typeof(HealthRegen);
                    break;
                case "NME_FireGiant_1":
                    // His blow, his charging beam at every hero, and his fireball.
                    if (action == BattleAbilityType.BasicAttack) return typeof(FireGiantBasicAbility);
                    if (action == BattleAbilityType.Ability1) return typeof(FireGiantUltimate);
                    if (action == BattleAbilityType.Ability2) return typeof(FireGiantAbility);
                    break;
                case "NME_MotherVarmint_1":
                    // Her punch while she has arms, her launch of the varmints' eggs (her retreat),
                    // her regrowth of an arm or healing while retreated and her ultimate that ends
                    // it; her basic attack once both arms are gone.
                    if (action == BattleAbilityType.BasicAttack) return typeof(MotherVarmintBasicAttack);
                    if (action == BattleAbilityType.Ability1) return typeof(MotherVarmintPunchUp);
                    if (action == BattleAbilityType.Ability2) return typeof(MotherVarmintEggLaunchAbility);
                    if (action == BattleAbilityType.Ability3) return typeof(MotherVarmintHealthRegen);
                    if (action == BattleAbilityType.Ability4) return typeof(MotherVarmintUltimate);
                    break;
                case "NME_Gumbalt_1":
                    // His blaster's shot, his summon of his guards, his blaster overload (a
                    // strike), his blaster's calibration to another element, his bunk effects on
                    // every hero, his block.
                    if (action == BattleAbilityType.BasicAttack) return typeof(GumbaltBasicAbillity);
                    if (action == BattleAbilityType.Ability1) return typeof(GumbaltSummonAbility);
                    if (action == BattleAbilityType.Ability2) return typeof(AbilityExecutor);
                    if (action == BattleAbilityType.Ability3) return typeof(GumbaldBlasterCalibration);
                    if (action == BattleAbilityType.Ability4) return typeof(GumbaldBunkEffectMaker);
                    if (action == BattleAbilityType.Defence) return typeof(GumbaldBlock);
                    break;
                case "NME_Pirates_1":
                    // His strike while he holds a weapon, and the throw of it (or, empty-handed,
                    // the grab of another).
                    if (action == BattleAbilityType.BasicAttack) return typeof(PirateBasicAbility);
                    if (action == BattleAbilityType.Ability1) return typeof(ThrowWeaponAbility);
                    break;
                case "NME_BananaGuard_1":
                    // His magic spear's thrust, and his angry swipe (one turn charging, the next
                    // striking).
                    if (action == BattleAbilityType.BasicAttack) return typeof(BananaGuardMagicSpear);
                    if (action == BattleAbilityType.Ability1) return typeof(BananaGuardAngrySwipe);
                    break;
                case "NME_Varmint_1":
                    // The swarm, with every other varmint of the battle.
                    if (action == BattleAbilityType.Ability1) return typeof(VarmintSwarm);
                    break;
                case "NME_FlameGuard_1":
                    // His fire-up, which strengthens his strike and his cannon, and the cannon.
                    if (action == BattleAbilityType.Ability1) return typeof(FlameGuardFireUp);
                    if (action == BattleAbilityType.Ability2) return typeof(FlameGuardFireCannon);
                    break;
                case "NME_Fern_1":
                    // His vine rush at every hero's spot, his spores, and his solar sap, which is
                    // never on offer but is taken first when he is hurt and the heroes' action
                    // points are high.
                    if (action == BattleAbilityType.Ability1) return typeof(FernVineRush);
                    if (action == BattleAbilityType.Ability2) return typeof(FernSpores);
                    if (action == BattleAbilityType.Ability3) return typeof(FernSolarSap);
                    break;
                case "NME_Gnome_1":
                    // His knife, and his magic implosion.
                    if (action == BattleAbilityType.BasicAttack) return typeof(GnomeBasicAbility);
                    if (action == BattleAbilityType.Ability1) return typeof(GnomeMagicImplosion);
                    break;
                case "NME_BattleCube_1":
                    // Its jinx shot, and its colorburst spinshot at every hero's spot.
                    if (action == BattleAbilityType.BasicAttack) return typeof(BattleCubeJinxShot);
                    if (action == BattleAbilityType.Ability1) return typeof(BattleCubeColorburstSpinshot);
                    break;
            }
            return action == BattleAbilityType.BasicAttack ? typeof(AbilityExecutor) : typeof(ActionExecutor);
        }

        // The parts of the fighter an executor reads.
        static void ExecutorParts(GameObject pawn, ActionExecutor executor)
        {
            if (executor is JakesAbility)
            {
                // Jake's specials play on JakeX, his stretched model.
                GameObject jakeX = pawn.transform.Find("JakeX_MASTER").gameObject;
                Set(executor, "m_jakeAnimator", pawn.GetComponent<Animator>());
                Set(executor, "m_jakeXAnimator", jakeX.GetComponent<Animator>());
                Set(executor, "m_jakeAvatar", new Avatar());
                Set(executor, "m_jakeXAvatar", new Avatar());
                Set(executor, "m_jakeMesh", pawn.transform.Find("Jake_MASTER").gameObject);
                Set(executor, "m_jakeXMesh", jakeX);
                Set(executor, "m_jakeNeck", pawn.transform.Find("Neck"));
                Set(executor, "m_jakeXNeck", jakeX.transform.Find("NeckX") ?? Part(jakeX, "NeckX"));
                if (executor is JakesSteamroller) Set(executor, "m_steamrollerMesh", Part(pawn, "Steamroller").gameObject);
                else if (executor is Dogerang) DogerangParts(executor);
                else if (executor is JakesDecoy)
                {
                    // A decoy of each of the others, its model shown as it stands in front of him.
                    foreach (string hero in new[] { "Finn", "Bmo", "Marceline" })
                    {
                        GameObject decoy = Prefab(((Component)executor).gameObject, "Decoy" + hero);
                        Prefab(decoy, "Model").AddComponent<Animator>().gameObject.SetActive(false);
                        Set(executor, "m_decoy" + hero, decoy.AddComponent<Decoy>());
                    }
                }
                else if (executor is WhirlwindSpinSlap)
                {
                    // His spin's effect, how fast he spins to his targets, and his chances to go
                    // on to a neighbour.
                    Set(executor, "m_spinFVX", Template<ParticleSystem>(((Component)executor).gameObject, "Spin"));
                    Set(executor, "m_repeatChance", new[] { 50f, 25f });
                    Set(executor, "m_maxSpeed", 12f);
                    Set(executor, "m_maxRotationSpeed", 0.3f);
                    Set(executor, "m_speedAcc", 0.2f);
                    Set(executor, "m_rotationAcc", 0.2f);
                }
            }
            else if (executor is BmoRangedAbility)
            {
                // His blaster (his game changer), shown as he fires its shot from its barrel, its
                // flash and hit.
                bool ice = executor is BmoGameChanger;
                GameObject weapon = Prefab(((Component)executor).gameObject, ice ? "GameChanger" : "Blaster");
                weapon.SetActive(false);
                Set(executor, "m_weapon", weapon);
                Set(executor, "m_barrel", Part(weapon, "Barrel"));
                Set(executor, "m_bulet", Template<ATProjectile>(weapon, "Shot"));
                Set(executor, "m_muzzleFlash", ice ? VFXPool.ObjectType.IceFlash : VFXPool.ObjectType.ElectroFlash);
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = ice ? VFXPool.ObjectType.IceHit : VFXPool.ObjectType.ElectroHit });
            }
            else if (executor is BmoShock)
            {
                Set(executor, "m_staggerDelay", 0.2f);
                Set(executor, "m_castVFX", VFXPool.ObjectType.ElectroFlash);
            }
            else if (executor is BmoJingleExe)
            {
                // His tape, his lights and the effect each hero may get from the jingle.
                GameObject go = ((Component)executor).gameObject;
                Set(executor, "m_tape", Prefab(go, "Tape"));
                GameObject lights = Prefab(go, "Lights");
                Set(executor, "m_lights", lights);
                foreach (string light in new[] { "m_red", "m_green", "m_blue" })
                    Set(executor, light, Build<Light>(light.Substring(2), lights.transform, l => { }));
                Set(executor, "m_flashSpeed", 8f);
                Set(executor, "m_listToChooseRandomEffect", new[] { ItemEffectType.AgilityBuff, ItemEffectType.BasicAttackBuff, ItemEffectType.SpecialAttackBuff });
            }
            else if (executor is FinnsBillysGauntlet)
            {
                // The gauntlet's power ball, its beam and the beam's impact.
                GameObject go = ((Component)executor).gameObject;
                foreach (string vfx in new[] { "m_powerBallVFX", "m_beamVFX", "m_impactVFX" })
                    Set(executor, vfx, Prefab(go, vfx.Substring(2)));
            }
            else if (executor is MarcelineBasicAbility)
            {
                // Her strike where she stands, as herself and as the wolf.
                var settings = new AbilitySettings { approachCurve = new AnimationCurve(), returnCurve = new AnimationCurve() };
                Set(executor, "m_settings", settings);
                Set(executor, "m_wolfsettings", settings);
                Set(executor, "m_pawnInfo", pawn.GetComponent<MarcelinePawnInfo>());
            }
            else if (executor is BasicAbility)
            {
                // A strike where it stands; Marceline's pyro with its flame and trail; Finn's
                // sword he swaps for, beside his own in his hand; strikes that may repeat.
                Set(executor, "m_settings", new AbilitySettings { approachCurve = new AnimationCurve(), returnCurve = new AnimationCurve() });
                if (executor is FinnsAbility)
                {
                    ATPlayerPawn finn = pawn.GetComponent<ATPlayerPawn>();
                    if (finn.weaponTransform == null)
                    {
                        finn.weaponTransform = Part(pawn, "Hand");
                        finn.weapon = Prefab(finn.weaponTransform.gameObject, "Sword");
                        Go(Template<ATWeapon>(finn.weaponTransform.gameObject, "RighteousSword")).SetActive(false);
                    }
                    Set(executor, "m_weapon", finn.weaponTransform.GetComponentInChildren<ATWeapon>(true));
                }
                if (executor is SpeedyAbility) Set(executor, "m_repeatChance", new[] { 50f, 25f });
                if (executor is MarcelinePyro)
                    foreach (string vfx in new[] { "m_flameVFX", "m_flameTrail" })
                        Set(executor, vfx, Prefab(((Component)executor).gameObject, vfx.Substring(2)));
            }
            else if (executor is MarcelineWolfForm)
            {
                // Her two models, avatars and necks, and the puff as she turns.
                GameObject go = ((Component)executor).gameObject;
                Set(executor, "m_pawnInfo", pawn.GetComponent<MarcelinePawnInfo>());
                Set(executor, "m_basicAttack", go.GetComponent<MarcelineBasicAbility>());
                Set(executor, "m_animator", pawn.GetComponent<Animator>());
                Set(executor, "m_avatar", new Avatar());
                Set(executor, "m_wolfAvatar", new Avatar());
                Set(executor, "m_mesh", Prefab(go, "Marceline"));
                GameObject wolf = Prefab(go, "Wolf");
                wolf.SetActive(false);
                Set(executor, "m_wolfMesh", wolf);
                Set(executor, "m_neck", pawn.transform.Find("Neck"));
                Set(executor, "m_wolfNeck", Part(wolf, "Neck"));
                Set(executor, "m_transformationVFX", Prefab(go, "Transformation").AddComponent<ATVFXObject>());
            }
            if (executor is JakesSteamroller || executor is BmoJingleExe || executor is MarcelineWolfForm || executor is FinnsBillysGauntlet)
            {
                // The super ability's camera, which it turns off as it ends.
                var camera = Build<Cinemachine.CinemachineVirtualCamera>("SuperAbilityCamera", ((Component)executor).transform, c => { });
                Set(executor, "m_camera", camera);
                Set(executor, "m_cameraAnimator", ((Component)camera).gameObject.AddComponent<Animator>());
            }
            else if (executor is FireGiantUltimate)
            {
                // The lights each charge turns on, the beam with its flash and materials, and the
                // impact it makes where it hits.
                GameObject go = ((Component)executor).gameObject;
                foreach (string lights in new[] { "m_middleLights", "m_topLights" })
                    Set(executor, lights, Template<SkinnedMeshRenderer>(go, lights.Substring(2)));
                Set(executor, "m_muzzleFlash", Template<ParticleSystem>(go, "MuzzleFlash"));
                Set(executor, "m_beam", Prefab(go, "Beam"));
                Set(executor, "m_impactPrefab", Template<ParticleSystem>(go, "Impact"));
                Set(executor, "m_beamMaterial", new Material());
                Set(executor, "m_beamExtMaterial", new Material());
            }
            else if (executor is MotherVarmintEggLaunchAbility)
            {
                // Her tail, where the eggs leave from.
                Set(executor, "m_tail", Part(pawn, "Tail"));
            }
            else if (executor is MotherVarmintHealthRegen)
            {
                // Her healing's effect.
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.Heal });
            }
            else if (executor is GumbaltSummonAbility)
            {
                foreach (string vfx in new[] { "m_summonningVFX", "m_summonnVFX1", "m_summonnVFX2" })
                    Set(executor, vfx, Prefab(((Component)executor).gameObject, vfx.Substring(2)));
            }
            else if (executor is GumbaltBasicAbillity)
            {
                // His blaster's barrel, and the hit of its first element.
                Set(executor, "m_barrel", Part(pawn, "Barrel"));
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.ElectroHit });
            }
            else if (executor is GumbaldBunkEffectMaker)
            {
                Set(executor, "m_debufVFX", Prefab(((Component)executor).gameObject, "DebufVFX"));
            }
            else if (executor is BananaGuardMagicSpear)
            {
                // The spear's ice magic, with its effect and hit.
                Set(executor, "m_iceEffectSettings", new MagicSpearEffectSettings { damageVfx = VFXPool.ObjectType.IceHit, weaponEffect = Template<ParticleSystem>(((Component)executor).gameObject, "IceSpear") });
            }
            else if (executor is FireGiantAbility)
            {
                // His hand, where the fireball leaves from in an arc, and its hit.
                Set(executor, "m_barrel", Part(pawn, "Hand"));
                Set(executor, "m_angle", 30f);
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.FireHit });
            }
            else if (executor is VarmintSwarm)
            {
                // Its bites' chances, and the wait before it ends, as the others come up.
                Set(executor, "m_repeatChance", new[] { 1f, 0.6f, 0.3f });
                Set(executor, "m_executeActionDelay", new Vector2(0f, 1.5f));
            }
            else if (executor is BananaGuardAngrySwipe)
            {
                // The cameras of his charging turn and of his strike, which does not repeat.
                Set(executor, "m_repeatChance", new float[0]);
                Set(executor, "m_chargingCamera", Build<Cinemachine.CinemachineVirtualCamera>("ChargingCamera", ((Component)executor).transform, c => { }));
                Set(executor, "m_camera", Build<Cinemachine.CinemachineVirtualCamera>("SwipeCamera", ((Component)executor).transform, c => { }));
            }
            else if (executor is FlameGuardFireUp)
            {
                // The flames of each stage, from none to three, which hide as they wake until it
                // shows them.
                Set(executor, "m_effects", Many(4, i =>
                {
                    ATVFXObject flames = Template<ATVFXObject>(((Component)executor).gameObject, "Stage" + i);
                    Go(flames).AddComponent<ParticleSystem>();
                    return new EffectSettings { hitVfx = flames };
                }).ToArray());
            }
            else if (executor is FlameGuardFireCannon)
            {
                // The cannon's barrel, where its shots leave from, and the fire of its hit.
                Set(executor, "m_barrel", Part(pawn, "Barrel"));
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.FireHit });
            }
            else if (executor is FernVineRush)
            {
                // His vines, one facing each hero's spot.
                Set(executor, "m_nipples", Many(4, i => Part(pawn, "Vine" + i)).ToArray());
            }
            else if (executor is FernSpores)
            {
                // Each kind of spore with its cloud.
                foreach (string spore in new[] { "m_moonSpore", "m_bloomDust", "m_mouldySprinkle" })
                    Set(executor, spore, new EffectSettings { hitVfx = Template<ATVFXObject>(((Component)executor).gameObject, spore.Substring(2)) });
            }
            else if (executor is FernSolarSap)
            {
                // The glow while he drains, and the burst as he stops.
                foreach (string vfx in new[] { "m_solarSapVFXLoop", "m_solarSapVFX" })
                {
                    GameObject glow = Prefab(((Component)executor).gameObject, vfx.Substring(2));
                    glow.SetActive(false);
                    Set(executor, vfx, glow);
                }
            }
            else if (executor is GnomeBasicAbility)
            {
                // His strike with the knife.
                Set(executor, "m_knifeEffectSettigns", new EffectSettings());
            }
            else if (executor is BattleCubeJinxShot)
            {
                // Its sides, one lit for each shot, the barrel its shots leave from, and their hit.
                Set(executor, "m_meshes", Many(4, i => Template<SkinnedMeshRenderer>(pawn, "Side" + i)).ToArray());
                Set(executor, "m_barrel", Part(pawn, "Barrel"));
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.JinxHit });
            }
            else if (executor is ThrowWeaponAbility)
            {
                // A weapon of the general pool's, a new one at random each time, held in his hand
                // and thrown in an arc; his strike needs one in hand.
                Set(executor, "m_weaponType", GeneralPool.ObjectType.None);
                Set(executor, "m_barrel", Part(pawn, "Hand"));
                Set(executor, "m_angle", 30f);
                Set(executor, "m_scaleUpSpeed", 0.2f);
                Set(executor, "m_effectSettings", new EffectSettings { damageVfx = VFXPool.ObjectType.BasicHit });
                Set(((Component)executor).GetComponent<PirateBasicAbility>(), "m_ability1", executor);
            }
        }

        // Jake's dogerang: thrown, it flies by a spline through its points past his targets and
        // back to its end, and hurts each it collides with (its body makes his actions' object
        // hear of its collisions).
        static void DogerangParts(ActionExecutor executor)
        {
            GameObject go = ((Component)executor).gameObject;
            go.AddComponent<Rigidbody>();
            GameObject dogerang = Prefab(go, "Dogerang");
            dogerang.AddComponent<SphereCollider>().radius = 1.5f;
            dogerang.AddComponent<SplineController>();
            dogerang.AddComponent<SplineInterpolator>();
            dogerang.SetActive(false);
            Set(executor, "m_dogerang", dogerang);
            Set(executor, "m_dogerangMesh", Prefab(go, "DogerangMesh"));
            Set(executor, "m_animator", dogerang.AddComponent<Animator>());
            Set(executor, "m_splinePoints", Many(6, i => Part(go, "SplinePoint" + i)).ToArray());
            Set(executor, "m_endPosition", Part(go, "DogerangEnd"));
            Set(executor, "m_dogerangRadius", 0.5f);
            Set(executor, "m_rotationAngle", 45f);
        }

        // The dialog box of the in-game UI with its text fields, portraits and animator, whose
        // open clip starts the line's typing.
        public static DialogUI DialogBox()
        {
            return Build<DialogUI>("DialogUI", ui =>
            {
                GameObject go = ((Component)ui).gameObject;
                Set(ui, "m_name", Template<TextMeshProUGUI>(go, "Name"));
                Set(ui, "m_dialogText", Template<TextMeshProUGUI>(go, "Text"));
                Set(ui, "m_tutorialText", Template<TextMeshProUGUI>(go, "Tutorial"));
                Set(ui, "m_portrait", Template<Image>(go, "Portrait"));
                Set(ui, "m_portraitBG", Template<Image>(go, "PortraitBG"));
                Set(ui, "m_title", Template<Image>(go, "Title"));
                Set(ui, "m_portraitContainer", Template<Transform>(go, "PortraitContainer").gameObject);
                Set(ui, "m_animator", go.AddComponent<Animator>());
                go.AddComponent<DialogClips>();
                Set(ui, "m_potraitNames", new List<string> { "Finn" });
                Set(ui, "m_potraitSprites", new List<Sprite> { new Sprite() });
                Set(ui, "m_potraitBGColors", new List<Color> { Color.white });
            });
        }

        // The dialog box's open clip: as it shows, its state's end (WriteLineBehaviour) has the
        // line typed.
        public class DialogClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("Visible", false, new[] { 0.3f }, new string[1], new object[1], typeof(WriteLineBehaviour)),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The transition controller of the world, with its HUD prefab (background, image, text and
        // the clips that end a transition) and the interrogation's transition.
        public static TransitionController Transitions(GameObject prefabs)
        {
            return Build<TransitionController>("TransitionController", t =>
            {
                TransitionHUD hud = Template<TransitionHUD>(prefabs, "TransitionHUD");
                GameObject go = Go(hud);
                go.AddComponent<Animator>();
                go.AddComponent<TransitionClips>();
                Set(hud, "m_background", go.AddComponent<Image>());
                go.AddComponent<ShaderPropertyAnimator>();
                Set(hud, "m_image", Template<Image>(go, "Image"));
                Set(hud, "m_text", Template<TextMeshProUGUI>(go, "Text"));
                Set(t, "m_transitionPrefab", go);
                Set(t, "m_configurations", new List<TransitionConfiguration>
                {
                    new TransitionConfiguration { transitionType = TransitionController.TransitionType.Interrogation, text = "TID_Transition_Interrogation", delay = 0.2f },
                });
            });
        }

        // The transition's clips: the interrogation's reaches its idle point, where the
        // interrogation starts, and the return gives the controls back.
        public class TransitionClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Play("Interrogation", true, new[] { 0.5f }, new[] { "HandleAnimationEvent" }, new object[] { "Idle" }),
                Play("Return", true, new[] { 0.5f }, new[] { "HandleAnimationEvent" }, new object[] { "EnableControls" }),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The interrogation's HUD that a level's interrogation controller shows: the wheel with its
        // arrow, banner (on a panel), hero image groups and images.
        public static InterrogationHUD InterrogationHUDPrefab(GameObject prefabs)
        {
            InterrogationHUD hud = Template<InterrogationHUD>(prefabs, "InterrogationHUD");
            InterrogationWheel wheel = Template<InterrogationWheel>(Go(hud), "Wheel");
            GameObject go = Go(wheel);
            Set(wheel, "m_arrow", Prefab(go, "Arrow").transform);
            Set(wheel, "m_animator", go.AddComponent<Animator>());
            Set(wheel, "m_banner", Template<TextMeshProUGUI>(Prefab(go, "BannerPanel"), "Banner"));
            Set(wheel, "m_jakeImageGroup", Prefab(go, "Jake"));
            Set(wheel, "m_finnImageGroup", Prefab(go, "Finn"));
            foreach (string image in new[] { "JakeGoodImage", "FinnBadImage", "JakeBadImage", "FinnGoodImage" })
                Set(wheel, image, Template<Image>(go, image));
            Set(hud, "m_wheel", wheel);
            return hud;
        }

        // An interrogation's result screen, with its animators, texts and banner images, and its
        // clips: shown, it takes the player's answer; hidden, it pays out or retries.
        public static InterrogationResult InterrogationResult(Transform canvas)
        {
            return Build<InterrogationResult>("InterrogationResult", canvas, r =>
            {
                GameObject go = Go(r);
                Set(r, "m_resultInterrogationAnimator", go.AddComponent<Animator>());
                go.AddComponent<ResultClips>();
                foreach (string wrapper in new[] { "m_doshAnimator", "m_itemAnimator" })
                    Set(r, wrapper, Template<AnimatorWrapper>(go, wrapper));
                Set(r, "m_encounterResultAnimator", Template<Animator>(go, "Encounter"));
                foreach (string text in new[] { "m_doshText", "m_xPText", "m_itemText", "m_encounterResult" })
                    Set(r, text, Template<TextMeshProUGUI>(go, text));
                // The input bar shows A to continue and X (input action 2) to retry.
                Set(r, "m_continueAction", Action(0, 0));
                Set(r, "m_retryAction", Action(2, 0));
                foreach (string image in new[] { "m_ItemImage", "m_victoryLayer0Image", "m_victoryLayer1Image", "m_defeatLayer0Image", "m_defeatLayer1Image" })
                    Set(r, image, Template<Image>(go, image));
                foreach (string sprites in new[] { "m_victoryImages_ENG", "m_defeatImages_ENG" })
                    Set(r, sprites, new[] { new Sprite(), new Sprite() });
            });
        }

        // The result screen's clips: its shown state lasts while it is visible, and the hide that
        // follows ends it.
        public class ResultClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Hold("Visible", typeof(InterrogationResultShowingBehaviour), typeof(InterrogationResultHidingBehaviour)),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The in-game UI of the world (exploration HUD, cursor, input bar, subtitles, loading ticker,
        // autosave icon, the interrogation's result screen and the letterbox under the canvas), with
        // the dialog box and the transition controller it reaches.
        public static InGameUI InGameUI(GameObject prefabs, Transform canvas)
        {
            DialogBox();
            Transitions(prefabs);
            Portraits();
            InterrogationResult(canvas);
            LetterBox(canvas);
            return Build<InGameUI>("InGameUI", ui =>
            {
                Set(ui, "m_inputBarPrefab", InputBarPrefab(prefabs));
                Set(ui, "m_inputBarLocator", canvas);
                Set(ui, "m_explorationHUDPrefab", ExplorationHUDPrefab(prefabs));
                Set(ui, "m_explorationHUDLocator", canvas);
                // The map's cursor starts in the screen's middle; its rays pass it by.
                MenuCursor cursor = Template<MenuCursor>(prefabs, "Cursor");
                Go(cursor).layer = LayerMask.NameToLayer("Ignore Raycast");
                Go(cursor).transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
                Set(ui, "m_cursorPrefab", cursor);
                Set(ui, "m_cursorLocator", canvas);
                Set(ui, "m_subtitlesUI", Subtitles(canvas));
                Set(ui, "m_loadingTicker", Build<LoadingTicker>("LoadingTicker", canvas, t =>
                {
                    t.gameObject.AddComponent<MenuClips>();
                    Set(t, "m_animator", t.gameObject.AddComponent<AnimatorWrapper>());
                }));
                Set(ui, "m_autosaveIcon", Build<AutoSaveIcon>("AutosaveIcon", canvas, a =>
                {
                    a.gameObject.AddComponent<OnceClip>();
                    Set(a, "m_animator", a.gameObject.AddComponent<AnimatorWrapper>());
                }));
            });
        }

        // The letterbox's bars under the canvas, shown while a point of interest's camera asks for
        // them; their clip's Active follows Visible.
        public static LetterBox LetterBox(Transform canvas)
        {
            return Build<LetterBox>("LetterBox", canvas, l =>
            {
                l.gameObject.AddComponent<MenuClips>();
                l.gameObject.AddComponent<AnimatorWrapper>();
            });
        }

        // The portraits of each hero, one a portrait kind.
        public static PortraitIcons Portraits()
        {
            return Build<PortraitIcons>("PortraitIcons", p =>
            {
                var sprites = new List<Sprite>();
                foreach (PortraitIcons.PortraitIconTypes t in Enum.GetValues(typeof(PortraitIcons.PortraitIconTypes)))
                    sprites.Add(new Sprite());
                Set(p, "finnIcons", sprites);
                Set(p, "jakeIcons", sprites);
                Set(p, "bmoIcons", sprites);
                Set(p, "marcelineIcons", sprites);
            });
        }

        // The exploration HUD: party portraits, compass, main and side objective, discovery banner, the
        // dosh counter and the loot rewards, prompt.
        static ExplorationHUD ExplorationHUDPrefab(GameObject prefabs)
        {
            ExplorationHUD hud = Template<ExplorationHUD>(prefabs, "ExplorationHUD");
            GameObject go = ((Component)hud).gameObject;
            HUDCharacterSelection characters = Template<HUDCharacterSelection>(go, "Characters");
            ((Component)characters).gameObject.AddComponent<Animator>();
            // An icon a hero: the party wheel shows up to four.
            var icons = new HUDCharacterIcon[4];
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i] = Template<HUDCharacterIcon>(((Component)characters).gameObject, "Icon" + i);
                icons[i].gameObject.AddComponent<Animator>();
                Set(icons[i], "m_portrait", Template<Image>(icons[i].gameObject, "Portrait"));
                Set(icons[i], "m_portraitBG", Template<Image>(icons[i].gameObject, "PortraitBG"));
                Set(icons[i], "m_abilityGlow", Prefab(icons[i].gameObject, "Glow"));
            }
            Set(characters, "m_characterIcons", icons);
            Set(characters, "m_planksAnimator", Template<Animator>(go, "Planks"));
            Set(characters, "m_buttonsAnimator", Template<Animator>(go, "Buttons"));
            HUDCompass compass = Template<HUDCompass>(go, "Compass");
            Set(compass, "m_animator", ((Component)compass).gameObject.GetComponent<Animator>());
            Set(compass, "m_compassMain", Template<Image>(((Component)compass).gameObject, "Strip"));
            Set(compass, "m_compassIcon", CompassIconPrefab(prefabs));
            ((Component)compass).gameObject.AddComponent<CompassClips>();
            // Saved hidden: ShowHUD turns it on in game, when it finds the camera it turns with.
            ((Component)compass).gameObject.SetActive(false);
            Prompt prompt = Template<Prompt>(go, "Prompt");
            Set(prompt, "m_animator", ((Component)prompt).gameObject.AddComponent<AnimatorWrapper>());
            Set(prompt, "m_text", Text(((Component)prompt).gameObject, "Text"));
            Set(prompt, "m_buttonText", Template<TextMeshProUGUI>(((Component)prompt).gameObject, "ButtonText"));
            // The action button is Confirm (A) and the ability button ActionX (X), as Resources/Buttons/ATInputActionsDB lists them.
            Set(prompt, "m_buttonDefinitions", new List<Prompt.PromptButtonAction>
            {
                new Prompt.PromptButtonAction { button = Prompt.Button.Action, actionTagIndex = new InputActionTagIndex { value = 0 } },
                new Prompt.PromptButtonAction { button = Prompt.Button.Ability, actionTagIndex = new InputActionTagIndex { value = 2 } },
            });
            DiscoveryBanner(go);
            DoshCounter(go);
            LootRewards(prefabs, go);
            Set(hud, "m_characterSelection", characters);
            Set(hud, "m_compass", compass);
            Set(hud, "m_objective", Objective(go, "Objective"));
            Set(hud, "m_objectiveSecondary", Objective(go, "SideObjective"));
            Set(hud, "m_interactionPrompt", prompt);
            return hud;
        }

        // The compass's clips: while it is shown, its idle state (HUDCompassBehaviorState) has it
        // turn with the camera and place its icons.
        public class CompassClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Hold("Visible", typeof(HUDCompassBehaviorState)),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The boat's cannon's clips: while it is shown (Enabled), its state (BoatTurretAnimationBehaviour)
        // has the cannon take the attack button.
        public class TurretClips : EventClips
        {
            static readonly Clip[] s_clips =
            {
                Hold("Enabled", typeof(BoatTurretAnimationBehaviour)),
            };

            protected override Clip[] clips
            {
                get { return s_clips; }
            }
        }

        // The icon the compass marks a quest or waypoint with: its image, and its distance in two texts.
        static GameObject CompassIconPrefab(GameObject prefabs)
        {
            HUDCompassIcon icon = Template<HUDCompassIcon>(prefabs, "CompassIcon");
            GameObject go = ((Component)icon).gameObject;
            Template<Image>(go, "Icon");
            GameObject distance = Prefab(go, "Distance");
            Set(icon, "m_distance", distance);
            Set(icon, "m_distanceTextItem", Template<TextMeshProUGUI>(distance, "Text"));
            Set(icon, "m_distanceTextOutlineItem", Template<TextMeshProUGUI>(distance, "Outline"));
            return go;
        }

        // The banner naming a region the boat sails into, with its art left and right.
        static HUDDiscoveryBanner DiscoveryBanner(GameObject parent)
        {
            HUDDiscoveryBanner banner = Template<HUDDiscoveryBanner>(parent, "DiscoveryBanner");
            GameObject go = ((Component)banner).gameObject;
            Set(banner, "m_localizable", Text(go.transform, "Name"));
            Set(banner, "m_bannerLeft", Template<Image>(go, "Left"));
            Set(banner, "m_bannerRight", Template<Image>(go, "Right"));
            go.AddComponent<BannerClips>();
            return banner;
        }

        // The banner's clip: shown (Visible), it stays on screen four seconds, then hides (Active off).
        public class BannerClips : MonoBehaviour
        {
            static readonly int Visible = Animator.StringToHash("Visible");
            static readonly int Active = Animator.StringToHash("Active");

            float m_played;

            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (!animator.GetBool(Visible)) return;
                if (!animator.GetBool(Active))
                {
                    animator.SetBool(Active, true);
                    m_played = 0f;
                }
                m_played += Time.unscaledDeltaTime;
                if (m_played < 4f) return;
                animator.SetBool(Visible, false);
                animator.SetBool(Active, false);
            }
        }

        // The dosh counter: the total (in two texts) and what a pickup paid, with its clip.
        static HUDDoshContainer DoshCounter(GameObject parent)
        {
            HUDDoshContainer dosh = Template<HUDDoshContainer>(parent, "Dosh");
            GameObject go = ((Component)dosh).gameObject;
            go.AddComponent<AnimatorWrapper>();
            go.AddComponent<DoshClips>();
            foreach (string text in new[] { "m_DoshAmountTextItem", "m_DoshAmountTextOutlineItem", "m_DoshCollectedTextItem" })
                Set(dosh, text, Template<TextMeshProUGUI>(go, text));
            return dosh;
        }

        // The dosh counter's clip: shown (Visible), it plays a pickup, its state's enter and exit a
        // second apart, again for each more pickup queued (ShowMore), then hides (Active off).
        public class DoshClips : MonoBehaviour
        {
            static readonly int Visible = Animator.StringToHash("Visible");
            static readonly int Active = Animator.StringToHash("Active");
            static readonly int ShowMore = Animator.StringToHash("ShowMore");

            float m_played = -1f;

            void Update()
            {
                Animator animator = GetComponent<Animator>();
                if (!animator.GetBool(Visible)) return;
                if (m_played < 0f)
                {
                    animator.SetBool(Active, true);
                    SendMessage("OnDoshCollectedStateEnter");
                    m_played = 0f;
                }
                m_played += Time.unscaledDeltaTime;
                if (m_played < 1f) return;
                SendMessage("OnDoshCollectedStateExit");
                m_played = -1f;
                if (animator.GetBool(ShowMore))
                {
                    animator.ResetTrigger(ShowMore);
                    return;
                }
                animator.SetBool(Visible, false);
                animator.SetBool(Active, false);
            }
        }

        // The loot rewards: a layout for one, two and three rewards (hidden), with an anchor for each
        // reward in it (six in all), and the reward's prefab: its icons, title and tags, each kind's
        // blank icon, and its animator.
        static HUDLootRewardContainer LootRewards(GameObject prefabs, GameObject parent)
        {
            HUDLootRewardContainer loot = Template<HUDLootRewardContainer>(parent, "LootRewards");
            GameObject go = ((Component)loot).gameObject;
            var configs = new List<GameObject>();
            var anchors = new List<Transform>();
            for (int count = 1; count <= 3; count++)
            {
                GameObject config = Prefab(go, "Rewards" + count);
                config.SetActive(false);
                configs.Add(config);
                for (int i = 0; i < count; i++) anchors.Add(Prefab(config, "Anchor" + i).transform);
            }
            Set(loot, "m_itemConfigs", configs);
            Set(loot, "m_itemAnchors", anchors);

            HUDLootItem item = Template<HUDLootItem>(prefabs, "LootItem");
            GameObject itemGo = ((Component)item).gameObject;
            itemGo.AddComponent<Animator>();
            Set(item, "m_icon", Template<Image>(itemGo, "Icon"));
            Set(item, "m_characterIcon", Template<Image>(itemGo, "CharacterIcon"));
            Set(item, "m_title", Text(itemGo, "Title"));
            Set(item, "m_genericTag", Template<TextMeshProUGUI>(itemGo, "GenericTag"));
            Set(item, "m_itemTag", Text(itemGo.transform, "ItemTag"));
            Set(item, "m_abilityTag", Text(itemGo.transform, "AbilityTag"));
            Set(item, "m_backgroundsToTint", new List<Image>());
            foreach (string icon in new[] { "m_marcelineUnlockIcon", "m_BMOUnlockIcon", "m_finnAbilityIcon", "m_jakeAbilityIcon", "m_marcelineAbilityIcon", "m_BMOAbilityIcon", "m_doshIcon", "m_APIcon" })
                Set(item, icon, new Sprite());
            Set(loot, "m_HUDLootItemPrefab", itemGo);
            return loot;
        }

        static HUDObjective Objective(GameObject parent, string name)
        {
            HUDObjective objective = Template<HUDObjective>(parent, name);
            Set(objective, "m_animator", ((Component)objective).gameObject.AddComponent<Animator>());
            Set(objective, "m_name", Template<TextMeshProUGUI>(((Component)objective).gameObject, "Name"));
            Set(objective, "m_requirements", Template<TextMeshProUGUI>(((Component)objective).gameObject, "Requirements"));
            return objective;
        }
    }
}
