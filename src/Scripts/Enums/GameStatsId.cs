/// <summary>
/// Keys for counted game statistics such as deaths and playtime.
/// </summary>
public enum GameStatsId
{
    PlayerDeath,
    Playtime,
    ScarabCaught,
    CoconutDestroyed,
    EnemyDestroyed,
    Size3Destroyed,
}
