/*
 * Game-wide vocabulary: play states and their change callback, settings toggles, pause menu and
 * dialog values, rewards, hero stat data, training input, regions, map markers, passengers,
 * footstep surfaces and spot light setup. Structs marked Serializable are plain data that Unity
 * can store and show in the inspector. The delegates carry state changes, teleports, island
 * selection and marker pointer events by unique id.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public enum InGameState
    {
        None,
        Exploration,
        Boat,
        Battle,
        Interrogation,
        Training
    }

    /// <summary>
    /// Receives the new state first and the state being left second.
    /// </summary>
    public delegate void GameStateHandler(InGameState newState, InGameState oldState);
    public delegate void PlayerConfigInitializedHandler();
    public delegate void PlayerTeleportingHandler(ATPlayerController playerController);

    /// <summary>
    /// The gameObject property matches the one every Unity Component has, so a MonoBehaviour
    /// implements this interface without extra code; internal limits it to this assembly.
    /// </summary>
    internal interface IATPointerEventsReceiver
    {
        GameObject gameObject { get; }
    }

    public enum CutsceneType
    {
        PressStart,
        Intro,
        Ending
    }

    /// <summary>
    /// Off is 0 and On is 1 in all four setting enums, so an integer cast gives 0 or 1 and an
    /// unassigned field is Off.
    /// </summary>
    public enum FullScreenSetting
    {
        Off,
        On
    }

    public enum InvertYAxisSetting
    {
        Off,
        On
    }

    public enum SubtitlesSetting
    {
        Off,
        On
    }

    public enum VSyncSetting
    {
        Off,
        On
    }

    /// <summary>
    /// Undefined is last at 2, so an unassigned result reads as Yes (0), not Undefined.
    /// </summary>
    public enum SystemDialogResult
    {
        Yes,
        No,
        Undefined
    }

    public enum PauseMenuPageType
    {
        Left,
        Right,
        Double
    }

    public enum PauseMenuTab
    {
        Main,
        Inventory,
        Heroes,
        Options
    }

    public enum OnPauseContainerClosedAction
    {
        Unpause,
        LeavePaused
    }

    public enum RewardType
    {
        Money,
        APBarIncrease,
        Item,
        Achievement,
        Ability,
        PlayerUnlock
    }

    public struct HeroStat
    {
        public int level;
        public int currentValue;
        public int nextValue;
        public int startingValue;
        public int maxValue;
        public int doshCost;
        public float currentPower;
        public float currentPower2;
        public float currentPower3;
        public float currentPowerUnscaled;
        public float currentPowerUnscaled2;
        public float currentPowerUnscaled3;
    }

    public enum TrainingType
    {
        None,
        Stats,
        Abilities
    }

    /// <summary>
    /// The ref parameters let an implementation read and overwrite the caller's button id and angle
    /// in place.
    /// </summary>
    public interface ITrainingInput
    {
        TrainingType GetMenuType();
        void InputAssessor(ref int buttonID);
        void AngleAssessor(ref float angle);
    }

    /// <summary>
    /// Values start at 1, so 0, the value of an unassigned field, has no name.
    /// </summary>
    public enum UpgradeInterval
    {
        Sub_1 = 1,
        Sub_2 = 2,
        Sub_3 = 3,
    }

    public enum UpgradeType
    {
        Ability1,
        Ability2,
        Ability3,
        None
    }

    public enum GameRegion
    {
        Ocean,
        IceKingdom,
        CandyKingdom,
        EvilForest,
        FireKingdom,
        FirebreakIsland,
        MatchbookIsland,
        Badlands,
        GelatoIsland,
        MushroomIsland,
        PrismoRoom,
        Grasslands
    }

    [Serializable]
    public struct GameRegionBannerEntry
    {
        public GameRegion regionType;
        public Sprite bannerLeft;
        public Sprite bannerRight;
    }

    public delegate void MapIslandSelectedHandler(GameRegion islandType);
    public delegate void MarkerPointerClickHandler(string trackedObjUniqueId);
    public delegate void MarkerPointerEnterHandler(string trackedObjUniqueId);
    public delegate void MarkerPointerExitHandler(string trackedObjUniqueId);

    /// <summary>
    /// Twenty marker kinds run from Finn = 0 to SidequestInactive = 19; SidequestInactive sits
    /// apart from the other sidequest members, and because values are implicit, a member inserted
    /// mid-list shifts all that follow.
    /// </summary>
    [Serializable]
    public enum ObjectMarkerType
    {
        Finn,
        Jake,
        Marceline,
        BMO,
        Boat,
        Objective,
        SidequestNew,
        SidequestActive,
        FlamePrincess,
        PrincessBubblegum,
        TreasureChest,
        Portal,
        Shop,
        PirateLookout,
        LockedDoor,
        Dock,
        CustomWaypoint,
        AbilityNeeded,
        UseAbility,
        SidequestInactive
    }

    [Serializable]
    public enum ObjectTrackingPhase
    {
        Always,
        ExplorationOnly,
        BoatOnly
    }

    [Serializable]
    public struct MapObjectMarkerDef
    {
        public ObjectMarkerType markerType;
        public MapObjectMarker markerPrefab;
        public Sprite iconSprite;
        public string iconName;
        public string highlightSoundEvent;
    }

    public enum PassengerType
    {
        CandyKid,
        Penguin
    }

    /// <summary>
    /// CandyKid_1 is 0, so CandyKid_n has value n - 1; for example, CandyKid_10 is 9 and Penguin is
    /// 10.
    /// </summary>
    public enum SubPassengerType
    {
        CandyKid_1,
        CandyKid_2,
        CandyKid_3,
        CandyKid_4,
        CandyKid_5,
        CandyKid_6,
        CandyKid_7,
        CandyKid_8,
        CandyKid_9,
        CandyKid_10,
        Penguin
    }

    public enum FootstepEventType
    {
        Walk,
        Run,
        Jump,
        LandSoft,
        LandHard,
        Roll,
        BodyFallSoft,
        BodyFallHard,
        Climb,
        Crawl
    }

    /// <summary>
    /// Explicit values keep the surfaces at 0 to 23 with no gap and None at -1; since Ice is 0, an
    /// unassigned field reads as Ice, not None.
    /// </summary>
    public enum StepSurfacesEnum
    {
        None = -1,
        Ice = 0,
        Snow = 1,
        CandyGrass = 2,
        Wood = 3,
        Grass = 4,
        Sand = 5,
        Dirt = 6,
        Stone = 7,
        Swamp = 8,
        Water = 9,
        CandyPath = 10,
        ChocoGround = 11,
        FireGround = 12,
        FirePath = 13,
        FireStonePath = 14,
        EvilForestGuts = 15,
        EvilForestGrass = 16,
        EvilForestMud = 17,
        MushroomIslandMushroom = 18,
        GelatoIslandGrass = 19,
        GelatoIslandSand = 20,
        Metal = 21,
        EvilForestStone = 22,
        Prismo = 23,
    }

    /// <summary>
    /// Range only limits the inspector slider, to 1-20 for range and 1-179 for spotAngle; values
    /// assigned in code are not clamped.
    /// </summary>
    [Serializable]
    public struct spotLightSetup
    {
        public Transform position;
        [Range(1f, 20f)]
        public float range;
        [Range(1f, 179f)]
        public float spotAngle;
        public Color color;
    }
}
