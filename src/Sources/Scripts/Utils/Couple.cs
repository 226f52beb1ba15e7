using System;
using UnityEngine;

/// <summary> A min/max pair of values, set in the inspector. </summary>
[Serializable]
public struct Couple
{
    public float Min;
    public float Max;

    public Couple(float min, float max)
    {
        Min = min;
        Max = max;
    }

    /// <summary> The gap between max and min. </summary>
    public float Distance => Max - Min;

    /// <summary> A random value between min and max. </summary>
    public float Rand => UnityEngine.Random.Range(Min, Max);

    /// <summary> Min relative to max (e.g. 3 out of 4 = 0.75), 0 when max is 0. </summary>
    public float Ratio => Max == 0 ? 0 : Min / Max;

    /// <summary> The value between min and max at the given ratio (0 = min, 1 = max). </summary>
    ///
    /// <param name="ratio">	The ratio. </param>
    /// <param name="clamp">	(optional) Keep the ratio between 0 and 1. </param>
    public float GetValueByRatio(float ratio, bool clamp = false) => clamp ? Mathf.Lerp(Min, Max, ratio) : Mathf.LerpUnclamped(Min, Max, ratio);

    /// <summary> The value kept between min and max. </summary>
    public int Clamp(int value) => (int)Mathf.Clamp(value, Min, Max);

    /// <summary> Adds the values to min and max. </summary>
    public void Increase(float min, float max)
    {
        Min += min;
        Max += max;
    }
}
