/*
 * Holds the player's tuning values in one ScriptableObject asset, loaded from Resources on first
 * access and exposed through static read-only properties. Beyond plain lookups it derives three
 * numbers: the stat-point cost of a stat's next level, from the cost table and the levels in
 * PlayerState; the xp an enemy gives, from its size and level against the player's; and the xp a
 * level needs.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu(fileName = "PlayerData", menuName = "ScriptableObjects/PlayerData")]
public class PlayerData : SerializedScriptableObject
{
    /// <summary>
    /// Cached after the first load. If no PlayerData asset sits in a Resources folder, Load returns
    /// null and the next access tries again. Any property read through a null Instance throws a
    /// NullReferenceException.
    /// </summary>
    private static PlayerData instance = null;
    public static PlayerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<PlayerData>("PlayerData");
            }

            return instance;
        }
    }

    // Stats
    [SerializeField] private Dictionary<Stats, PlayerStatsDataStru> statsData = null;
    /// <summary>
    /// GetStatsCost searches these entries in order, matching each by its stats field; each entry
    /// holds costs for levels 1 to 7. Odin's serializer stores the dictionaries in this class,
    /// which plain Unity serialization cannot do.
    /// </summary>
    [SerializeField] private StatsCostDataStru[] statsCost = null;

    // Emissions
    [SerializeField] private Bullet[] bulletTypes = null;
    [SerializeField] private Bullet[] bulletAllyTypes = null;
    [SerializeField] private Bomb[] bombTypes = null;
    [SerializeField] private Couple bulletSize;

    [SerializeField] private float aimAssistMaxAngle = 0;
    [SerializeField] private float criticModifier = 0;

    [SerializeField] private float burstBulletSpeed = 0;
    [SerializeField] private float burstDmgMod = 0;
    [SerializeField] private float burstRange = 0;

    [SerializeField] private float supershotFirerateMod = 0;
    [SerializeField] private float supershotRangeMod = 0;
    [SerializeField] private float primordialDmgMod = 0;
    [SerializeField] private float primordialFirerateMod = 0;
    [SerializeField] private float rageDmgMod = 0;

    [SerializeField] private float bombColliderDuration = 0;
    [SerializeField] private float bombStunDuration = 0;

    // Energy
    [SerializeField] private float energyCostPerBurst = 0;
    [SerializeField] private float energyCostPerSecBoosting = 0;
    [SerializeField] private float energyReloadDelay = 0;
    [SerializeField] private float energyReloadSpeed = 0;

    // Control
    [SerializeField] private float boostHoldTime = 0;
    [SerializeField] private float teleportHoldTime = 0;
    [SerializeField] private int savePositionBufferLength = 0;

    // Powers
    [SerializeField] private Dictionary<Power, float> powerReloadRateMod = null;
    [SerializeField] private Dictionary<Power, float> powerUseCost = null;
    [SerializeField] private float powerReloadIntervalMin = 0;

    // Modules
    [SerializeField] private float blueBulletStunChance = 0;
    [SerializeField] private float blueBulletStunDuration = 0;
    [SerializeField] private float boostCostCoef = 0;
    [SerializeField] private float freePowerChance = 0;
    [SerializeField] private float heartCrystalChance = 0;
    [SerializeField] private float hpDropModCoefBonus = 0;
    [SerializeField] private float xpGainModCoefBonus = 0;

    // Xp
    [SerializeField] private int[] xpCrystalValue = null;
    [SerializeField] private float[] xpGainBySize = null;
    [SerializeField] private float xpGainLevelFactor = 0;
    [SerializeField] private float xpGainLevelDiffMalus = 0;
    [SerializeField] private float xpGainMinCoef = 0;
    [SerializeField] private int xpLevelBase = 0;
    [SerializeField] private float xpLevelPow = 0;

    #region Properties
    /// <summary>
    /// Every property reads through Instance, so the first one used triggers the load. Arrays and
    /// dictionaries come back as the asset's own objects.
    /// </summary>
    public static float AimAssistMaxAngle => Instance.aimAssistMaxAngle;
    public static float BlueBulletStunChance => Instance.blueBulletStunChance;
    public static float BlueBulletStunDuration => Instance.blueBulletStunDuration;
    public static float BombColliderDuration => Instance.bombColliderDuration;
    public static float BombStunDuration => Instance.bombStunDuration;
    public static Bomb[] BombTypes => Instance.bombTypes;
    public static float BoostCostCoef => Instance.boostCostCoef;
    public static float BoostHoldTime => Instance.boostHoldTime;
    public static Bullet[] BulletAllyTypes => Instance.bulletAllyTypes;
    /// <summary>
    /// Unlike its neighbours, this property reads the statsData dictionary and returns the stat's
    /// whole entry.
    /// </summary>
    public static PlayerStatsDataStru BulletNumber => GetStatsData(Stats.BulletNumber);
    public static Couple BulletSize => Instance.bulletSize;
    public static Bullet[] BulletTypes => Instance.bulletTypes;
    public static float BurstBulletSpeed => Instance.burstBulletSpeed;
    public static float BurstDmgMod => Instance.burstDmgMod;
    public static float BurstRange => Instance.burstRange;
    public static float CriticModifier => Instance.criticModifier;
    public static float EnergyCostPerBurst => Instance.energyCostPerBurst;
    public static float EnergyCostPerSecBoosting => Instance.energyCostPerSecBoosting;
    public static float EnergyReloadDelay => Instance.energyReloadDelay;
    public static float EnergyReloadSpeed => Instance.energyReloadSpeed;
    public static float FreePowerChance => Instance.freePowerChance;
    public static float HeartCrystalChance => Instance.heartCrystalChance;
    public static float HpDropModCoefBonus => Instance.hpDropModCoefBonus;
    public static float PowerReloadIntervalMin => Instance.powerReloadIntervalMin;
    public static Dictionary<Power, float> PowerReloadRateMod => Instance.powerReloadRateMod;
    public static Dictionary<Power, float> PowerUseCost => Instance.powerUseCost;
    public static float PrimordialDmgMod => Instance.primordialDmgMod;
    public static float PrimordialFirerateMod => Instance.primordialFirerateMod;
    public static float RageDmgMod => Instance.rageDmgMod;
    public static int SavePositionBufferLength => Instance.savePositionBufferLength;
    public static float SupershotFirerateMod => Instance.supershotFirerateMod;
    public static float SupershotRangeMod => Instance.supershotRangeMod;
    public static float TeleportHoldTime => Instance.teleportHoldTime;
    public static int[] XpCrystalValue => Instance.xpCrystalValue;
    #endregion

    public static PlayerStatsDataStru GetStatsData(Stats stats)
    {
        // The dictionary indexer throws KeyNotFoundException for a stat with no entry.
        return Instance.statsData[stats];
    }

    /// <summary>
    /// Cost in stats points of the next level of the given stats, 0 when maxed.
    /// </summary>
    public static int GetStatsCost(Stats stats)
    {
        // The cost is that of the level after the current one. With LevelMax 3, a stat at level 2
        // gives nextLevel 3 and returns level3; a stat at level 3 gives 4, which is above the
        // maximum, and returns 0.
        int nextLevel = PlayerState.StatsLevel[stats] + 1;
        if (nextLevel > GetStatsData(stats).LevelMax)
            return 0;

        // A matching entry returns the cost of nextLevel. A level above 7 matches no case and the
        // search goes on, so it ends at 0, as does a stat with no entry; that is the same value as
        // a maxed stat.
        foreach (StatsCostDataStru cost in Instance.statsCost)
        {
            if (cost.stats != stats)
                continue;

            switch (nextLevel)
            {
                case 1: return cost.level1;
                case 2: return cost.level2;
                case 3: return cost.level3;
                case 4: return cost.level4;
                case 5: return cost.level5;
                case 6: return cost.level6;
                case 7: return cost.level7;
            }
        }

        return 0;
    }

    /// <summary>
    /// Xp given by an enemy of this size and level, lower when the player outlevels it.
    /// </summary>
    public static int ComputeXpGain(int size, int level, int playerLevel)
    {
        // Size is clamped to 1..Length and then made 0-based, so sizes below 1 read the first
        // entry and sizes past the table read the last. An empty table throws.
        float gain = Instance.xpGainBySize[Mathf.Clamp(size, 1, Instance.xpGainBySize.Length) - 1];
        // Each enemy level above 1 adds xpGainLevelFactor of the base: base 10, factor 0.1 and
        // level 3 give 10 * 1.2 = 12.
        gain *= 1 + (level - 1) * Instance.xpGainLevelFactor;
        // Each level the player has over the enemy removes xpGainLevelDiffMalus, with a floor of
        // xpGainMinCoef and a cap of 1, so a higher enemy gives no bonus. With malus 0.1, player
        // level 5 against enemy level 3 gives 0.8 and turns 12 into 9.6.
        gain *= Mathf.Clamp(1 - (playerLevel - level) * Instance.xpGainLevelDiffMalus, Instance.xpGainMinCoef, 1);
        // The module multiplies the total by its coefficient.
        if (PlayerState.Modules[Modules.XpGain])
            gain *= Instance.xpGainModCoefBonus;

        // The result is rounded and kept at least 1, so any kill gives xp: 9.6 becomes 10.
        return Mathf.Max(1, Mathf.RoundToInt(gain));
    }

    /// <summary>
    /// Xp needed to go from this level to the next one.
    /// </summary>
    public static int XpToLevelUp(int level)
    {
        // Grows as a power of the next level number: base 100, pow 1.5 and level 3 give 100 *
        // 4^1.5 = 800.
        return Mathf.RoundToInt(Instance.xpLevelBase * Mathf.Pow(level + 1, Instance.xpLevelPow));
    }
}
