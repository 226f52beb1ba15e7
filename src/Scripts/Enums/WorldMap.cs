/*
 * Region identifiers and their unlock states for the world map.
 */
using UnityEngine;
using DG.Tweening;

public enum MapRegionState
{
    Locked,
    Unlocked,
    Scanned,
    /// <summary>
    /// Invisible aliases Locked, so both share value 0.
    /// </summary>
    Invisible = Locked,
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
