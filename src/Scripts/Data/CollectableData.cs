/*
 * Holds inspector-configured lookup tables that map objectives and regions to lists of collectable
 * strings, and regions to their objectives. Code reaches the tables through a lazily loaded static
 * accessor.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "ObjectiveData", menuName = "ScriptableObjects/ObjectiveData")]
public class CollectableData : SerializedScriptableObject
{
    private static CollectableData instance;
    public static CollectableData Instance
    {
        get
        {
            // The asset named "CollectableData" is loaded from Resources on first access and
            // cached. If no such asset is found, the field stays null, so every later access tries
            // the load again.
            if (instance == null) instance = Resources.Load<CollectableData>("CollectableData");
            return instance;
        }
    }

    [SerializeField] public Dictionary<MapObjective, List<string>> CollectableIndoor;
    [SerializeField] public Dictionary<MapRegion, List<string>> CollectableOutdoor;
    [SerializeField] public Dictionary<MapRegion, List<MapObjective>> LocationsPerRegions; // used as list of unique dungeon key 
}
