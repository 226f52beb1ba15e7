/*
 * Gathers visual, camera and feel tuning into one lazily loaded ScriptableObject and exposes it
 * through static accessors. The values are grouped into serializable nested classes for curves,
 * player, camera, map, traveling, UI and transitions. Lookups by biome, water type and tag go
 * through dictionaries edited on the asset; string tags are converted to the Tags enum before the
 * lookup. Helpers match location ids to biomes and copy the tag list. Constant holders name input
 * axes, layer masks and layers, and the mask bits and layer indices must stay in step with each
 * other.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Derives from Odin's SerializedScriptableObject so that dictionaries such as postProcessTypes and
/// fxDestroyed can be saved, which Unity's own serializer does not do.
/// </summary>
[CreateAssetMenu(fileName = "FxData", menuName = "ScriptableObjects/FxData")]
public class FxData : SerializedScriptableObject
{
    /// <summary>
    /// Cached asset shared by all static accessors below. It is filled on the first Instance read
    /// from a Resources asset named FxData, and stays null, to be retried on the next read, if none
    /// is found.
    /// </summary>
    private static FxData instance = null;
    public static FxData Instance  { get {
        if (instance == null) instance = Resources.Load<FxData>("FxData");
        return instance;
    } }

    #region Internal class

    /// <summary>
    /// Destroyed and Damaged convert their tag text to this enum before the dictionary lookup, so
    /// the members are the keys those tag strings resolve to.
    /// </summary>
    public enum Tags 
    {
        Block,
        Collectible,
        Enemy,
        EnemyEmission,
        Player,
        PlayerEmission,
        Crystal,
        CrystalEmpty,
        PlayerEmissionSuper,
        CrystalLock,
        Boss,
        CrystalEmptyBoss,
        BulletBlocker,
        Jar
    }

    /// <summary>
    /// Marked serializable so Unity shows and saves each group inline inside the asset; each group
    /// is exposed whole through a static property such as Curve or Player.
    /// </summary>
    [System.Serializable]
    public class CurveData
    {
        public AnimationCurve CameraTraveling;
        public AnimationCurve Smooth;
        public AnimationCurve ScreenShakePos;
        public AnimationCurve TinyEase;
    }

    /// <summary>
    /// Player feedback tuning: tween curves, limit pairs for scale and pitch, per-step arrays, and
    /// the durations and forces used for jumping.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        public AnimationCurve DashTween;
        public AnimationCurve SpinTween;
        public AnimationCurve SquishTween;

        public Couple OneWayScaleLimit;
        public Couple BoostPitchLimit;
        public Couple HoveringPitchLimit;

        public float[] DeltaAngleStep;
        public float[] StrafeMagnitude;

        public float BoostPitchVariationSpeed;
        public float WaterSfxVariationSpeed;
        public float WaterVolumeMax;
        public float WindVolumeMax;

        public float JumpOffDuration;
        public float JumpOffBoostDuration;
        public float JumpLandDuration;
        public float JumpForce;
        public float JumpForceBoost;

        public float OneWayScaleDistance;
        public float RestoreSetupDuration;
    }

    /// <summary>
    /// Zoom amounts plus one CameraAnimDataStru per named case; the whole group is returned through
    /// Camera.
    /// </summary>
    [System.Serializable]
    public class CameraAnimData
    {
		public float PickupZoom;
		public float PickupZoomEpic;
		public float NpcZoom;
		public CameraAnimDataStru Bomb;
		public CameraAnimDataStru Dash;
		public CameraAnimDataStru Slow;
        public CameraAnimDataStru Supershot;
        public CameraAnimDataStru PreventDeath;
        public CameraAnimDataStru NewBossKeySocket;
    }

    [System.Serializable]
    public class MapData
    {
        public float HoleFxVelocity;
        /// <summary>
        /// LayersScrollingMargin and LayersPerlinNoise are separate arrays, so their lengths are
        /// set independently on the asset.
        /// </summary>
        public float[] LayersScrollingMargin;
        public PerlinMoveData[] LayersPerlinNoise;
        public AnimationCurve FencesShake;
        public AnimationCurve BridgeStepOnCurve;
        public AnimationCurve BridgeStepOffCurve;
        public AnimationCurve BridgeStepAppear;
        public AnimationCurve DoorOpen;
        public float FallDuration;
        public float HiddenAreaFadeIn;
        public float HiddenAreaFadeOut;
    }

    /// <summary>
    /// Speed and DurationMin are shared values; each TravelingDataStru field holds the settings for
    /// one named case.
    /// </summary>
    [System.Serializable]
    public class TravelingData
    {
        public float Speed;
        public float DurationMin;
        public TravelingDataStru Unlock;
        public TravelingDataStru FinalCheer;
        public TravelingDataStru FinalCheerBig;
        public TravelingDataStru FreeAlly;
        public TravelingDataStru IntroduceAlly;
        public TravelingDataStru LiteLinkedTorch;
        public TravelingDataStru BossAppear;
        public TravelingDataStru BossAppearFast;
        public TravelingDataStru BossAnim;
        public TravelingDataStru FinalBossDoorDestruction;
    }

    [System.Serializable]
    public class UIData
    {
        public AnimationCurve SlideOutBack;
        public float HudFadeDuration;
        public float PlayerMenuFadeDuration;
        public float ButtonShineDuration;
        public float SmoothInDuration;
        public float SmoothOutDuration;
        public float FlyToHud;
    }

    [System.Serializable]
    public class TransitionData
    {
        public float ScaleDown;
        public float DurationEnter;
        public float DurationEnterTunnel;
        public float DurationExitTunnel;
        public float FadeInDelay;
        public float FadeInDuration;
        public float FadeOutDuration;
        public float ZoomIn;
        public float FallDuration;
    }
    #endregion

    /// <summary>
    /// Each group stays null until it is set on the asset, and the static accessors return it as
    /// is, without a null check.
    /// </summary>
    [SerializeField] private CameraAnimData camera = null;
    [SerializeField] private CurveData curve = null;
    [SerializeField] private MapData map = null;
    [SerializeField] private PlayerData player = null;
    [SerializeField] private TravelingData traveling = null;
    [SerializeField] private TransitionData transition = null;
    [SerializeField] private UIData ui = null;

    [SerializeField] private float slowMotionBloom = 0;
    [SerializeField] private float slowMotionSaturation = 0;

    /// <summary>
    /// GetBiomeData reads this with the dictionary indexer, so every Biome queried needs an entry
    /// or a KeyNotFoundException follows.
    /// </summary>
    [SerializeField] private Dictionary<Biome, PostProcessDataStru> postProcessTypes = null;


    /// <summary>
    /// HealthColor and BulletRatioOvertime sample these with Gradient.Evaluate, which reads a
    /// gradient over the 0 to 1 range.
    /// </summary>
    [SerializeField] private Gradient colorByHealthRelative = null;
    [SerializeField] private Gradient bulletAlphaOverLifetime = null;
    [SerializeField] private Gradient bulletSuperAlphaOverLifetime = null;

    [SerializeField] private ShadowDataStru shadowBullet = null;
    [SerializeField] private ShadowDataStru shadowShip = null;
    [SerializeField] private ShadowDataStru outlineShip = null;
    [SerializeField] private ShadowDataStru outlineShip2 = null;
    [SerializeField] private ShadowDataStru waterReflection = null;

    [SerializeField] private Color bulletColor;
    [SerializeField] private Color bulletAimedColor;
    [SerializeField] private Color bulletAimedDarkColor;
    [SerializeField] private float flashingSpeed = 0;

    /// <summary>
    /// GetWaterReflection reads this with the indexer, so a missing WaterType throws
    /// KeyNotFoundException.
    /// </summary>
    [SerializeField] private Dictionary<WaterType, Color> waterReflectionColors = null;

    [SerializeField] private Color bridgeStepColor;
    [SerializeField] private Color bridgeFillHole;
    [SerializeField] private Color bridgeFillHoleDungeon;

    [SerializeField] private Color checkpointFlashColor;
    [SerializeField] private Color checkpointBlueTop;
    [SerializeField] private Color checkpointBlueBot;
    [SerializeField] private Color checkpointRedTop;
    [SerializeField] private Color checkpointRedBot;

    [SerializeField] private Color tileShadowColor;
    [SerializeField] private Color tileDungeonShadowColor;
    [SerializeField] private Color desertCrackShadowColor;

    /// <summary>
    /// These arrays are returned by reference, so a caller that writes into them changes the values
    /// held by the loaded asset.
    /// </summary>
    [SerializeField] private Color[] tilemapInnerTints = null;
    [SerializeField] private Color[] tilemapInnerDungeonTints = null;

    [SerializeField] private RumbleDataStru rumbleSupershot = null;
    [SerializeField] private RumbleDataStru rumbleBossDoor = null;
    [SerializeField] private RumbleDataStru rumbleBossDoorEnd = null;

    /// <summary>
    /// Keyed by Tags. Destroyed and Damaged reach these through CheckAndGet after converting a tag
    /// string.
    /// </summary>
    [SerializeField] private Dictionary<Tags, FxDataStru> fxDestroyed = null;    
    [SerializeField] private Dictionary<Tags, FxDataStru> fxDamaged = null;

    [SerializeField] private float distanceLook;
    [SerializeField] private float distanceGreet;

    /// <summary>
    /// Exposed whole through NpcFx, which returns this same dictionary instance rather than a copy.
    /// </summary>
    [SerializeField] private Dictionary<NpcIds, NpcFxData> npcFx = null;

    #region Properties

    #region Tweens

    /// <summary>
    /// Each accessor goes through Instance, so the first call of any of them loads the asset.
    /// </summary>
    public static CameraAnimData Camera => Instance.camera;
    public static CurveData Curve => Instance.curve;
    public static PlayerData Player => Instance.player;
    public static MapData Map => Instance.map;
    public static TravelingData Traveling => Instance.traveling;
    public static TransitionData Transition => Instance.transition;
    public static UIData UI => Instance.ui;

    #endregion

    #region Post FXs

    public static float SlowmotionBloom => Instance.slowMotionBloom;
    public static float SlowMotionSaturation => Instance.slowMotionSaturation;

	/// <summary>
	/// Indexer lookup, so a biome missing from postProcessTypes throws KeyNotFoundException.
	/// IdsHelper.GetBiome can produce a Biome from a location id.
	/// </summary>
	public static PostProcessDataStru GetBiomeData(Biome locationType)
	{
		return Instance.postProcessTypes[locationType];
	}

    #endregion

    #region Shadows

    public static ShadowDataStru ShadowBullet => Instance.shadowBullet;
    public static ShadowDataStru ShadowShip => Instance.shadowShip;
    public static ShadowDataStru OutlineShip => Instance.outlineShip;
    public static ShadowDataStru OutlineShip2 => Instance.outlineShip2;
    public static ShadowDataStru WaterReflection => Instance.waterReflection;

    public static Color TileShadowColor => Instance.tileShadowColor;
    public static Color TileShadowDungeonColor => Instance.tileDungeonShadowColor;
    public static Color[] TilemapInnerTints => Instance.tilemapInnerTints;
    public static Color[] TilemapInnerDungeonTints => Instance.tilemapInnerDungeonTints;
    public static Color CheckpointFlashColor => Instance.checkpointFlashColor;
    public static Color CheckpointBlueTop => Instance.checkpointBlueTop;
    public static Color CheckpointBlueBot => Instance.checkpointBlueBot;
    public static Color CheckpointRedBot => Instance.checkpointRedBot;
    public static Color BulletColor => Instance.bulletColor;
    public static Color BulletAimedColor => Instance.bulletAimedColor;
    public static Color BulletAimedDarkColor => Instance.bulletAimedDarkColor;
    public static Color BridgeStepColor => Instance.bridgeStepColor;
    public static Color BridgeFillHole => Instance.bridgeFillHole;
    public static Color BridgeFillHoleDungeon => Instance.bridgeFillHoleDungeon;
    public static Color CheckpointRedTop => Instance.checkpointRedTop;
    public static Color DesertCrackShadowColor => Instance.desertCrackShadowColor;
    public static Color GetWaterReflection(WaterType waterType)
    {
        return Instance.waterReflectionColors[waterType];
    }
    #endregion

    /// <summary>
    /// ratio is the gradient's sample point across 0 to 1; for example, 0.5 gives the colour
    /// halfway along colorByHealthRelative.
    /// </summary>
    public static Color HealthColor(float ratio) => Instance.colorByHealthRelative.Evaluate(ratio);
    /// <summary>
    /// isPlayerBullet picks the super gradient; otherwise the regular bullet gradient is sampled at
    /// the same ratio. The false default selects the regular gradient when the argument is left
    /// out.
    /// </summary>
    public static Color BulletRatioOvertime(float ratio, bool isPlayerBullet = false) => isPlayerBullet 
        ? Instance.bulletSuperAlphaOverLifetime.Evaluate(ratio)
        : Instance.bulletAlphaOverLifetime.Evaluate(ratio);

    /// <summary>
    /// Chooses by the name of the object's scene. string.Contains is ordinal and case-sensitive, so
    /// a scene named dungeon_01 still gets the normal tile shadow colour; only names holding
    /// Dungeon get the dungeon colour.
    /// </summary>
    public static Color GetShadowColor(GameObject go) => go.scene.name.Contains("Dungeon") ? TileShadowDungeonColor : TileShadowColor;

    #region Rumble
    public static RumbleDataStru RumbleBossDoor => Instance.rumbleBossDoor;
    public static RumbleDataStru RumbleBossDoorEnd => Instance.rumbleBossDoorEnd;
    public static RumbleDataStru RumbleSupershot => Instance.rumbleSupershot;
    #endregion

    #region Particles
    /// <summary>
    /// Converts the tag string to Tags with ToEnum, then reads fxDestroyed through CheckAndGet.
    /// What an unknown tag or a missing key yields is decided by those helpers.
    /// </summary>
    public static FxDataStru Destroyed(string tag)  => Instance.fxDestroyed.CheckAndGet(tag.ToEnum<Tags>());
    /// <summary>
    /// Uses the same conversion as Destroyed, but reads the damage effects from fxDamaged.
    /// </summary>
    public static FxDataStru Damaged(string tag)  => Instance.fxDamaged.CheckAndGet(tag.ToEnum<Tags>());

    #endregion

    #region NPCs

    public static float DistanceLook => Instance.distanceLook;
    public static float DistanceGreet => Instance.distanceGreet;

	public static Dictionary<NpcIds, NpcFxData> NpcFx => Instance.npcFx;
    #endregion
    #endregion
}

/// <summary>
/// Static helpers that turn location ids into biomes and the tag set into an array.
/// </summary>
public static class IdsHelper
{
    public static Biome GetBiome(string locationId)
    {
        // Walks Biome values in declaration order and returns the first whose Str() text appears
        // inside locationId. If one biome's text contains another's, declaration order decides:
        // with values A then AB, the id zoneAB1 matches A first.
        foreach (Biome type in EnumHelper.ToArray<Biome>())
        {
            // string.Contains on a null locationId throws NullReferenceException.
            if (locationId.Contains(type.Str())) return type;
        }
        // Fallback when no biome's text appears in the id.
        return Biome.Overworld;
    }
    /// <summary>
    /// Builds a new array on every read, so callers can change it without touching SRTags.All.
    /// </summary>
    public static string[] AllTags
    {
        get
        {
            var all = SRTags.All;
            var arr = new string[all.Count];
            all.CopyTo(arr, 0);
            return arr;
        }
    }
}
/// <summary>
/// Holder of named constants; the private constructors keep it and its nested classes from being
/// instantiated, so the members are used statically.
/// </summary>
public sealed class SRAnimators
{
    private const string _tsInternal = "1.4.1";
    private SRAnimators() { }
    public sealed class PlayerAnimator
    {
        private PlayerAnimator() { }
        public sealed class Parameters
        {
            private Parameters() { }
        }
        public sealed class Layers
        {
            /// <summary>
            /// Animator layer index; 0 addresses the base layer in Animator calls that take a layer
            /// index.
            /// </summary>
            public const int Base_Layer = 0;
            private Layers() { }
        }
    }
}
public sealed class SRAudioMixers
{
    private const string _tsInternal = "1.4.1";
    private SRAudioMixers() { }
}
/// <summary>
/// Each field wraps an input axis name. The string passed in, spaces included as in Mouse X, is the
/// axis name and must match the one set in Unity's input settings.
/// </summary>
public sealed class SRInput
{
    private const string _tsInternal = "1.4.1";
    private SRInput() { }
    public static readonly TypeSafe.InputAxis Horizontal = new TypeSafe.InputAxis("Horizontal");
    public static readonly TypeSafe.InputAxis Vertical = new TypeSafe.InputAxis("Vertical");
    public static readonly TypeSafe.InputAxis Fire = new TypeSafe.InputAxis("Fire");
    public static readonly TypeSafe.InputAxis Mouse_X = new TypeSafe.InputAxis("Mouse X");
    public static readonly TypeSafe.InputAxis Mouse_Y = new TypeSafe.InputAxis("Mouse Y");
    public static readonly TypeSafe.InputAxis Mouse_ScrollWheel = new TypeSafe.InputAxis("Mouse ScrollWheel");
    public static readonly TypeSafe.InputAxis HorizontalRS = new TypeSafe.InputAxis("HorizontalRS");
    public static readonly TypeSafe.InputAxis VerticalRS = new TypeSafe.InputAxis("VerticalRS");
    public static readonly TypeSafe.InputAxis Boost = new TypeSafe.InputAxis("Boost");
    public static readonly TypeSafe.InputAxis Start = new TypeSafe.InputAxis("Start");
    /// <summary>
    /// Debug axes sit in the same holder as the gameplay axes; nothing in this class separates or
    /// disables them.
    /// </summary>
    public static readonly TypeSafe.InputAxis Enable_Debug_Button_1 = new TypeSafe.InputAxis("Enable Debug Button 1");
    public static readonly TypeSafe.InputAxis Enable_Debug_Button_2 = new TypeSafe.InputAxis("Enable Debug Button 2");
    public static readonly TypeSafe.InputAxis Debug_Reset = new TypeSafe.InputAxis("Debug Reset");
    public static readonly TypeSafe.InputAxis Debug_Next = new TypeSafe.InputAxis("Debug Next");
    public static readonly TypeSafe.InputAxis Debug_Previous = new TypeSafe.InputAxis("Debug Previous");
    public static readonly TypeSafe.InputAxis Debug_Validate = new TypeSafe.InputAxis("Debug Validate");
    public static readonly TypeSafe.InputAxis Debug_Persistent = new TypeSafe.InputAxis("Debug Persistent");
    public static readonly TypeSafe.InputAxis Debug_Multiplier = new TypeSafe.InputAxis("Debug Multiplier");
    public static readonly TypeSafe.InputAxis Debug_Horizontal = new TypeSafe.InputAxis("Debug Horizontal");
    public static readonly TypeSafe.InputAxis Debug_Vertical = new TypeSafe.InputAxis("Debug Vertical");
}
/// <summary>
/// Bit masks in which each constant is 1 shifted by its layer number, so bit n matches SRLayers
/// entry n. Combine masks with | and test them with &amp;.
/// </summary>
public sealed class SRLayerMask
{
    private const string _tsInternal = "1.4.1";
    /// <summary>
    /// ~0 sets all 32 bits, giving the value -1; None has no bits set.
    /// </summary>
    public const int All = ~0;
    public const int None = 0;
    public const int Default = 1 << 0;
    public const int TransparentFX = 1 << 1;
    public const int Ignore_Raycast = 1 << 2;
    public const int BulletBlockerAI = 1 << 3;
    public const int Water = 1 << 4;
    public const int UI = 1 << 5;
    public const int WaterDeep = 1 << 6;
    public const int OnlyBlockCollision = 1 << 7;
    public const int PostProcessing = 1 << 8;
    public const int PlayerEmission = 1 << 9;
    public const int EnemyEmission = 1 << 10;
    public const int PlayerHitbox = 1 << 11;
    public const int Enemy = 1 << 12;
    public const int EnemySolid = 1 << 13;
    public const int Block = 1 << 14;
    public const int Collectible = 1 << 15;
    public const int Hole = 1 << 16;
    public const int ObjectForPlayer = 1 << 17;
    public const int SurfaceSensor = 1 << 18;
    public const int Camera = 1 << 19;
    public const int Debris = 1 << 20;
    public const int PlayerPhysic = 1 << 21;
    public const int PlayerOffBlock = 1 << 22;
    public const int BlockAlways = 1 << 23;
    public const int CameraBlocker = 1 << 24;
    public const int Bridge = 1 << 25;
    public const int EnemyShield = 1 << 26;
    public const int Ground = 1 << 27;
    public const int Fog = 1 << 28;
    public const int XpDebrisUI = 1 << 29;
    public const int PlayerBomb = 1 << 30;
    /// <summary>
    /// 1 &lt;&lt; 31 sets the sign bit, so this constant equals int.MinValue and is negative.
    /// Checks on it should use &amp; rather than a greater-than-zero comparison.
    /// </summary>
    public const int BlockNotBullet = 1 << 31;
    private SRLayerMask() { }
}
/// <summary>
/// Typed layer objects are read by index from one read-only list, so each property's index must
/// equal the layer number given in its entry below.
/// </summary>
public sealed class SRLayers
{
    private const string _tsInternal = "1.4.1";
    private SRLayers() { }
    public static TypeSafe.Layer Default => __all[0];
    public static TypeSafe.Layer TransparentFX => __all[1];
    public static TypeSafe.Layer Ignore_Raycast => __all[2];
    public static TypeSafe.Layer BulletBlockerAI => __all[3];
    public static TypeSafe.Layer Water => __all[4];
    public static TypeSafe.Layer UI => __all[5];
    public static TypeSafe.Layer WaterDeep => __all[6];
    public static TypeSafe.Layer OnlyBlockCollision => __all[7];
    public static TypeSafe.Layer PostProcessing => __all[8];
    public static TypeSafe.Layer PlayerEmission => __all[9];
    public static TypeSafe.Layer EnemyEmission => __all[10];
    public static TypeSafe.Layer PlayerHitbox => __all[11];
    public static TypeSafe.Layer Enemy => __all[12];
    public static TypeSafe.Layer EnemySolid => __all[13];
    public static TypeSafe.Layer Block => __all[14];
    public static TypeSafe.Layer Collectible => __all[15];
    public static TypeSafe.Layer Hole => __all[16];
    public static TypeSafe.Layer ObjectForPlayer => __all[17];
    public static TypeSafe.Layer SurfaceSensor => __all[18];
    public static TypeSafe.Layer Camera => __all[19];
    public static TypeSafe.Layer Debris => __all[20];
    public static TypeSafe.Layer PlayerPhysic => __all[21];
    public static TypeSafe.Layer PlayerOffBlock => __all[22];
    public static TypeSafe.Layer BlockAlways => __all[23];
    public static TypeSafe.Layer CameraBlocker => __all[24];
    public static TypeSafe.Layer Bridge => __all[25];
    public static TypeSafe.Layer EnemyShield => __all[26];
    public static TypeSafe.Layer Ground => __all[27];
    public static TypeSafe.Layer Fog => __all[28];
    public static TypeSafe.Layer XpDebrisUI => __all[29];
    public static TypeSafe.Layer PlayerBomb => __all[30];
    public static TypeSafe.Layer BlockNotBullet => __all[31];
    /// <summary>
    /// Returns the ReadOnlyCollection itself; callers can read entries but cannot add, remove or
    /// replace them through it.
    /// </summary>
    public static System.Collections.Generic.IList<TypeSafe.Layer> All => __all;
    /// <summary>
    /// Entry i holds layer number i, with names as Unity spells them; for example, Ignore Raycast
    /// has a space while its property uses an underscore.
    /// </summary>
    private static System.Collections.Generic.IList<TypeSafe.Layer> __all = new System.Collections.ObjectModel.ReadOnlyCollection<TypeSafe.Layer>(new TypeSafe.Layer[]
    {
        new TypeSafe.Layer("Default", 0),
        new TypeSafe.Layer("TransparentFX", 1),
        new TypeSafe.Layer("Ignore Raycast", 2),
        new TypeSafe.Layer("BulletBlockerAI", 3),
        new TypeSafe.Layer("Water", 4),
        new TypeSafe.Layer("UI", 5),
        new TypeSafe.Layer("WaterDeep", 6),
        new TypeSafe.Layer("OnlyBlockCollision", 7),
        new TypeSafe.Layer("PostProcessing", 8),
        new TypeSafe.Layer("PlayerEmission", 9),
        new TypeSafe.Layer("EnemyEmission", 10),
        new TypeSafe.Layer("PlayerHitbox", 11),
        new TypeSafe.Layer("Enemy", 12),
        new TypeSafe.Layer("EnemySolid", 13),
        new TypeSafe.Layer("Block", 14),
        new TypeSafe.Layer("Collectible", 15),
        new TypeSafe.Layer("Hole", 16),
        new TypeSafe.Layer("ObjectForPlayer", 17),
        new TypeSafe.Layer("SurfaceSensor", 18),
        new TypeSafe.Layer("Camera", 19),
        new TypeSafe.Layer("Debris", 20),
        new TypeSafe.Layer("PlayerPhysic", 21),
        new TypeSafe.Layer("PlayerOffBlock", 22),
        new TypeSafe.Layer("BlockAlways", 23),
        new TypeSafe.Layer("CameraBlocker", 24),
        new TypeSafe.Layer("Bridge", 25),
        new TypeSafe.Layer("EnemyShield", 26),
        new TypeSafe.Layer("Ground", 27),
        new TypeSafe.Layer("Fog", 28),
        new TypeSafe.Layer("XpDebrisUI", 29),
        new TypeSafe.Layer("PlayerBomb", 30),
        new TypeSafe.Layer("BlockNotBullet", 31)
    });
}
