/*
 * Derives secondary combat values from PlayerStats, installed modules in PlayerState.Modules and
 * current modes such as rage, primordial and slow motion. Every property recomputes on each read,
 * so values follow stat and module changes without any caching.
 */
#region

using UnityEngine;

#endregion

public static class PlayerStatsDerived
{
    // -------------------------------------------------- PUBLIC API ---------------------------------------------------

    #region _

    static float SmoothChance
    {
        get
        {
            // SmoothChance is 1 / (bullet term + FireRate - 5); for example FireRate 7 and
            // BulletNumber 2 outside primordial mode give 1 / (3 + 2) = 0.2, so chances shrink as
            // fire rate and bullet count grow.
            var firerate = PlayerStats.FireRate - 5f;
            var bullets = PlayerHelper.PrimordialMode ? 1f : PlayerStats.BulletNumber * 1.5f;
            return (1f / (bullets + firerate));
        }
    }

    public static float SlowPower => PlayerState.Modules[Modules.IdolSlow] ? .25f : .5f;
    public static float BoostCost => PlayerData.EnergyCostPerSecBoosting * (PlayerState.Modules[Modules.BoostCost] ? PlayerData.BoostCostCoef : 1);
    public static float StunChance => PlayerState.Modules[Modules.BlueBullet] ? PlayerData.BlueBulletStunChance * SmoothChance : 0;
    public static float ReloadRate => PlayerHelper.HasModule(Modules.Overcharge) ? .03f : .023f;
    /// <summary>
    /// Rage multiplies the smoothed factor by 2.5; PlayerStats.CriticChance multiplies its stat
    /// value by this.
    /// </summary>
    public static float CriticMod => (PlayerHelper.RageMode ? 2.5f : 1) * SmoothChance;
    /// <summary>
    /// Example: 2 bullets, bomb level 3 and fire rate 4 give 10 + (int)12 = 22; the cast drops any
    /// fraction.
    /// </summary>
    public static int BombPower => 10 + (int) (PlayerStats.BulletNumber * PlayerStats.PowerBombLevel * PlayerStats.FireRate * .5f);
    /// <summary>
    /// Level 2 gives 2.25 + 4 = 6.25.
    /// </summary>
    public static float SlowDuration => 2.25f + 2f * PlayerStats.PowerSlowLevel;
    /// <summary>
    /// Each slow level lowers the factor by 0.1 from 1.5 × SlowMotionScale at level 0;
    /// PlayerWeapon.Use multiplies its firing interval by this while in slow motion.
    /// </summary>
    public static float SlowFirerateMod => SGTime.SlowMotionScale * (1.5f - (PlayerStats.PowerSlowLevel * .1f));
    /// <summary>
    /// Inside slow motion this is 0.75 divided by SlowMotionScale, otherwise 1.
    /// </summary>
    public static float SlowPhysicMod => Player.Powers.InSlowMo ? 1 / SGTime.SlowMotionScale * (.75f) : 1;
    /// <summary>
    /// Level 2 gives 20 + 36 = 56.
    /// </summary>
    public static int AllyAmmo => 20 + 18 * PlayerStats.PowerAllyLevel;
    public static float AllyFirerate => PlayerStats.FireRate * (0.3f + 0.12f * PlayerStats.PowerAllyLevel) * (PlayerState.Modules[Modules.IdolAlly] ? .75f : 1);
    public static float AllyDamage => PlayerStats.BulletDamage * (0.5f + 0.2f * PlayerStats.PowerAllyLevel);
    public static int AllyBulletNumber => PlayerStats.PowerAllyLevel + 1;
    public static float AllyFireRange => PlayerStats.FireRange * 0.6f;
    public static float AllyDetectionRange => PlayerStats.FireRange * 1.8f;

    #endregion
}
