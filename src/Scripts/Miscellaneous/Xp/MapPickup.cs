/*
 * A map pickup that unlocks its map region on collection and opens the map to show that region;
 * its object name is its WorldState key.
 */
using UnityEngine;

public class MapPickup : Pickup
{
    public MapRegion MapRegion => mapRegion;

    [SerializeField] private MapRegion mapRegion;

    protected override void OnGameStateLoaded()
    {
        Restore();
        gameObject.SetActive(WorldState.Get(name) == false);
    }

    protected override void EndCollect()
    {
        base.EndCollect();
        PlayerState.SetMap(mapRegion, MapRegionState.Unlocked);
        WorldState.Set(name, true);
        // Assigned before ForceOpenMap is called, so the map already holds the new region when it
        // opens.
        UIManager.Map.NewlyUnlockedRegion = mapRegion;
        UIManager.Instance.ForceOpenMap();
    }

    private void UpdateEditor()
    {
        gameObject.name = "MapPickup" + mapRegion;
    }
}
