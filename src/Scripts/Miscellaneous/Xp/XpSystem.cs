using System;
using UnityEngine;

/// <summary>
/// The player's experience: level and xp inside the level follow PlayerState.XpTotal,
/// each level reached grants a stats point.
/// </summary>

public class XpSystem : MonoBehaviour
{
    private static XpSystem instance = null;
    /// <summary>
    /// Created on first access if none exists, and kept across scene loads.
    /// </summary>
    public static XpSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("XpSystem").AddComponent<XpSystem>();
                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }
    }

    private void Awake()
    {
        // A scene instance replaces whatever instance was held before.
        instance = this;
    }

    public delegate void XpHandler(int value);

    public event XpHandler Increased;
    public event Action LeveledUp;

    /// <summary>
    /// Levels reached from the total xp, 0 at start.
    /// </summary>
    public int Level => Progress(out _);

    /// <summary>
    /// Xp gathered inside the current level.
    /// </summary>
    public int Curr
    {
        get
        {
            Progress(out int xp);
            return xp;
        }
    }

    /// <summary>
    /// Walks the levels up the total xp: the level reached, and the xp left inside it.
    /// </summary>
    private static int Progress(out int xpInLevel)
    {
        // Example: if XpToLevelUp gave 10 for level 0 and 20 for level 1, a total of 25 would give
        // level 1 with 15 xp inside it.
        int level = 0;
        int xp = PlayerState.XpTotal;
        // Level and Curr both walk the levels from 0 on every read.
        while (xp >= PlayerData.XpToLevelUp(level))
        {
            xp -= PlayerData.XpToLevelUp(level);
            level++;
        }

        xpInLevel = xp;
        return level;
    }

    public void Increase(int value)
    {
        // Read before the total changes, so every level crossed by one gain grants a point. A jump
        // from level 1 to 3 gives 2 points and 2 LeveledUp events.
        int levelBefore = Level;

        PlayerState.SetXpTotal(value);

        Increased?.Invoke(value);

        for (int level = levelBefore; level < Level; level++)
        {
            PlayerState.SetStatsPoint(1);
            LeveledUp?.Invoke();
        }
    }
}
