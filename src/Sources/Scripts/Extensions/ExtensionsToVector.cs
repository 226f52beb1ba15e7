using UnityEngine;

/// <summary> Set of utils and extension methods related to Vectors </summary>
public static class ExtensionsToVector
{
    /// <summary>
    /// The camera depth. CamPos moves a point onto it and keeps X and Y.
    /// </summary>
    public const float CamZ = -10;

    #region Public static methods (Simple Read-Only)

    /// <summary> The position on the camera plane (z = -10). </summary>
    public static Vector3 CamPos(this Vector3 pos)
    {
        return new Vector3(pos.x, pos.y, CamZ);
    }

    /// <summary> The angle of the vector in degrees, from -180 to 180. </summary>
    public static float VectorToAngle(this Vector2 vector)
    {
        return Maths.VectorToAngle(vector);
    }

    /// <summary> The angle of the vector in degrees, from 0 to 360. </summary>
    public static float VectorToAngle360(this Vector2 vector)
    {
        return Maths.VectorToAngle360(vector);
    }

    /// <summary> The vector turned by 90 degrees, clockwise or not. </summary>
    public static Vector2 Perpendicular(this Vector2 vector, bool clockwise)
    {
        // Clockwise turns (1, 0) into (0, -1); counterclockwise turns it into (0, 1).
        return clockwise ? new Vector2(vector.y, -vector.x) : new Vector2(-vector.y, vector.x);
    }

    public static Vector2 DirectionFromEnum(this Vector4D direction)
    {
        switch (direction)
        {
            case Vector4D.Right: return Vector2.right;
            case Vector4D.Left: return Vector2.left;
            case Vector4D.Up: return Vector2.up;
            case Vector4D.Down: return Vector2.down;
            // Any value that is not listed gives the zero vector.
            default: return Vector2.zero;
        }
    }

    #endregion
}
