/// <summary>
/// Achievement identifiers with implicit values counted from 0 in declaration order. Inserting or
/// reordering a member changes the value of every member after it, so anything that keys on the
/// integer value shifts with it.
/// </summary>
public enum Achievements
{
    BeatBoss1,
    BeatBoss2,
    BeatBoss3,
    BeatBossBeach,
    BeatBossFinal,
    BeatBossSnaker,
    BeatBossTrueLast,

    CompleteGameEasy,
    CompleteGameNormal,
    CompleteGameHard,

    CompleteArena,

    DestroyBigEnemies,
    DestroyCoconuts,
    DestroyHouseJars,

    DowngradeOnce,
    FallInWater,
    FallFrom5thFloor,

    Find3Scarab,
    FreeAllNpc,

    FindAllScarabs,
    FindAllModules,

    FindModuleRage,

    FindEnergyMaxInDoubleSecret,

    ListenBard,

    MeetPrimordialScarab,

    ReadAllLore,
    ReuniteFamilly,

    UseGun,

    WakeUpTree,
    WakeUpTurtle,

    WinRace,
    WinAllRaces,

    TheEnd,
    AllArenaMedals,
}
