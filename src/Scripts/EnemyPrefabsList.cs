/*
 * Stores enemy prefab arrays per enemy type in an asset and picks one prefab by type, tier and
 * size.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyPrefabsList", menuName = "ScriptableObjects/EnemyPrefabsList")]
public class EnemyPrefabsList : SerializedScriptableObject
{

    [SerializeField] private Dictionary<EnemyType, Enemy[]> enemiesPrefabs = null;

    public Enemy Get(EnemyType type, int tier, int size)
    {
        // A type with no entry returns null instead of throwing.
        if (!enemiesPrefabs.ContainsKey(type)) return null;
        // Each tier holds three sizes, both 1-based: tier 2, size 1 gives index (2-1)*3+1-1 = 3.
        return enemiesPrefabs[type][(tier - 1) * 3 + size - 1];
    }
}
