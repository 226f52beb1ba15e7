/*
 * Serializable holder for one inspector-set distance, exposed read-only as DistanceAppear.
 */
using System;
using UnityEngine;

[Serializable]
public class AIBusherData {

    [SerializeField] private float distanceAppear;

    public float DistanceAppear { get { return distanceAppear; } }

}
