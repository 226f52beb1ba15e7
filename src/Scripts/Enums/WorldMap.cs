using UnityEngine;
using DG.Tweening;

public enum MapRegionState
{
    Invisible,
    Locked,
    Unlocked,
    Scanned,
}

public enum MapRegion
{
    Green,
    Beach,
    Abyss,
    Forest,
    Desert,
    Swamp,
    SunkenCity,
    Junkyard,
    None,
}
