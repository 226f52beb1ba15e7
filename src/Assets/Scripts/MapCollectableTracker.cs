/*
 * Records a collectable's map location, either an objective or an outdoor region. Trackers with
 * only an outdoor region register themselves in a shared static dictionary on Awake, and
 * CheckEditor warns about obsolete or unset locations.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapCollectableTracker : MonoBehaviour
{
    public MapObjective locatedIn;

    public MapRegion locationOutside = MapRegion.None;
    /// <summary>
    /// Keyed by GameObject name, so a same-named tracker that awakens later overwrites the earlier
    /// entry.
    /// </summary>
    public static readonly Dictionary<string, MapCollectableTracker> OutdoorTrackers = new Dictionary<string, MapCollectableTracker>();
    public bool cantBeFoundInWorld;
    
    //INIT

    private void Awake()
    {
        if (locatedIn == MapObjective.Null && locationOutside != MapRegion.None)
            OutdoorTrackers[name] = this;
    }
    public void CheckEditor()
    {
        if (locatedIn.Str().Contains("___") || locationOutside.Str().Contains("___"))
            Debug.LogWarning(name + " MapCollectableTracker is set to obsolete ID");

        // A tracker flagged cantBeFoundInWorld may leave both locations unset without a warning.
        if (locatedIn == MapObjective.Null && locationOutside == MapRegion.None && cantBeFoundInWorld == false)
            Debug.LogWarning(name + " MapCollectableTracker is not set");
    }
}
