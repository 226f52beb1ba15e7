/*
 * Static queries over the player's saved state, stats and live ship. Display-order arrays drive
 * loops such as HasEnoughStatsPoint, and the cost, level and module checks read PlayerData and
 * PlayerState. GetClosestTarget scans colliders in a circle and filters them by tag, liveness,
 * angle and distance, optionally calling ShotBlocked for line of sight; GetRelevantTarget fixes
 * its arguments for enemy targeting. The power helpers report which owned powers are still
 * charging.
 */
using UnityEngine;

public static class PlayerHelper
{
    /// <summary>
    /// HasEnoughStatsPoint checks only the stats listed here, so a stat left out of this array
    /// never signals an affordable upgrade.
    /// </summary>
    public static readonly Stats[] StatsUIOrder = new Stats[]
    {
        Stats.BulletDamage, Stats.FireRate, Stats.FireRange, Stats.CriticChance, Stats.Supershot, Stats.BulletSpeed,
        Stats.MoveSpeed, Stats.BoostSpeed, Stats.PowerSlowLevel, Stats.PowerAllyLevel, Stats.PowerBombLevel
    };

    public static readonly Modules[] ModuleUIOrder = new Modules[]
    {
        Modules.IdolBomb, Modules.IdolSlow, Modules.IdolAlly, 
        Modules.Overcharge,
        Modules.Compass,
        Modules.Teleport, Modules.CollectableScan, Modules.BlueBullet,
        Modules.HpDrop, Modules.HearthCrystal, Modules.FreePower, Modules.BoostCost,
        Modules.Retaliation, Modules.Rage,
        Modules.XpGain, Modules.SpiritDash,
        Modules.PrimordialCrystal,
    };

    public static readonly Stats[] PickupStats = new Stats[]
    {
        Stats.BulletNumber, Stats.Hp, Stats.Energy
    };

    /// <summary>
    /// Low HP means above zero and at most 2 when HpMax exceeds 5, otherwise at most 1. For
    /// example, HpMax 6 with HpCurr 2 is low, but HpMax 5 with HpCurr 2 is not.
    /// </summary>
    public static bool IsLowHp => Player.Instance.Destroyable.HpCurr > 0 && Player.Instance.Destroyable.HpCurr <= (Player.Instance.Destroyable.HpMax > 5 ? 2 : 1);
    public static bool CanTeleport => HasModule(Modules.Teleport) && LocationManager.InOverworld && EncounterClose.Current == null && BiomeManager.Current != Biome.Town && !Player.Powers.InSlowMo;
    public static bool RageMode => HasModule(Modules.Rage) && IsLowHp;
    public static bool PrimordialMode => HasModule(Modules.PrimordialCrystal) && Player.Instance.Destroyable.HpRatio == 1;

    public static bool CanAfford(Stats stats)
    {
        int cost = PlayerData.GetStatsCost(stats);
        // A cost of zero or below counts as unaffordable, however many points the player has.
        return PlayerState.StatsPoints >= cost && cost > 0;
    }

    public static bool IsMaxed(Stats stats)
    {
        var maxLevel = PlayerData.GetStatsData(stats).LevelMax;
        return PlayerState.StatsLevel[stats] >= maxLevel;
    }

    public static bool IsPower(Stats stats)
    {
        return stats == Stats.PowerAllyLevel || stats == Stats.PowerBombLevel || stats == Stats.PowerSlowLevel;
    }

    public static bool HasAMap
    {
        get
        {
            foreach (var value in PlayerState.Map.Values)
            {
                if (value != MapRegionState.Invisible)
                    return true;
            }

            return false;
        }
    }

    public static bool ShotBlocked(Vector2 origin, Vector2 direction, float distance)
    {
        // Only the first collider hit on the fixed layer mask is considered. The shot is blocked
        // only if that collider is tagged Block or BulletBlocker; any other hit counts as clear.
        RaycastHit2D hit = Physics2D.Raycast(origin, direction.normalized, distance, 67125248);
        var blocked = hit.transform != null && (hit.transform.CompareTag("Block") || hit.transform.CompareTag("BulletBlocker"));

        // Shows the ray in the editor: green for a clear shot, red for a blocked one.
        Debug.DrawLine(origin, origin + direction * distance, (!blocked ? Color.green : Color.red).SetAlpha(0.75f));

        return blocked;
    }

    public static int GetStatsLowestLevel(Stats stats)
    {
        // Stats whose enum name begins with "Power" have a minimum level of 1; all others have 0.
        if (stats.Str().StartsWith("Power"))
            return 1;
        else
            return 0;
    }

    public static Transform GetClosestTarget(Vector2 origin, int layersMask, float range, bool checkShotBlocked = true, Vector2 matchingAngle = default, float matchingAngleTolerance = 0, params string[] matchingTags)
    {
        Transform closestTarget = null;
        var targets = Physics2D.OverlapCircleAll(origin, range, layersMask);
        // This starting bound caps the search: a target at squared distance 1000 or more (about
        // 31.6 units) is never returned, whatever range is.
        float minSqrDist = 1000;
        foreach (var target in targets)
        {
            var match = false;
            // An empty matchingTags list accepts colliders with any tag.
            foreach (var matchingTag in matchingTags)
            {
                if (target.CompareTag(matchingTag))
                {
                    match = true;
                    break;
                }
            }

            // The Destroyable may sit on the collider or on a parent; targets without one, or
            // already destroyed, are skipped.
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable == null)
                destroyable = target.GetComponentInParent<Destroyable>();

            if (match || matchingTags.Length == 0)
            {
                if (destroyable != null && !destroyable.IsDestroyed)
                {

                    // Distance and angle are measured from the player's position, while the
                    // line-of-sight ray below starts at origin.
                    Vector2 diff = target.transform.position - Player.Position;
                    // Vector2.zero equals default, so a zero matchingAngle turns the angle filter
                    // off. Otherwise the target must lie strictly within matchingAngleTolerance
                    // degrees of it.
                    if (matchingAngle == default || Vector2.Angle(matchingAngle, diff.normalized) < matchingAngleTolerance)
                    {
                        var dist = diff.sqrMagnitude;
                        if (dist < minSqrDist)
                        {
                            
                            // The raycast runs only for a candidate nearer than the current best,
                            // so line-of-sight checks are done only where they could change the
                            // result.
                            if(!checkShotBlocked || !ShotBlocked(origin, diff, diff.magnitude))
                            {
                                minSqrDist = dist;
                                closestTarget = target.transform;
                            }
                        }    
                    }
                }
            }

        }

        return closestTarget;
    }

    public static Transform GetRelevantTarget(bool checkAngle = false)
    {
        // The search radius is 1.5 × FireRange; for example, FireRange 8 searches 12 units. When
        // checkAngle is false, the zero aim vector turns the angle filter off.
        return GetClosestTarget(Player.Position, 12288, 
             PlayerStats.FireRange * 1.5f, true, checkAngle ? Player.Control.AimInput : Vector2.zero,
            checkAngle ? PlayerData.AimAssistMaxAngle : 0, "Enemy", "Boss", "CrystalEmptyBoss");
    }

    public static bool HasEnergyUse => PlayerState.Skills[Skill.Supershot] || PlayerState.Skills[Skill.Boost];
    public static bool HasWeaponItem => PlayerStats.BulletNumber != 0;
    public static bool HasModule(Modules m) => PlayerState.Modules[m];
    public static int NbModuleOwned
    {
        get
        {
            var nb = 0;
            foreach (var module in EnumHelper.ToArray<Modules>())
            {
                if (PlayerState.Modules[module])
                    nb++;
            }

            return nb;
        }
    }

    public static bool HasPower(Power p) => PlayerStats.GetPowerStats(p) != 0;

    public static bool HasNoPower
    {
        get
        {
            foreach (Power p in EnumHelper.ToArray<Power>())
            {
                if (HasPower(p))
                    return false;
            }

            return true;
        }
    }

    public static bool HasEnoughStatsPoint
    {
        get
        {
            foreach (var stats in StatsUIOrder)
            {
                if (CanAfford(stats) && !IsMaxed(stats))
                    return true;
            }

            return false;
        }
    }

    public static bool HasPowerToLoad
    {
        get
        {
            foreach (var power in EnumHelper.ToArray<Power>())
            {
                if (HasPower(power) && Player.Powers.LoadRatio[power] < 1f)
                {

                    // Slow during slow motion and Ally while active are not counted as charging.
                    if (power == Power.Slow && Player.Powers.InSlowMo)
                        continue;

                    if (power == Power.Ally && Player.Powers.AllyActive)
                        continue;

                    return true;
                }
            }

            return false;
        }
    }

    public static Power PowerNotLoaded
    {
        get
        {
            if (HasPower(Power.Bomb) && Player.Powers.LoadRatio[Power.Bomb] < 1f)
                return Power.Bomb;
            if (HasPower(Power.Slow) && Player.Powers.LoadRatio[Power.Slow] < 1f)
                return Power.Slow;
            // Ally is the fallback whenever Bomb and Slow are each either fully loaded or not
            // owned; Ally's own ownership and charge are not checked.
            return Power.Ally;
        }
    }

    public static bool StatsButtonAvailable(Stats id)
    {
        switch (id)
        {
            case Stats.PowerBombLevel:
                // Power buttons appear only once that power reaches level 1, and the boost and
                // supershot buttons appear only once their skill is unlocked.
                return PlayerStats.PowerBombLevel >= 1;
            case Stats.PowerSlowLevel:
                return PlayerStats.PowerSlowLevel >= 1;
            case Stats.PowerAllyLevel:
                return PlayerStats.PowerAllyLevel >= 1;
            case Stats.BoostSpeed:
                return PlayerState.Skills[Skill.Boost];
            case Stats.Supershot:
                return PlayerState.Skills[Skill.Supershot];
            default:
                return true;
        }
    }
}
