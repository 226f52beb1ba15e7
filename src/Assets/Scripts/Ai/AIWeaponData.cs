/*
 * Inspector-set settings for a weapon action: weapon groups, blocked emission count, bullet size
 * or a selection of sizes, bullet variation and data, quantity, anticipation, and a duration or
 * infinite flag. Values are read through getters, and the duration is scaled by the global pattern
 * speed modifier unless dontScaleSpeed is set.
 */
using System;
using UnityEngine;

[Serializable]
public class AIWeaponData : IInfinite {

    [SerializeField] private WeaponGroup[] weaponGroups;
    [SerializeField] private int nbBlockedEmission;
    [SerializeField] private bool randEveryFire;
    [SerializeField] private Size bulletSize;
    [SerializeField] private bool sizeSelection;
    [SerializeField] private BulletVariation bulletVariation;
    [SerializeField] private Size[] bulletSizes;
    /// <summary>
    /// The inspector limits quantity to 1 through 100.
    /// </summary>
    [SerializeField] [Range(1, 100)] private int quantity;
    /// <summary>
    /// The inspector limits anticipation to 0 through 2.
    /// </summary>
    [SerializeField] [Range(0f, 2f)] private float anticipation;
    [SerializeField] [DurationMaybeInfinite] private FloatGrid4 duration;
    [SerializeField] [InfiniteSymbol] private bool infinite;
    [SerializeField] private BulletData bulletData;
    [SerializeField] private bool dontScaleSpeed;
    [SerializeField] private bool oneShotBullet;
    /// <summary>
    /// Exposed, unlike in the other data classes, so callers can check whether timing bypasses the
    /// speed modifier.
    /// </summary>
    public bool DontScaleSpeed { get { return dontScaleSpeed; } }
    public WeaponGroup[] WeaponGroups { get { return weaponGroups; } }
    public float Anticipation { get { return anticipation; } }
    public int NbBlockedEmission { get { return nbBlockedEmission; } }
    public Size BulletSize { get { return bulletSize; } }
    public BulletData BulletData { get { return bulletData; } }

    /// <summary>
    /// Example: a duration of 1 with EnemyPatternSpeedMod 2 gives 0.5; with dontScaleSpeed it stays
    /// 1.
    /// </summary>
    public float StepDuration {
        get {
            if(dontScaleSpeed) {
                return duration.value;
            }
            return duration.value / GameSettings.EnemyPatternSpeedMod;
        }
    }
    public bool OneShotBullet { get { return oneShotBullet; } }
    public bool Infinite { get { return infinite; } }
    public bool RandEveryFire { get { return randEveryFire; } }
    public int Quantity { get { return quantity; } }
    public bool SizeSelection { get { return sizeSelection; } }
    public Size[] BulletSizes { get { return bulletSizes; } }
    public BulletVariation BulletVariation { get { return bulletVariation; } }
}
