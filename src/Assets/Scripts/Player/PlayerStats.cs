/*
 * Turns stored stat levels into gameplay values: each property looks up the current level in
 * PlayerState.StatsLevel and maps it through that stat's data from PlayerData, recomputing on
 * every read. Integer stats round the result, and critical chance is further scaled by
 * PlayerStatsDerived.CriticMod.
 */
#region

using UnityEngine;

#endregion

public static class PlayerStats
{
    public static float BoostSpeed => Compute(Stats.BoostSpeed);
    public static int BulletNumber => ComputeInt(Stats.BulletNumber);
    public static int BulletSpeed => ComputeInt(Stats.BulletSpeed);
    public static float BulletDamage => Compute(Stats.BulletDamage);
    public static float CriticChance => Compute(Stats.CriticChance) * PlayerStatsDerived.CriticMod;
    public static int Energy => ComputeInt(Stats.Energy);
    public static float FireRate => Compute(Stats.FireRate);
    /// <summary>
    /// Declared float but computed through ComputeInt, so the value is always a whole number.
    /// </summary>
    public static float FireRange => ComputeInt(Stats.FireRange);
    public static int Hp => ComputeInt(Stats.Hp);
    public static float MoveSpeed => Compute(Stats.MoveSpeed);
    public static int PowerBombLevel => ComputeInt(Stats.PowerBombLevel);
    public static int PowerSlowLevel => ComputeInt(Stats.PowerSlowLevel);
    public static int PowerAllyLevel => ComputeInt(Stats.PowerAllyLevel);
    public static int Supershot => ComputeInt(Stats.Supershot);

    public static int GetPowerStats(Power power)
    {
        switch (power)
        {
            case Power.Bomb:
                return PowerBombLevel;
            case Power.Slow:
                return PowerSlowLevel;
            case Power.Ally:
                return PowerAllyLevel;
            default:
                // Any other power has no level and yields 0.
                return 0;
        }
    }

    public static float Compute(Stats id, int level = -1)
    {
        // -1 means use the saved level, which must exist in StatsLevel; passing a level previews
        // another one without changing state.
        level = level == -1 ? PlayerState.StatsLevel[id] : level;
        var data = PlayerData.GetStatsData(id);
        // The float cast avoids integer division: level 3 with LevelMax 10 gives ratio 0.3 rather
        // than 0.
        return data.Stats.GetValueByRatio(level / (float) data.LevelMax);
    }

    public static int ComputeInt(Stats id, int level = -1)
    {
        // Mathf.RoundToInt returns the even integer on a .5 tie, so 2.5 becomes 2 and 3.5 becomes
        // 4.
        return Mathf.RoundToInt(Compute(id, level));
    }
}
