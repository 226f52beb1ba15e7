/*
 * Keeps game progress as a static dictionary of named boolean flags. The dictionary starts from
 * Default, is read through Get (a missing key counts as false) and is written through Set, which
 * saves the slot on every write. Numbered flags are built by joining a prefix and an index, such
 * as LorePickup3 or ArenaEncounterClose2Medal. The counting properties walk these index ranges or
 * the NPC list through Get. TryFlag gives one-shot events, such as unlocking achievements.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WorldState
{
    public const int MaxNbArenaStage = 10;
    public const int MaxNbNpcTiny = 8;
    public const int MaxNbLorePickup = 5;

    /// <summary>
    /// NbNpcFreed counts these, using each id's Str() as the flag key.
    /// </summary>
    public static readonly NpcIds[] ListNpcToFree = new NpcIds[]
    {
        NpcIds.Academician,
        NpcIds.Blacksmith,
        NpcIds.Familly1,
        NpcIds.Familly2,
        NpcIds.Familly3,
        NpcIds.Explorer,
        NpcIds.MercantHub,
        NpcIds.Healer,
        NpcIds.Bard,
        NpcIds.ScarabCollector
    };

    public const string LorePickup = nameof(LorePickup);
    public const string LorePickupGiven = nameof(LorePickupGiven);
    public const string FinalBossBeaten = nameof(FinalBossBeaten);
    public const string NpcTiny = nameof(NpcTiny);
    public const string Dungeon5Destroyed = nameof(Dungeon5Destroyed);
    public const string CreditSeen = nameof(CreditSeen);
    public const string TurtleArrived = nameof(TurtleArrived);
    public const string CrystalBoss = nameof(CrystalBoss);

    public const string Introduced = nameof(Introduced);
    public const string OverworldReached = nameof(OverworldReached);
    public const string Dungeon2Reached = nameof(Dungeon2Reached);
    public const string Dungeon4Reached = nameof(Dungeon4Reached);
    public const string JunkyardReached = nameof(JunkyardReached);
    public const string ArenaEncounterClose = nameof(ArenaEncounterClose);
    public const string FirstPowerCollected = nameof(FirstPowerCollected);
    public const string LoreTabletRead = nameof(LoreTabletRead);
    public const string FirstBulletShot = nameof(FirstBulletShot);
    public const string BardListened = nameof(BardListened);

    /// <summary>
    /// Unlike its neighbours, this key is the literal "Boss", not its own name.
    /// </summary>
    public const string DungeonBoss = "Boss";
    public const string NpcTree = nameof(NpcTree);
    public const string Medal = nameof(Medal);

    /// <summary>
    /// Builds a new dictionary on each read, with a few flags already true, so a copy taken from it
    /// is never changed by later edits to the State.
    /// </summary>
    public static Dictionary<string, bool> Default
    {
        get
        {
            Dictionary<string, bool> d = new();

            d.Add("BossDungeon4", true);
            d.Add(NpcIds.UnchosenPurpleSnow.Str(), true);
            d.Add(NpcIds.PrimordialScarab.Str(), true);
            d.Add(NpcIds.MercantJar.Str(), true);
            d.Add(NpcIds.MercantBush.Str(), true);
            d.Add(NpcIds.MercantFrogger.Str(), true);

            return d;
        }
    }

    /// <summary>
    /// Returns false at the first achievement whose Str() key is unset or false, so an empty
    /// Achievements enum yields true.
    /// </summary>
    public static bool AllAchievementsDone
    {
        get
        {
            foreach(Achievements ach in EnumHelper.ToArray<Achievements>())
            {
                if(!Get(ach.Str()))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Returns the lowest index from 1 to MaxNbLorePickup that is found but not yet given, for
    /// example found 1, 2 and 4 with 1 given returns 2, or -1 if none match.
    /// </summary>
    public static int NextTabletIndexToGive
    {
        get
        {
            for(int i = 1; i <= MaxNbLorePickup; i++)
            {
                bool found = Get(LorePickup + i);
                bool given = Get(LorePickupGiven+i);

                if (found && !given)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    public static int TotalTabletGiven
    {
        get
        {
            int total = 0;

            for (int i = 1; i <= MaxNbLorePickup; i++)
            {
                if (Get(LorePickupGiven + i))
                {
                    total++;
                }
            }

            return total;
        }
    }

    public static int NbNpcTinyFreed
    {
        get
        {
            int total = 0;

            for (int i = 0; i <= MaxNbNpcTiny; i++)
            {
                if (Get(NpcTiny + i))
                {
                    total++;
                }
            }

            return total;
        }
    }

    public static int NbNpcFreed
    {
        get
        {
            int total = 0;

            foreach (NpcIds n in ListNpcToFree)
            {
                if (Get(n.Str()))
                {
                    total++;
                }
            }

            return total;
        }
    }

    public static int NbArenaStageDone
    {
        get
        {
            int total = 0;

            // Arena stages are indexed 0 to MaxNbArenaStage - 1, unlike lore pickups, which start
            // at 1.
            for (int i = 0; i < MaxNbArenaStage; i++)
            {
                if (ArenaIsDone(i))
                {
                    total++;
                }
            }

            return total;
        }
    }

    public static int NbArenaStageClean
    {
        get
        {
            int total = 0;

            for (int i = 0; i < MaxNbArenaStage; i++)
            {
                if (ArenaIsDoneClean(i))
                {
                    total++;
                }
            }

            SGDebug.Log("NbArenaStageClean = " + total);
            return total;
        }
    }

    public static bool ArenaIsDone(int i)
    {
        return Get(ArenaEncounterClose + i);
    }

    public static bool ArenaIsDoneClean(int i)
    {
        // String concatenation gives keys like ArenaEncounterClose3Medal, which is separate from
        // the plain completion flag.
        return Get(ArenaEncounterClose + i + Medal);
    }

    public static bool Get(string name)
    {
        // Unknown names read as false, so a flag never set behaves the same as one set to false.
        if (!State.ContainsKey(name))
        {
            return false;
        }

        return State[name];
    }

    public static void Set(string name, bool value)
    {
        SGDebug.Log("Set WorldState " + name + " = " + value);
        State[name] = value;
        // Every write triggers a slot save, so code that sets many flags saves once per flag.
        SaveManager.SaveSlot(false);
    }

    /// <summary>
    /// Returns true only on the call that turns the flag on; later calls return false and do not
    /// save again.
    /// </summary>
    public static bool TryFlag(string name)
    {
        if (!Get(name))
        {
            Set(name, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A copy of Default that holds the live state; Set edits this field, not Default.
    /// </summary>
    public static Dictionary<string, bool> State = new(Default);
}
