/*
 * Enums for modules, the three powers, follow targets and rotation. Modules has seventeen entries,
 * from the idol modules through Teleport.
 */
using UnityEngine;

public enum Modules
{
    IdolBomb,
    IdolSlow,
    IdolAlly,
    BoostCost,
    XpGain,
    HpDrop,
    PrimordialCrystal,
    HearthCrystal,
    SpiritDash,
    BlueBullet,
    Overcharge,
    CollectableScan,
    Rage,
    Retaliation,
    FreePower,
    Compass,
    Teleport
}

public enum Power
{
    Bomb,
    Slow,
    Ally
}

public enum FollowTargetType
{
    Player,
    Position
}

public enum RotateMode
{
    Pattern,
    Forward,
    Aiming,
    Static,
    ForwardReal,
    Direction,
}

public enum RotateTargetType
{
    Player,
    None
}
