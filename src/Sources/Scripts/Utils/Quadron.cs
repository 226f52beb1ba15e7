using System;
using UnityEngine;

/// <summary> A min/max range on X and on Y (a rectangle of values), set in the inspector. </summary>
[Serializable]
public struct Quadron
{
    public Couple X;
    public Couple Y;

    public Quadron(float xMin, float xMax, float yMin, float yMax)
    {
        X = new Couple(xMin, xMax);
        Y = new Couple(yMin, yMax);
    }

    /// <summary> The same ranges, widened by the extents on each side. </summary>
    public Quadron Resize(Vector2 extents) => new Quadron(X.Min - extents.x, X.Max + extents.x, Y.Min - extents.y, Y.Max + extents.y);

    /// <summary> A random point in the ranges. </summary>
    public Vector2 Randomize() => new Vector2(X.Rand, Y.Rand);
}
