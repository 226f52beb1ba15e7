/*
 * Computes completion from WorldState flags. A region's ratio counts the set flags among its
 * outdoor collectables together with the indoor collectables of each location it lists. Overall
 * progress divides the sum of region ratios by eight and gives a percentage with two decimals.
 * IsObjectiveDone maps each MapObjective to the flag, power, module or skill that marks it done,
 * and IsLocationCleared also requires every indoor collectable of that location.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProgressTracker
{
    static Couple CheckCollectable(List<string> collectables)
    {
        // min counts set flags and max counts entries; an empty list yields 0 of 0.
        float min = 0, max = 0;

        foreach (string s in collectables)
        {
            max++;

            if (WorldState.Get(s))
            {
                min++;
            }
        }

        return new Couple(min, max);
    }

    public static float GetRegionProgress(MapRegion region)
    {
        // None returns 0 before any dictionary lookup, so it adds nothing to the overall sum.
        if (region == MapRegion.None)
        {
            return 0;
        }

        Couple progress = CheckCollectable(CollectableData.Instance.CollectableOutdoor[region]);

        foreach (MapObjective obj in CollectableData.Instance.LocationsPerRegions[region])
        {
            Couple objProgress = CheckCollectable(CollectableData.Instance.CollectableIndoor[obj]);

            // Indoor counts are folded into the region's totals, so every collectable weighs the
            // same rather than every location.
            progress.Increase(objProgress.Min, objProgress.Max);
        }

        return progress.Ratio;
    }

    public static float GetOverallProgress()
    {
        float value = 0;

        foreach(MapRegion reg in EnumHelper.ToArray<MapRegion>())
        {
            value += GetRegionProgress(reg);
        }

        // For example, a ratio sum of 5.12345 gives 5.12345 / 8 * 10000 = 6404.3, which rounds to
        // 6404 and returns 64.04.
        return Mathf.RoundToInt(value / 8 * 10000)/100f;
    }

    public static bool IsLocationCleared(MapObjective objective)
    {
        if (!IsObjectiveDone(objective))
        {
            return false;
        }

        Couple c = CheckCollectable(CollectableData.Instance.CollectableIndoor[objective]);

        return c.Min == c.Max;
    }

    public static bool IsObjectiveDone(MapObjective objective)
    {
        // Any objective not listed falls to the default and counts as done, like None.
        return objective switch
        {
            MapObjective.None => true,
            MapObjective.Dungeon1 => WorldState.Get(objective.ToString() + "CrystalBoss"),
            MapObjective.Dungeon2 => WorldState.Get(objective.ToString() + "CrystalBoss"),
            MapObjective.Dungeon3 => WorldState.Get(objective.ToString() + "CrystalBoss"),
            MapObjective.Dungeon4 => WorldState.Get(objective.ToString() + "CrystalBoss"),
            MapObjective.Dungeon5 => WorldState.Get("Dungeon5Destroyed"),

            MapObjective.Temple1 => PlayerHelper.HasPower(Power.Bomb),
            MapObjective.Temple2 => PlayerHelper.HasPower(Power.Slow),
            MapObjective.Temple3 => PlayerHelper.HasPower(Power.Ally),

            MapObjective.Tower4 => PlayerHelper.HasModule(Modules.SpiritDash),

            MapObjective.SkillBoost => PlayerState.Skills[Skill.Boost],
            MapObjective.SkillDash => PlayerState.Skills[Skill.Dash],
            MapObjective.SkillSupershot => PlayerState.Skills[Skill.Supershot],
            MapObjective.SkillHover => PlayerState.Skills[Skill.Hover],

            MapObjective.FreeAcademician => (WorldState.Get(NpcIds.Academician.Str())),
            MapObjective.FreeBard => (WorldState.Get(NpcIds.Bard.Str())),
            MapObjective.FreeBlacksmith => (WorldState.Get(NpcIds.Blacksmith.Str())),
            MapObjective.FreeExplorer => (WorldState.Get(NpcIds.Explorer.Str())),
            MapObjective.FreeFamilly1 => (WorldState.Get(NpcIds.Familly1.Str())),
            MapObjective.FreeFamilly2 => (WorldState.Get(NpcIds.Familly2.Str())),
            MapObjective.FreeFamilly3 => (WorldState.Get(NpcIds.Familly3.Str())),
            MapObjective.FreeHealer => (WorldState.Get(NpcIds.Healer.Str())),
            MapObjective.FreeMercantHub => (WorldState.Get(NpcIds.MercantHub.Str())),
            MapObjective.FreeScarabCollector => (WorldState.Get(NpcIds.ScarabCollector.Str())),

            MapObjective.GotAllCrystalBossKey => GetAllKeyCrystalBoss(),
            MapObjective.TurtleArrived => WorldState.Get(WorldState.TurtleArrived),

            MapObjective.OpenSanctuary => WorldState.Get("CaveStrongDoor4"),
            MapObjective.AwakeTree => WorldState.Get("NpcTree"),
            MapObjective.TrueLastBoss => WorldState.Get(NpcIds.UnchosenBlue.Str()),

            MapObjective.CaveToDungeon2 => WorldState.Get(WorldState.Dungeon2Reached),
            MapObjective.CaveForestJunkyard => WorldState.Get(WorldState.JunkyardReached),
            MapObjective.CaveSunkenToDungeon => WorldState.Get(WorldState.Dungeon4Reached),

            _ => true,
        };
    }

    /// <summary>
    /// True only when the CrystalBoss flags of Dungeon1 to Dungeon4 are all set; Dungeon5 is not
    /// checked.
    /// </summary>
    static bool GetAllKeyCrystalBoss()
    {
        for(int i = 1; i <= 4;i++)
        {
            if (!WorldState.Get("Dungeon"+i+"CrystalBoss"))
            {
                return false;
            }
        }

        return true;
    }
}
