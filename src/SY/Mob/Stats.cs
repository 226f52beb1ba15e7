/*
 * Names fifteen stat kinds as integer codes.
 */
namespace SY
{
    public enum Stats
    {
        PowerAllyLevel,
        /// <summary>
        /// Setting 2 leaves 1 unused, and later members count up from here, so PowerSlowLevel is
        /// 15.
        /// </summary>
        BoostSpeed      = 2,
        BulletNumber,
        BulletSpeed,
        _EmptyStatsSlot,
        PowerBombLevel,
        CriticChance,
        Energy,
        FireRange,
        FireRate,
        Hp,
        MoveSpeed,
        Supershot,
        BulletDamage,
        PowerSlowLevel,
    }
}
