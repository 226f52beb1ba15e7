/*
 * Unlocks Steam achievements from game events and records each unlock as a WorldState flag keyed
 * by the achievement's string, so UnlockAchievement calls SteamAPI only once per save. The Check
 * methods test a boss name, game stats or world flags against fixed thresholds and send every hit
 * through UnlockAchievement. SendUnlockedAchievementsToSteam replays all stored flags to Steam,
 * and SaveManager.LoadSlot calls it after loading a slot. The house-jar count lives only in a
 * static field, while the coconut count is kept in the saved game stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteamIntegration : MiniBehaviour
{
    public static SteamIntegration Instance { get; private set; }
    public static List<string> AchievementsToString => EnumHelper.ToStringList<Achievements>();

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnPlayerRestored()
    {
        // The jar count is never saved and resets here, so all seven jars must be broken without
        // the player being restored in between.
        nbHouseJarDestroyed = 0;
    }

    public static void CheckBoss(string bossName)
    {
        // Matching uses Contains, so a name such as "Boss1Arena" also counts, and one name can
        // satisfy several of these checks.
        if (bossName.Contains("Boss1")) UnlockAchievement(Achievements.BeatBoss1);
        if (bossName.Contains("Boss2")) UnlockAchievement(Achievements.BeatBoss2);
        if (bossName.Contains("Boss3")) UnlockAchievement(Achievements.BeatBoss3);
        if (bossName.Contains("Boss4")) UnlockAchievement(Achievements.BeatBossFinal);
        if (bossName.Contains("BossTrueLast")) UnlockAchievement(Achievements.BeatBossTrueLast);
        if (bossName.Contains("Sheller")) UnlockAchievement(Achievements.BeatBossBeach);
        if (bossName.Contains("Snaker")) UnlockAchievement(Achievements.BeatBossSnaker);
    }

    static int nbHouseJarDestroyed;
    public static void CheckDestroyableDestroyed(string id)
    {
        // The destroyable id is compared with the achievement's own string; coconuts go through
        // PlayerState game stats, which SaveManager writes with the slot.
        if (id == Achievements.DestroyHouseJars.Str()) nbHouseJarDestroyed++;
        else if (id == Achievements.DestroyCoconuts.Str()) PlayerState.SetGameStats(GameStatsId.CoconutDestroyed, 1);

        // The thresholds are 7 jars and 50 coconuts.
        if (id == Achievements.DestroyHouseJars.Str() && nbHouseJarDestroyed >= 7) UnlockAchievement(Achievements.DestroyHouseJars);
        if (id == Achievements.DestroyCoconuts.Str() && PlayerState.GetGameStats(GameStatsId.CoconutDestroyed) >= 50) UnlockAchievement(Achievements.DestroyCoconuts);
    }

    public static void CheckGameCompleted()
    {
        // The tiers stack: a lowest chosen difficulty of 2 unlocks all three, 0 unlocks only Easy,
        // and a negative value unlocks none.
        if (GameSettings.DifficultyLowestChosen >= 0) UnlockAchievement(Achievements.CompleteGameEasy);
        if (GameSettings.DifficultyLowestChosen >= 1) UnlockAchievement(Achievements.CompleteGameNormal);
        if (GameSettings.DifficultyLowestChosen >= 2) UnlockAchievement(Achievements.CompleteGameHard);
    }

    public static void DoubleCheckGameCompleted()
    {
        // The Easy flag shows a completion was already recorded, so the tiers are checked again
        // against the current lowest difficulty.
        if (WorldState.Get(Achievements.CompleteGameEasy.Str())) CheckGameCompleted();
    }

    public static void CheckLoreRead()
    {
        for (int i = 1; i <= 5; i++)
        {
            // Tablets 1 to 5 must all be flagged; the first missing one ends the check.
            if (!WorldState.Get("LoreTabletRead" + i)) return;
        }
        UnlockAchievement(Achievements.ReadAllLore);
    }

    public static void CheckTrackedAchievements()
    {
        if (PlayerState.GetGameStats(GameStatsId.Size3Destroyed) >= 20) UnlockAchievement(Achievements.DestroyBigEnemies);
        if (PlayerState.GetGameStats(GameStatsId.ScarabCaught) >= 3) UnlockAchievement(Achievements.Find3Scarab);
        if (PlayerState.GetGameStats(GameStatsId.ScarabCaught) >= 18) UnlockAchievement(Achievements.FindAllScarabs);
        if (PlayerHelper.NbModuleOwned >= 17) UnlockAchievement(Achievements.FindAllModules);
        if (WorldState.NbArenaStageDone >= WorldState.MaxNbArenaStage) UnlockAchievement(Achievements.CompleteArena);
        if (WorldState.NbArenaStageClean >= WorldState.MaxNbArenaStage) UnlockAchievement(Achievements.AllArenaMedals);
        if (WorldState.NbNpcTinyFreed >= 1) UnlockAchievement(Achievements.WinRace);
        if (WorldState.NbNpcTinyFreed >= WorldState.MaxNbNpcTiny) UnlockAchievement(Achievements.WinAllRaces);
        if (WorldState.NbNpcFreed >= 10) UnlockAchievement(Achievements.FreeAllNpc);
    }

    public static void SendUnlockedAchievementsToSteam()
    {
        foreach (Achievements ach in EnumHelper.ToArray<Achievements>())
        {
            SGDebug.Log(ach.ToString() + " unlocked = " + WorldState.Get(ach.Str()));
            // Every stored flag is sent to Steam again on each load, so unlocks made while the
            // Steam call failed are caught up.
            if (WorldState.Get(ach.Str())) SteamAPI.TryUnlockAchievement(ach);
        }
    }

    public static void UnlockAchievement(Achievements id)
    {
        // The flag is set after the Steam call, and a set flag makes every later call for that id
        // do nothing.
        if (!WorldState.Get(id.Str()))
        {
            SGDebug.Log("UnlockAchievement " + id.ToString());
            SteamAPI.TryUnlockAchievement(id);
            WorldState.Set(id.Str(), true);
        }
    }
}
