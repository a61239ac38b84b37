/*
 * Settings vocabulary for a particle system. The enums choose sources, sorting, colors,
 * transitions, manipulators, events, trails and threading, and three delegates define callbacks
 * for followers, event particles and trail points. The enums use implicit values from 0, so the
 * first member of each is what an unassigned field holds, and the order of members fixes their
 * integers.
 */
namespace ParticlePlayground
{
    public enum BRUSHDETAILC
    {
        Perfect,
        High,
        Medium,
        Low
    }

    public enum COLLISIONTYPEC
    {
        Physics3D,
        Physics2D
    }

    public enum COLORMETHOD
    {
        Lifetime,
        ParticleArray
    }

    public enum COLORSOURCEC
    {
        Source,
        LifetimeColor,
        LifetimeColors
    }

    public enum EVENTBROADCASTC
    {
        Target,
        EventListeners,
        Both
    }

    public enum EVENTINHERITANCEC
    {
        User,
        Particle,
        Source
    }

    public enum EVENTTYPEC
    {
        Birth,
        Death,
        Collision,
        Time
    }

    public enum FrameType
    {
        Start,
        Middle,
        End
    }

    /// <summary>
    /// Inherit takes value 0, so Linear, EaseIn and EaseOut are 1 to 3 here but 0 to 2 in
    /// TRANSITIONTYPEC; an integer cast between the two enums shifts each value by one.
    /// </summary>
    public enum INDIVIDUALTRANSITIONTYPEC
    {
        Inherit,
        Linear,
        EaseIn,
        EaseOut
    }

    public enum LERPTYPEC
    {
        PositionColor,
        Position,
        Color
    }

    public enum MANIPULATORPROPERTYTRANSITIONC
    {
        None,
        Lerp,
        Linear
    }

    /// <summary>
    /// Eighteen members run from None = 0 to Math = 17; Unity stores enum fields as their integer,
    /// so inserting a member mid-list changes which property type saved data maps to.
    /// </summary>
    public enum MANIPULATORPROPERTYTYPEC
    {
        None,
        Color,
        Velocity,
        AdditiveVelocity,
        Size,
        Target,
        Death,
        Attractor,
        Gravitational,
        Repellent,
        LifetimeColor,
        Vortex,
        MeshTarget,
        SkinnedMeshTarget,
        Turbulence,
        StateTarget,
        SplineTarget,
        Math
    }

    public enum MANIPULATORSHAPEC
    {
        Sphere,
        Box,
        Infinite
    }

    public enum MANIPULATORTYPEC
    {
        None,
        Attractor,
        AttractorGravitational,
        Repellent,
        Property,
        Combined,
        Vortex
    }

    public enum MASKSORTINGC
    {
        Linear,
        Reversed,
        Scrambled
    }

    public enum MATHMANIPULATORCLAMP
    {
        None,
        ClampInValue,
        ClampOutValue
    }

    public enum MATHMANIPULATORPROPERTY
    {
        Size,
        Rotation,
        Velocity,
        Position
    }

    public enum MATHMANIPULATORTYPE
    {
        Sin,
        Cos,
        Lerp,
        Add,
        Subtract
    }

    public enum MINMAXVECTOR3METHOD
    {
        Rectangular,
        RectangularLinear,
        Spherical,
        SphericalLinear
    }

    public enum NEARESTNEIGHBORORIGINMETHOD
    {
        SourcePoint,
        Vector3,
        Transform
    }

    public enum ONDONE
    {
        Inactivate,
        Destroy
    }

    public enum OVERFLOWMODEC
    {
        SourceTransform,
        World,
        SourcePoint
    }

    /// <summary>
    /// Each callback takes one object and returns nothing, so any method with that shape can be
    /// attached.
    /// </summary>
    public delegate void OnPlaygroundFollower(PlaygroundFollower follower);
    public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);
    public delegate void OnPlaygroundTrailPoint(PlaygroundEventTrailPoint trailPoint);

    public enum PIXELMODEC
    {
        Bilinear,
        Pixel32
    }

    /// <summary>
    /// Eight orderings run from Scrambled = 0 to Custom = 7; Scrambled, not Linear, is what an
    /// unassigned field holds.
    /// </summary>
    public enum SORTINGC
    {
        Scrambled,
        ScrambledLinear,
        Burst,
        Linear,
        Reversed,
        NearestNeighbor,
        NearestNeighborReversed,
        Custom
    }

    public enum SOURCEBIRTHMETHOD
    {
        BirthPositions,
        ParticlePositions
    }

    public enum SOURCEC
    {
        State,
        Transform,
        WorldObject,
        SkinnedWorldObject,
        Script,
        Paint,
        Projection,
        Spline
    }

    public enum SPLINETARGETMETHOD
    {
        SplineTime,
        ParticleTime
    }

    public enum ScaleMethod
    {
        Local,
        Lossy
    }

    public enum TARGETSORTINGC
    {
        Scrambled,
        Linear,
        Reversed
    }

    public enum TRANSITIONTYPEC
    {
        Linear,
        EaseIn,
        EaseOut
    }

    public enum TURBULENCETYPE
    {
        None,
        Simplex,
        Perlin
    }

    /// <summary>
    /// Four modes with NoThreads at 0; ThreadMethodComponent and ThreadMethodLocal reuse some of
    /// these names at other integers.
    /// </summary>
    public enum ThreadMethod
    {
        NoThreads,
        OnePerSystem,
        OneForAll,
        Automatic
    }

    /// <summary>
    /// OnePerSystem and OneForAll keep values 1 and 2 as in ThreadMethod, while
    /// InsideParticleCalculation takes 0 in place of NoThreads.
    /// </summary>
    public enum ThreadMethodComponent
    {
        InsideParticleCalculation,
        OnePerSystem,
        OneForAll
    }

    /// <summary>
    /// Inherit at 0 is what an unassigned field holds; NoThreads, OnePerSystem and OneForAll are 1
    /// to 3 here but 0 to 2 in ThreadMethod, so an integer cast between the two shifts each by one.
    /// </summary>
    public enum ThreadMethodLocal
    {
        Inherit,
        NoThreads,
        OnePerSystem,
        OneForAll
    }

    public enum ThreadPoolMethod
    {
        ThreadPool,
        PlaygroundPool
    }

    public enum TrackingMethod
    {
        ManipulatorId,
        ParticleId
    }

    public enum TrailColorMode
    {
        Lifetime,
        PointArray
    }

    public enum TrailRenderMode
    {
        Billboard,
        Horizontal,
        Vertical,
        CustomRenderScale
    }

    public enum TrailUvMode
    {
        Lifetime,
        PointArray
    }

    public enum VALUEMETHOD
    {
        Constant,
        RandomBetweenTwoValues
    }

    public enum VELOCITYBENDINGTYPEC
    {
        SourcePosition,
        ParticleDeltaPosition
    }
}
