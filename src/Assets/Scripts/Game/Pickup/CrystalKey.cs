/*
 * Dungeon key pickup that stays hidden once its name is set in WorldState. Collecting it passes 1
 * to SetDungeonKeys.
 */
using UnityEngine;

public class CrystalKey : Pickup
{
    protected override void OnGameStateLoaded()
    {
        Restore();

        gameObject.SetActive(WorldState.Get(name) == false);
    }

    protected override void EndCollect()
    {
        base.EndCollect();
        PlayerState.SetDungeonKeys(1);
        WorldState.Set(name, true);
    }
}
