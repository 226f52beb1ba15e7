/*
 * Sets up the shared state the static Fx helpers rely on. Awake loads prefabs and materials from
 * Resources and builds the stat icon pool and the water particle tables. It also creates the pools
 * for pickup text, explosion stains, drops and debris, then starts a coroutine that pre-fills
 * them. The static helpers read these fields, so they assume Awake has run first. Once the global
 * object is loaded, low-pass and reverb filters are added to the MasterAudio object and set by
 * SetAudioFxToNormal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public partial class Fx : MiniBehaviour
{
    /// <summary>
    /// Drop prefabs set in the inspector; each becomes the template of one DropPools entry.
    /// </summary>
    [SerializeField] Drop crystalEnergy, crystapHp, crystalSuper, crystalXp;
    /// <summary>
    /// Debris prefabs for MiniParticlesPools; debrisCrystalEmpty backs two of those pools.
    /// </summary>
    [SerializeField] MiniParticle debrisBlock, debrisBlockDungeon, debrisShipBoss, debrisShip, debrisCrystalEmpty, debrisCrystalLock, debrisJar;

    /// <summary>
    /// Water particle prefabs per WaterType, read by AddWaterParticle; player and enemy ships use
    /// separate tables.
    /// </summary>
    static Dictionary<WaterType, ParticleSystem> particlesWaterPlayer;
    static Dictionary<WaterType, ParticleSystem> particlesWaterEnemy;
    static ParticleSystem particleStunned;
    static Pool<TextPop> textPopPickup;
    static SpritePool iconsStats;
    static SpriteMask shineEffectMaskPickup;

    public static List<string> SfxToString
    {
        get
        {
            return EnumHelper.ToStringList<Sfx>();
        }
    }
    public static List<string> ParticlesToString
    {
        get
        {
            return EnumHelper.ToStringList<Particles>();
        }
    }

    public static Material GlowMaterial { get; private set; }
    public static Material FillMaterial { get; private set; }
    public static Material UnderwaterMaterial { get; private set; }

    /// <summary>
    /// Filled in Awake; other code reads them through the static getters.
    /// </summary>
    public static Dictionary<Drop.Type, Pool<Drop>> DropPools { get; private set; }
    public static List<Pool<ExplosionStain>> ExplosionStainPools { get; private set; }

    /// <summary>
    /// Created in OnGlobalObjectLoaded, so they are null until then.
    /// </summary>
    public static AudioLowPassFilter MasterLowPass { get; private set; }
    public static AudioReverbFilter MasterReverb { get; private set; }
    

    protected override void Awake()
    {
        base.Awake();

        // The particle and ambient sound systems are initialised before any pool is built.
        ParticleMaster.Init();
        AmbientSfx.Init();

        // Stun particle prefab that AddShipFx instantiates for stunnable ships.
        particleStunned = Resources.Load<ParticleSystem>("ParticleStun");

        blackScreen = gameObject.GetComponentNamed<Image>("BlackScreen", true); whiteScreen = gameObject.GetComponentNamed<Image>("WhiteScreen", true);
        blackScreen.SetAlpha(0); whiteScreen.SetAlpha(0);

        FillMaterial = Resources.Load<Material>("Fill"); GlowMaterial = Resources.Load<Material>("Glow");
        UnderwaterMaterial = Resources.Load<Material>("WavyUnderwater0");

        iconsStats = new SpritePool("Icons/");

        // Registers one icon per Stats value, named by the value's string, in the Icons/ sprite
        // pool.
        foreach (Stats item in EnumHelper.ToArray<Stats>())
        {
            iconsStats.Add(item.Str());
        }

        particlesWaterPlayer = new Dictionary<WaterType, ParticleSystem>
        {
            { WaterType.Normal, Resources.Load<ParticleSystem>("Particles/WaterNormal") },
            { WaterType.Blue, Resources.Load<ParticleSystem>("Particles/WaterBlue") },
            { WaterType.Soiled, Resources.Load<ParticleSystem>("Particles/WaterSoiled") },
            { WaterType.Gold, Resources.Load<ParticleSystem>("Particles/WaterGold") },
            { WaterType.Dungeon, Resources.Load<ParticleSystem>("Particles/WaterDungeon") },
        };

        particlesWaterEnemy = new Dictionary<WaterType, ParticleSystem>
        {
            { WaterType.Normal, Resources.Load<ParticleSystem>("Particles/WaterNormalEnemy") },
            { WaterType.Blue, Resources.Load<ParticleSystem>("Particles/WaterBlueEnemy") },
            { WaterType.Soiled, Resources.Load<ParticleSystem>("Particles/WaterSoiledEnemy") },
            { WaterType.Gold, Resources.Load<ParticleSystem>("Particles/WaterGoldEnemy") },
            { WaterType.Dungeon, Resources.Load<ParticleSystem>("Particles/WaterDungeonEnemy") },
        };

        shineEffectMaskPickup = Resources.Load<SpriteMask>("ShineEffectMaskPickup");

        textPopPickup = new Pool<TextPop>(Resources.Load<TextPop>("TextPopPickup"), "TextsPickup", transform);

        // Three stain variants, each in its own pool, indexed 0 to 2.
        ExplosionStainPools = new List<Pool<ExplosionStain>> 
        {
            new Pool<ExplosionStain>(Resources.Load<ExplosionStain>("ExplosionStain1"), "ExplosionStains", transform),
            new Pool<ExplosionStain>(Resources.Load<ExplosionStain>("ExplosionStain2"), "ExplosionStains", transform),
            new Pool<ExplosionStain>(Resources.Load<ExplosionStain>("ExplosionStain3"), "ExplosionStains", transform)
        };

        DropPools = new Dictionary<Drop.Type, Pool<Drop>>
        {
          { Drop.Type.CrystalEnergy, new Pool<Drop>(crystalEnergy, "CrystalsEnergy", transform) },
          { Drop.Type.CrystalSuper, new Pool<Drop>(crystalSuper, "CrystalsSuper", transform) },
          { Drop.Type.CrystalXp, new Pool<Drop>(crystalXp, "CrystalsXp", transform) },
          { Drop.Type.CrystalHp, new Pool<Drop>(crystapHp, "CrystalsHp", transform) }
        };

        // Keys are the tags MiniParticleDebris reads, plus BlockDungeon for blocks inside
        // dungeons. A tag missing here gets no debris.
        MiniParticlesPools = new Dictionary<string, Pool<MiniParticle>>
        {
            { "Block", new Pool<MiniParticle>(debrisBlock, "DebrisBlock", transform) },
            { "BlockDungeon", new Pool<MiniParticle>(debrisBlockDungeon, "DebrisBlockDungeon", transform) },
            { "Boss", new Pool<MiniParticle>(debrisShipBoss, "DebrisShipBoss", transform) },
            { "Enemy", new Pool<MiniParticle>(debrisShip, "DebrisShip", transform) },
            { "Jar", new Pool<MiniParticle>(debrisJar, "DebrisJar", transform) },
            { "CrystalEmpty", new Pool<MiniParticle>(debrisCrystalEmpty, "CrystalEmpty", transform) },
            { "CrystalEmptyBoss", new Pool<MiniParticle>(debrisCrystalEmpty, "DebrisShipBossCrystalBlack", transform) },
            { "CrystalLock", new Pool<MiniParticle>(debrisCrystalLock, "CrystalLock", transform) }
        };
        

        // Pre-warming starts only after every pool exists, because the coroutine indexes them by
        // key.
        StartCoroutine(PreWarmAllPools());
    }

    IEnumerator PreWarmAllPools()
    {
        // Each pool finishes pre-warming before the next starts. Counts set how many objects are
        // made ahead of use; the two boss debris pools get the most, 300 each, and Xp crystals get
        // 100.
        yield return textPopPickup.PreWarmPool(5);

        yield return ExplosionStainPools[0].PreWarmPool(75);
        yield return ExplosionStainPools[1].PreWarmPool(50);
        yield return ExplosionStainPools[2].PreWarmPool(20);

        yield return DropPools[Drop.Type.CrystalEnergy].PreWarmPool(25);
        yield return DropPools[Drop.Type.CrystalSuper].PreWarmPool(25);
        yield return DropPools[Drop.Type.CrystalXp].PreWarmPool(100);
        yield return DropPools[Drop.Type.CrystalHp].PreWarmPool(10);

        yield return MiniParticlesPools["Block"].PreWarmPool(50);
        yield return MiniParticlesPools["BlockDungeon"].PreWarmPool(50);
        yield return MiniParticlesPools["Boss"].PreWarmPool(300);
        yield return MiniParticlesPools["Enemy"].PreWarmPool(100);
        yield return MiniParticlesPools["Jar"].PreWarmPool(25);
        yield return MiniParticlesPools["CrystalEmpty"].PreWarmPool(50);
        yield return MiniParticlesPools["CrystalEmptyBoss"].PreWarmPool(300);
        yield return MiniParticlesPools["CrystalLock"].PreWarmPool(25);

    }

    protected override void OnGlobalObjectLoaded()
    {
        // This runs here rather than in Awake. Both filters go on the MasterAudio instance's
        // object and are then set to their normal values.
        MasterLowPass = MasterAudio.Instance.gameObject.AddComponent<AudioLowPassFilter>();
        MasterReverb = MasterAudio.Instance.gameObject.AddComponent<AudioReverbFilter>();

        SetAudioFxToNormal();
    }
}
