/*
 * Holds enemy tuning values in one ScriptableObject asset that is loaded lazily from Resources and
 * read through static properties and methods. Every static accessor goes through Instance, so the
 * first call of any of them loads the asset. Beyond plain values, it picks bullet prefabs by size,
 * tier and aim, assigns physics mass by enemy kind and size, and computes hit points from a base
 * value, a level and a size.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu(fileName = "EnemyData", menuName = "ScriptableObjects/EnemyData")]
public class EnemyData : SerializedScriptableObject
{
    /// <summary>
    /// Cached asset reference shared by every static accessor; null until the first Instance read.
    /// </summary>
    private static EnemyData instance = null;
    public static EnemyData Instance
    {
        get
        {
            // Resources.Load yields null when no asset named EnemyData is in a Resources folder,
            // so a failed load leaves instance null and is retried on the next read.
            if (instance == null)
            {
                instance = Resources.Load<EnemyData>("EnemyData");
            }

            return instance;
        }
    }

    [SerializeField] private AnimationCurve followSpeedByDistance = null;
    [SerializeField] private AnimationCurve rotateAroundByDistance = null;

    [SerializeField] private float disengageMargin = 0f;

    [SerializeField] private float bossPhaseRecovery = 0;

    /// <summary>
    /// Indexed by enemy size minus one, so size 1 reads element 0; massBySize follows the same
    /// convention.
    /// </summary>
    [SerializeField] private float[] hpDropChanceByEnemySize = null;

    [SerializeField] private float[] massBySize = null;


    [SerializeField] private float bulletLifespanMax = 0;
    [SerializeField] private float minAnticipationAtDistance = 0;
    [SerializeField] private float maxAnticipationAtDistance = 0;
    [SerializeField] private float maxAnticipationAngle = 0;

    [SerializeField] private float darkBulletDamage = 0;

    [SerializeField] private Dictionary<Size, Bullet> bulletPrefab = null;
    [SerializeField] private Dictionary<Size, Bullet> bulletAimedPrefab = null;

    [SerializeField] private Dictionary<Size, Bullet> darkBulletPrefab = null;
    [SerializeField] private Dictionary<Size, Bullet> darkBulletAimedPrefab = null;

    [SerializeField] private Bullet[] bulletTypes = null;

    [SerializeField] private Bullet bulletDeath = null;

    [SerializeField] private float enemyFadeIn = 0;
    [SerializeField] private float enemyFadeInDelay = 0;
    [SerializeField] private float aiSneakAppear = 0;
    [SerializeField] private float aiSneakAppearDelay = 0;
    [SerializeField] private float aiSneakDisappear = 0;
    [SerializeField] private float aiBusherAppear = 0;

    [SerializeField] private float hpFactor;
    [SerializeField] private float hpBaseFactor;
    [SerializeField] private float hpPowFactor;
    [SerializeField] private float hpSize2Factor;
    [SerializeField] private float hpSize3Factor;

    [SerializeField] private int[] forBaseHpExample = new int[] { };
    [SerializeField] private AnimationCurve hpCurveVisualization;

    #region Properties
    /// <summary>
    /// Rebuilt on every read: for each example base hp it computes levels 1 to 9 and adds curve
    /// keys. Slot 0 of the array is never written, and each later base value overwrites the
    /// previous one's entries, so the returned array holds only the last base value's results.
    /// </summary>
    private HpEnemyDataStru[] hpDataVisualization
    {
        get
        {
            HpEnemyDataStru[] hps = new HpEnemyDataStru[10];

            hpCurveVisualization = new AnimationCurve();
            foreach (int hpBase in forBaseHpExample)
            {
                for (int tier = 1; tier <= 3; tier++)
                {
                    for (int size = 1; size <= 3; size++)
                    {
                        // Maps size and tier onto 1 to 9: size 1 covers 1 to 3, size 2 covers 4 to
                        // 6, and size 3 covers 7 to 9. For example, size 2 and tier 3 give
                        // (2-1)*3+3 = 6.
                        int level = ((size - 1) * 3) + tier;

                        HpEnemyDataStru hps_ = new HpEnemyDataStru(
                            level,
                            GetHp(hpBase, level, tier)
                        );
                        hps[level] = hps_;
                        hpCurveVisualization.AddKey(hps_.level, hps_.hp);
                    }
                }
            }

            return hps;
        }
    }
    public static float BossPhaseRecovery => Instance.bossPhaseRecovery;
    public static float BulletLifespanMax => Instance.bulletLifespanMax;
    public static float DisengageMargin => Instance.disengageMargin;
    public static float EnemyFadeInDelay => Instance.enemyFadeInDelay;
    public static float EnemyFadeIn => Instance.enemyFadeIn;
    public static float AISneakAppear => Instance.aiSneakAppear;
    public static float AISneakAppearDelay => Instance.aiSneakAppearDelay;
    public static float AIBusherAppear => Instance.aiBusherAppear;
    public static float AISneakDisappear => Instance.aiSneakDisappear;
    public static float MaxAnticipationAngle => Instance.maxAnticipationAngle;
    public static float MaxAnticipationAtDistance => Instance.maxAnticipationAtDistance;
    public static float MinAnticipationAtDistance => Instance.minAnticipationAtDistance;
    public static float HpFactor => Instance.hpFactor;
    public static float HpBaseFactor => Instance.hpBaseFactor;
    public static float HpPowFactor => Instance.hpPowFactor;
    public static float DarkBulletDamage => Instance.darkBulletDamage;
    public static AnimationCurve FollowSpeedByDistance => Instance.followSpeedByDistance;
    public static AnimationCurve RotateAroundSpeedByDistance => Instance.rotateAroundByDistance;
    public static Bullet[] BulletTypes => Instance.bulletTypes;
    #endregion

    public static float HpDropChance(int size)
    {
        // A size of 0, or a size past the array length, throws IndexOutOfRangeException.
        return Instance.hpDropChanceByEnemySize[size - 1];
    }
    public static Bullet BulletPrefab(Size size, bool aimed, int tier, bool oneShot)
    {
        // oneShot takes priority over size, aim and tier.
        if (oneShot) return Instance.bulletDeath;

        // Only tier 3 selects the dark prefab dictionaries; every other tier falls through to the
        // normal ones. A size missing from the chosen dictionary throws KeyNotFoundException.
        if (tier == 3)
            return aimed
                ? Instance.darkBulletAimedPrefab[size]
                : Instance.darkBulletPrefab[size];

        return aimed
            ? Instance.bulletAimedPrefab[size]
            : Instance.bulletPrefab[size];
    }

    public static float GetMass(Enemy enemy)
    {
        // Checked first, so a boss whose name lacks Boss1 gets 1000 even when it is invincible. A
        // boss whose name contains Boss1 falls through to the later checks.
        bool ditchBossMass = enemy.GetComponent<Boss>() && !enemy.name.Contains("Boss1");
        if (ditchBossMass) return 1000;;

        // Invincible enemies and those with an AIGrid get 100 before their size is consulted.
        bool lightMassWhenInvincible = enemy.Destroyable.Invincible || enemy.GetComponent<AIGrid>();
        if (lightMassWhenInvincible) return 100;

        return Instance.massBySize[enemy.Size - 1];
    }


    public static int GetHp(int hpBase, int level, int size)
    {
        // At level 1 the growth term drops out because (level - 1) is 0. Example with HpBaseFactor
        // 1, HpFactor 0.5, HpPowFactor 0.5, hpBase 10, level 2 and size 1: 10 + 10*1*0.5*2^1 = 20.
        // Size 2 or 3 scales the whole sum by its factor and any other size scales it by 1;
        // rounding happens after scaling.
        float res = Mathf.RoundToInt((hpBase * HpBaseFactor + hpBase * (level - 1) * HpFactor * Mathf.Pow(level, level * HpPowFactor)) * (size == 3 ? Instance.hpSize3Factor : size == 2 ? Instance.hpSize2Factor : 1));

        return (int)res;
    }

}
