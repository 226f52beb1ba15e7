using System;
using UnityEngine;

/// <summary> A smooth noise over time, between -amount and amount. Different offsets give independent noises. </summary>
[Serializable]
public struct PerlinNoise
{
    [SerializeField] private float amount;
    [SerializeField] private float frequency;

    public PerlinNoise(float amount, float frequency)
    {
        this.amount = amount;
        this.frequency = frequency;
    }

    /// <summary> The noise now, for the given offset (e.g. 0 for X, 1000 for Y). </summary>
    public float Get(float offset) => Get(offset, Time.time);

    public float Get(float offset, float time) => (Mathf.PerlinNoise(time * frequency + offset, offset) * 2f - 1f) * amount;
}
