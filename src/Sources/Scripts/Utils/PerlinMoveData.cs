using System;
using UnityEngine;

/// <summary> How a transform moves along a perlin noise. </summary>
[Serializable]
public class PerlinMoveData
{
    public PerlinMoveMode Mode;
    public Vector2 Amount;
    public float Frequency;
}
