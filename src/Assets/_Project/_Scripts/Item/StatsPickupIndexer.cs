/*
 * Behaviour that also runs in edit mode and holds a map from Stats values to integer indexes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class StatsPickupIndexer : MonoBehaviour
{
    private Dictionary<Stats, int> indexes = new Dictionary<Stats, int>();
}
