/*
 * Holds the player's progress as static, globally shared fields and collections, each starting
 * from a matching default, and exposes setters that change one value at a time. Most setters
 * follow the same order: apply the change, raise the matching event if anything subscribed, then
 * call SaveManager.SaveSlot, so listeners see the new value before the slot is written. The
 * game-stats accessors are the exception and change their dictionary without saving or notifying.
 * Increments are added to the current value, so negative numbers spend or remove.
 */
#region

using System;
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;

#endregion

public static class PlayerState
{
    public const string CurrCheckpointDefault = "CaveCheckpoint0";
    public const string CurrLocationDefault = "Cave";
    public const bool CrystalizedDefault = true;
    public const int StatsPointsDefault = 0;
    public const int XpTotalDefault = 0;

    /// <summary>
    /// Handlers receive only which currency changed, not its amount; they read PlayerState.Currency
    /// for the new value.
    /// </summary>
    public delegate void CollectableHandler(Currency type);

    public static event CollectableHandler CurrencyChanged;
    public static event Action StatsPointsChanged;
    public static event Action KeysChanged;
    public static event Action ModulesChanged;

    public static bool Crystalized = CrystalizedDefault;
    public static string CurrCheckpoint = CurrCheckpointDefault;
    public static string CurrLocation = CurrLocationDefault;

    public static int StatsPoints = StatsPointsDefault;
    public static int XpTotal = XpTotalDefault;

    // ------------------------------------------------ COLLECTIONS ---------------------------------------------------

    #region _

    #region keys

    //key indexes : 0=Cave, 1=Caverns, 2=Giants, 3=Snow, 4=Space, 5=Sun, 6=Gim

    public static List<int> DungeonKeyDefault
    {
        // Builds a fresh list on every read, so copying it into DungeonKeys never shares storage
        // with the default; the seven integer entries are key counts, one per dungeon index listed
        // above.
        get
        {
            var myList = new List<int>();
            myList.Add(0); // Cave
            myList.Add(0); // Caverns
            myList.Add(0); // Giants
            myList.Add(0); // Snow
            myList.Add(0); // Space
            myList.Add(0); // Sun
            myList.Add(0); // Gim
            return myList;
        }
    }

    public static List<int> DungeonBossKeyDefault
    {
        get
        {
            // Same seven-entry layout as the normal key list, holding boss-key counts.
            var myList = new List<int>();
            myList.Add(0); // Cave
            myList.Add(0); // Caverns
            myList.Add(0); // Giants
            myList.Add(0); // Snow
            myList.Add(0); // Space
            myList.Add(0); // Sun
            myList.Add(0); // Gim
            return myList;
        }
    }

    #endregion

    #region Lore Tablets Owned

    public static List<bool> LoreTabletOwnedDefault
    {
        get
        {
            // Builds six false entries as a new list on each read, one entry fewer than the key
            // lists.
            var myList = new List<bool>();
            myList.Add(false); // Cave
            myList.Add(false); // Space
            myList.Add(false); // Sun
            myList.Add(false); // Snow
            myList.Add(false); // Giants
            myList.Add(false); // Gim
            return myList;
        }
    }

    #endregion

    #region Currency

    /// <summary>
    /// Built by CollectionHelper.DefaultEnum on each read; the live Currency dictionary is a copy,
    /// so editing it leaves the default untouched.
    /// </summary>
    public static Dictionary<Currency, int> CurrencyDefault => CollectionHelper.DefaultEnum<Currency, int>();

    /// <summary>
    /// Copy constructors give every live collection its own storage; setters index these directly,
    /// so a key or index absent from the default makes the increment-style setters throw.
    /// </summary>
    public static List<int> DungeonKeys = new List<int>(DungeonKeyDefault);

    public static List<int> DungeonBossKeys = new List<int>(DungeonBossKeyDefault);

    public static Dictionary<Currency, int> Currency = new Dictionary<Currency, int>(CurrencyDefault);

    #endregion

    #region GameStats

    /// <summary>
    /// Unlike the other dictionaries, GameStats is reached through accessors that add a missing id
    /// with 0 instead of throwing.
    /// </summary>
    public static Dictionary<GameStatsId, float> GameStatsDefault => CollectionHelper.DefaultEnum<GameStatsId, float>();

    public static Dictionary<GameStatsId, float> GameStats = new Dictionary<GameStatsId, float>(GameStatsDefault);

    #endregion

    #region Levels

    public static Dictionary<Stats, int> StatsLevelDefault => CollectionHelper.DefaultEnum<Stats, int>();

    public static Dictionary<Stats, int> StatsLevel = new Dictionary<Stats, int>(StatsLevelDefault);

    #endregion

    #region Map

    public static Dictionary<MapRegion, MapRegionState> MapDefault => CollectionHelper.DefaultEnum<MapRegion, MapRegionState>();

    public static Dictionary<MapRegion, MapRegionState> Map = new Dictionary<MapRegion, MapRegionState>(MapDefault);

    #endregion

    #region Skill

    public static Dictionary<Skill, bool> SkillsDefault => CollectionHelper.DefaultEnum<Skill, bool>();

    public static Dictionary<Skill, bool> Skills = new Dictionary<Skill, bool>(SkillsDefault);

    #endregion

    #region Modules

    public static Dictionary<Modules, bool> ModulesDefault => CollectionHelper.DefaultEnum<Modules, bool>();

    public static Dictionary<Modules, bool> Modules = new Dictionary<Modules, bool>(ModulesDefault);

    #endregion

    #region KeyUse

    public static Dictionary<KeyUse, bool> UniqueKeysDefault => CollectionHelper.DefaultEnum<KeyUse, bool>();

    public static Dictionary<KeyUse, bool> UniqueKeys = new Dictionary<KeyUse, bool>(UniqueKeysDefault);

    #endregion

    #endregion

    // -------------------------------------------------- API ---------------------------------------------------

    #region Functions

    public static void SetCurrency(Currency type, int increment)
    {
        // The += on the indexer throws KeyNotFoundException if type is absent. Example: with 10
        // stored, SetCurrency(type, -3) leaves 7, fires CurrencyChanged(type), then saves.
        Currency[type] += increment;
        if (CurrencyChanged != null)
            CurrencyChanged(type);
        SaveManager.SaveSlot();
    }

    public static void SetCrystalized(bool value)
    {
        Crystalized = value;
        SaveManager.SaveSlot();
    }

    public static void SetCurrentCheckpoint(string name)
    {
        CurrCheckpoint = name;
        SaveManager.SaveSlot();
    }

    public static void SetCurrentLocation(string name)
    {
        CurrLocation = name;
        SaveManager.SaveSlot();
    }

    public static void SetDungeonKeys(int increment)
    {
        // Applies to the dungeon chosen by LocationManager.DungeonIndex, which must lie in 0–6 for
        // the seven-entry list or the indexer throws ArgumentOutOfRangeException.
        DungeonKeys[LocationManager.DungeonIndex] += increment;
        if (KeysChanged != null)
            KeysChanged();
        SaveManager.SaveSlot();
    }

    public static void SetDungeonBossKeys(int increment)
    {
        // Boss keys share KeysChanged with normal and unique keys, so a listener cannot tell which
        // kind changed.
        DungeonBossKeys[LocationManager.DungeonIndex] += increment;
        if (KeysChanged != null)
            KeysChanged();
        SaveManager.SaveSlot();
    }

    public static float GetGameStats(GameStatsId id)
    {
        // Even a read registers an unseen id with 0, mutating GameStats without saving.
        if (!GameStats.ContainsKey(id))
            GameStats.Add(id, 0);
        return GameStats[id];
    }

    public static void SetGameStats(GameStatsId id, float increment)
    {
        if (!GameStats.ContainsKey(id))
            GameStats.Add(id, 0);
        // This method itself neither raises an event nor calls SaveSlot, so the new total is
        // written only by some later save.
        GameStats[id] += increment;
    }

    public static void SetMap(MapRegion mapRegion, MapRegionState value)
    {
        // Assigns rather than increments, so a region missing from the dictionary is added instead
        // of throwing; the same holds for SetModule, SetSkill and SetUniqueKey.
        Map[mapRegion] = value;
        SaveManager.SaveSlot();
    }

    public static void SetModule(Modules item, bool value)
    {
        Modules[item] = value;
        if (ModulesChanged != null)
            ModulesChanged();
        SaveManager.SaveSlot();
    }

    public static void SetStatsLevel(Stats id, int increment)
    {
        // Does not touch StatsPoints; PlayerStats.Compute reads this level on every access, so
        // stat properties reflect it at once, while PlayerWeapon's cached values change only when
        // its UpdateStats runs.
        StatsLevel[id] += increment;
        SaveManager.SaveSlot();
    }

    public static void SetStatsPoint(int increment)
    {
        StatsPoints += increment;
        if (StatsPointsChanged != null)
            StatsPointsChanged();
        SaveManager.SaveSlot();
    }

    public static void SetSkill(Skill id, bool unlocked)
    {
        Skills[id] = unlocked;
        SaveManager.SaveSlot();
    }

    public static void SetUniqueKey(KeyUse id, bool owned)
    {
        UniqueKeys[id] = owned;
        if (KeysChanged != null)
            KeysChanged();
        SaveManager.SaveSlot();
    }

    public static void SetXpTotal(int increment)
    {
        // Unlike stats points, XP changes raise no event.
        XpTotal += increment;
        SaveManager.SaveSlot();
    }

    #endregion
}
