/*
 * Persists one save slot with Easy Save 3. LoadSlot caches the slot file in memory, reads every
 * setting and player or world state key with a default, and backs the file up. SaveSlot writes the
 * same keys to that memory cache and marks it dirty; StoreSaveFile writes the cache to disk at
 * most every 5 seconds unless forced, and BackupRegularly copies the file at most once a minute.
 * CheckSaveState runs over all slots at startup, deleting unreadable backups, restoring missing or
 * unreadable saves from backup, and deleting saves older than the oldest compatible version.
 * LoadSlot must run before saving, since it creates the cacheSettings that SaveSlot and
 * StoreSaveFile use.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SaveManager
{
    /// <summary>
    /// Keys shared by LoadSlot and SaveSlot; renaming one makes existing saves fall back to the
    /// default for that key.
    /// </summary>
    public class Id
    {
        public const string AccessibilityChanged = "AccessibilityChanged";
        public const string Crystalized = "Crystalized";
        public const string CrystalSuper = "CrystalSuper";
        public const string CurrCheckpoint = "CurrCheckpoint";
        public const string CurrLocation = "CurrLocation";
        public const string Difficulty = "Difficulty";
        public const string DifficultyLowestChosen = "DifficultyLowestChosen";
        public const string DungeonKeys = "DungeonKeys";
        public const string DungeonBossKeys = "DungeonBossKeys";
        public const string Invincibility = "Invincibility";
        public const string InfiniteEnergy = "InfiniteEnergy";
        public const string GameSpeed = "GameSpeed";
        public const string GameStats = "GameStats";
        public const string Map = "Map";
        public const string Modules = "Modules";
        public const string CollectableFound = "CollectableFound";
        public const string CollectableGiven = "CollectableGiven";
        public const string Skills = "Skills";
        public const string StatsLevel = "StatsLevel";
        public const string StatsPoints = "StatsPoints";
        public const string UniqueKeys = "UniqueKeys";
        public const string Version = "Version";
        public const string WorldState = "WorldState";
        public const string XpTotal = "XpTotal";
    }

    /// <summary>
    /// Selects the file for every cache, load, save and backup call; slot 2 maps to "Slot2.es3".
    /// </summary>
    public static int CurrentSlot;

    #region Helpers
    public static string GetFileName(int slot) => "Slot" + slot + ".es3";
    public static string CurrentFile => GetFileName(CurrentSlot);
    #endregion


    #region Cache file (no cost since it's stored in RAM, which make saving every 5s)
    private static ES3Settings cacheSettings;
    /// <summary>
    /// Set by SaveSlot and cleared by StoreSaveFile once the cache has been written to disk.
    /// </summary>
    private static bool mustStoreFile;
    private static float lastSaveTime;
    private static float lastBackupTime;
    private static void CacheFile()
    {
        ES3.Save("justToCreateSaveFile", 0, CurrentFile); // just so the save file of this slot is created (to check if it exist)
        ES3.CacheFile(CurrentFile);
        // Saves made with these settings go to the in-memory copy only, not to disk.
        cacheSettings = new ES3Settings(CurrentFile, ES3.Location.Cache);
    }
    #endregion


    #region Startup
    public static void CheckSaveState(SaveSlot[] saveSlots)
    {
        for (int i = 0; i < saveSlots.Length; i++)
        {
            string fileName = GetFileName(i);
            string backupPath = fileName + ".bac";

            // delete incompatible backup
            if (ES3.FileExists(backupPath))
            {
                try
                {
                    // The loaded value is unused; this is only a read test, and a throw means the
                    // backup is unreadable and is deleted.
                    float v = ES3.Load<float>(Id.Version, backupPath, -1);
                }
                catch
                {
                    Debug.LogWarning($"{backupPath}  because unreadable, corrupted or unmatching encryption settings");
                    ES3.DeleteFile(backupPath);
                }
            }

            if (ES3.FileExists(fileName))
            {
                // Stays -1 when the key is missing or the load throws, and the version check in
                // finally skips -1, so a file just restored from backup is not version-checked
                // here.
                float saveV = -1;
                try
                {
                    saveV = ES3.Load<float>(Id.Version, fileName, -1);
                }
                catch
                {
                    Debug.LogWarning($"{fileName} because unreadable, corrupted or unmatching encryption settings");
                    TryRestoreBackup(fileName, saveSlots[i]);
                } 
                finally
                {
                    // For example, with an oldest compatible version of 1.02, a save written by
                    // 1.01 is deleted together with its backup.
                    if (saveV != -1 && saveV < GameManager.BuildSettings.OldestCompatibleVersion)
                    {
                        Debug.LogWarning($"{fileName} deleted because it's dated from a INCOMPATIBLE version (v.{saveV})");
                        DeleteFileAndBackup(fileName);
                    }
                }
            }

            // no save, check for backup
            else
            {
                // The slot file is missing, so a backup is the only way to recover it.
                TryRestoreBackup(fileName, saveSlots[i]);
            }
        }
    }
    public static void TryRestoreBackup(string fileName, SaveSlot saveSlot)
    {
        // On success the slot's view is marked restored; otherwise the slot file is deleted so an
        // unreadable file does not stay.
        if (ES3.RestoreBackup(fileName))
        {
            Debug.Log($"{fileName} backup restored.");
            saveSlot.SetRestoredView(true);
        }
        else
        {
            ES3.DeleteFile(fileName);
            Debug.Log($"{fileName} no backup found");
        }
    }
    #endregion


    #region Delete
    /// <summary>
    /// Removes both the save and its ".bac" copy, the backup path that CheckSaveState checks.
    /// </summary>
    public static void DeleteFileAndBackup(string name)
    {
        Debug.Log("[Freeze] - DeleteFileAndBackup");
        ES3.DeleteFile(name);
        ES3.DeleteFile(name + ".bac");
    }
    public static void DeleteSlot(int slot)
    {
        Debug.Log("[Freeze] - DeleteSlot");
        DeleteFileAndBackup(GetFileName(slot));
    }
    #endregion


    #region Load
    public static void LoadSlot()
    {
        Debug.Log("[Freeze] - LoadSlot");
        // Must come first so the later ES3.Save calls in SaveSlot have cacheSettings to write to.
        CacheFile();
        // A missing version defaults to 99, which is not below 1.021; a save below 1.021, such as
        // 1.02, copies Difficulty into DifficultyLowestChosen instead of reading that key.
        bool lastLoadedBuildCompatible = ES3.Load<float>(Id.Version, CurrentFile, 99) < 1.021f;
        GameSettings.AccessibilityChanged = ES3.Load<bool>(Id.AccessibilityChanged, CurrentFile, GameSettings.AccessibilityChangedDefault);
        GameSettings.Difficulty = ES3.Load<int>(Id.Difficulty, CurrentFile, GameSettings.DifficultyDefault);
        GameSettings.DifficultyLowestChosen = lastLoadedBuildCompatible ? GameSettings.Difficulty : ES3.Load<int>(Id.DifficultyLowestChosen, CurrentFile, GameSettings.DifficultyLowestChosenDefault);
        GameSettings.InfiniteEnergy = ES3.Load<bool>(Id.InfiniteEnergy, CurrentFile, GameSettings.InfiniteEnergyDefault);
        GameSettings.Invincibility = ES3.Load<bool>(Id.Invincibility, CurrentFile, GameSettings.InvincibilityDefault);
        GameSettings.GameSpeed = ES3.Load<float>(Id.GameSpeed, CurrentFile, GameSettings.GameSpeedDefault);
        // Currency is stored under the CollectableFound key.
        PlayerState.Currency = ES3.Load<Dictionary<Currency, int>>(Id.CollectableFound, CurrentFile, PlayerState.CurrencyDefault);
        // Defaults to true, and while it is true SaveSlot skips saving unless forced.
        PlayerState.Crystalized = ES3.Load<bool>(Id.Crystalized, CurrentFile, true);
        PlayerState.CurrCheckpoint = ES3.Load<string>(Id.CurrCheckpoint, CurrentFile, "CaveCheckpoint0");
        PlayerState.CurrLocation = ES3.Load<string>(Id.CurrLocation, CurrentFile, "Cave");
        PlayerState.DungeonKeys = ES3.Load<List<int>>(Id.DungeonKeys, CurrentFile, PlayerState.DungeonKeyDefault);
        PlayerState.DungeonBossKeys = ES3.Load<List<int>>(Id.DungeonBossKeys, CurrentFile, PlayerState.DungeonKeyDefault);
        PlayerState.GameStats = ES3.Load<Dictionary<GameStatsId, float>>(Id.GameStats, CurrentFile, PlayerState.GameStatsDefault);
        PlayerState.Map = ES3.Load<Dictionary<MapRegion, MapRegionState>>(Id.Map, CurrentFile, PlayerState.MapDefault);
        PlayerState.Modules = ES3.Load<Dictionary<Modules, bool>>(Id.Modules, CurrentFile, PlayerState.ModulesDefault);
        PlayerState.Skills = ES3.Load<Dictionary<Skill, bool>>(Id.Skills, CurrentFile, PlayerState.SkillsDefault);
        PlayerState.StatsLevel = ES3.Load<Dictionary<Stats, int>>(Id.StatsLevel, CurrentFile, PlayerState.StatsLevelDefault);
        PlayerState.StatsPoints = ES3.Load<int>(Id.StatsPoints, CurrentFile, 0);
        PlayerState.UniqueKeys = ES3.Load<Dictionary<KeyUse, bool>>(Id.UniqueKeys, CurrentFile, PlayerState.UniqueKeysDefault);
        PlayerState.XpTotal = ES3.Load<int>(Id.XpTotal, CurrentFile, 0);
        WorldState.State = ES3.Load<Dictionary<string, bool>>(Id.WorldState, CurrentFile, WorldState.Default);

        // World flags are adjusted before achievements are replayed, and the backup is taken only
        // after every key has been read without throwing.
        PostLaunchUpdateHandler();
        SteamIntegration.SendUnlockedAchievementsToSteam();
        ES3.CreateBackup(CurrentFile);
    }
    #endregion


    #region Save
    public static void SaveSlot(bool forceSave = false)
    {
        // && binds tighter than ||, so forceSave saves on its own; otherwise the player must not
        // be crystalized and GameManager.SaveGame must be true.
        if (!PlayerState.Crystalized && GameManager.SaveGame || forceSave)
        {
            ES3.Save(Id.AccessibilityChanged, GameSettings.AccessibilityChanged, cacheSettings);
            ES3.Save(Id.Difficulty, GameSettings.Difficulty, cacheSettings);
            ES3.Save(Id.DifficultyLowestChosen, GameSettings.DifficultyLowestChosen, cacheSettings);
            ES3.Save(Id.InfiniteEnergy, GameSettings.InfiniteEnergy, cacheSettings);
            ES3.Save(Id.Invincibility, GameSettings.Invincibility, cacheSettings);
            ES3.Save(Id.GameSpeed, GameSettings.GameSpeed, cacheSettings);
            ES3.Save(Id.CollectableFound, PlayerState.Currency, cacheSettings);
            ES3.Save(Id.Crystalized, PlayerState.Crystalized, cacheSettings);
            ES3.Save(Id.CurrCheckpoint, PlayerState.CurrCheckpoint, cacheSettings);
            ES3.Save(Id.CurrLocation, PlayerState.CurrLocation, cacheSettings);
            ES3.Save(Id.DungeonKeys, PlayerState.DungeonKeys, cacheSettings);
            ES3.Save(Id.DungeonBossKeys, PlayerState.DungeonBossKeys, cacheSettings);
            ES3.Save(Id.GameStats, PlayerState.GameStats, cacheSettings);
            ES3.Save(Id.Map, PlayerState.Map, cacheSettings);
            ES3.Save(Id.Modules, PlayerState.Modules, cacheSettings);
            ES3.Save(Id.Skills, PlayerState.Skills, cacheSettings);
            ES3.Save(Id.StatsLevel, PlayerState.StatsLevel, cacheSettings);
            ES3.Save(Id.StatsPoints, PlayerState.StatsPoints, cacheSettings);
            ES3.Save(Id.UniqueKeys, PlayerState.UniqueKeys, cacheSettings);
            // The current build version is written here, and CheckSaveState later compares it with
            // OldestCompatibleVersion.
            ES3.Save(Id.Version, GameManager.BuildSettings.Version, cacheSettings);
            ES3.Save(Id.XpTotal, PlayerState.XpTotal, cacheSettings);
            ES3.Save(Id.WorldState, WorldState.State, cacheSettings);
            // Nothing has reached disk yet; StoreSaveFile writes the cache later.
            mustStoreFile = true;
        }
        else Debug.Log("Could not SaveSlot");
    }
    static void PostLaunchUpdateHandler()
    {
        // Load-time update: a save with OverworldStrongDoor3 set also gets Dungeon2Reached, and
        // this runs again on every load.
        if (WorldState.Get("OverworldStrongDoor3")) WorldState.Set("Dungeon2Reached", true);
    }
    #endregion


    // could also be solved with async void with delay but not compatible with webgl or android
    public static void BackupRegularly()
    {
        // Meant to be called repeatedly; Time.time throttles it to one backup per 60 seconds, and
        // since lastBackupTime starts at 0 the first backup comes after 60 seconds of play.
        if (Time.time - lastBackupTime > 60)
        {
            Debug.Log("[Freeze] - CreateBackup");
            lastBackupTime = Time.time;
            ES3.CreateBackup(CurrentFile);
        }
    }
    public static void StoreSaveFile(bool force)
    {
        // Force skips only the 5 second wait, not the dirty check; with a last store at 10s, an
        // unforced call at 13s does nothing and keeps the flag, so a call after 15s writes.
        if (mustStoreFile && (Time.time - lastSaveTime > 5 || force))
        {
            Debug.Log("[Freeze] - StoreSaveFile");
            lastSaveTime = Time.time;
            ES3.StoreCachedFile(CurrentFile, cacheSettings);
        }
        else return;
        // Reached only after a write, because the else branch returns first.
        mustStoreFile = false;
    }
}
