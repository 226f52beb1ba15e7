using System.Collections.Generic;
using UnityEngine;

/// <summary> Set of maths utils: angles, directions and randoms </summary>
public static class Maths
{
    #region Public static properties (Random)

    /// <summary> A random value between 0 and 1. </summary>
    public static float Rand => Random.value;

    /// <summary> True one time out of two. </summary>
    public static bool FlipCoin => Random.value < 0.5f;

    /// <summary> 1 or -1. </summary>
    public static float RandSign => FlipCoin ? 1f : -1f;

    /// <summary> One of the 4 directions (right, left, up, down). </summary>
    public static Vector2 RandDirection => AngleToVector(Random.Range(0, 4) * 90f).Round();

    /// <summary> A random vector whose coordinates are between -1 and 1. </summary>
    public static Vector2 RandVector2 => new Vector2(RandSplit(1f), RandSplit(1f));

    #endregion
    #region Public static methods (Random)

    /// <summary> A random value between -value and value. </summary>
    public static float RandSplit(float value) => Random.Range(-value, value);

    #endregion
    #region Public static methods (Angles)

    /// <summary> The unit vector of an angle in degrees. </summary>
    public static Vector2 AngleToVector(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    /// <summary> The angle of a vector in degrees, from -180 to 180. </summary>
    public static float VectorToAngle(Vector2 vector) => Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;

    /// <summary> The angle of a vector in degrees, from 0 to 360. </summary>
    public static float VectorToAngle360(Vector2 vector)
    {
        float angle = VectorToAngle(vector);
        return angle < 0 ? angle + 360f : angle;
    }

    /// <summary> The same angle brought between -180 and 180. </summary>
    public static float ClampAngle(float angle)
    {
        angle %= 360f;
        if (angle > 180f) angle -= 360f;
        else if (angle < -180f) angle += 360f;
        return angle;
    }

    /// <summary> The direction snapped to the closest multiple of the angle step. </summary>
    public static Vector2 SnapDirectionToAngle(Vector2 direction, float angleStep)
    {
        float angle = Mathf.Round(VectorToAngle(direction) / angleStep) * angleStep;
        return AngleToVector(angle).Round() * direction.magnitude;
    }

    /// <summary> The possible direction the closest to the given direction. </summary>
    public static Vector2 SnapDirection(Vector2 direction, List<Vector2> possibleDirections)
    {
        Vector2 best = possibleDirections[0];
        float bestDot = float.MinValue;
        foreach (Vector2 possible in possibleDirections)
        {
            float dot = Vector2.Dot(direction.normalized, possible.normalized);
            if (dot > bestDot)
            {
                bestDot = dot;
                best = possible;
            }
        }
        return best;
    }

    #endregion
    #region Public static methods (Numbers)

    public static bool IsDivisble(float value, float divisor) => value % divisor == 0;

    /// <summary> The value, or min if the value is lower. </summary>
    public static float LimitMin(float value, float min) => value < min ? min : value;

    /// <summary> The value rounded to the given number of decimals. </summary>
    public static float RoundDecimals(int decimals, float value)
    {
        float pow = Mathf.Pow(10, decimals);
        return Mathf.Round(value * pow) / pow;
    }

    #endregion
    #region Private static methods

    /// <summary> Removes the float noise of cos/sin on the axes (e.g. 6e-17 instead of 0). </summary>
    private static Vector2 Round(this Vector2 v) => new Vector2(Mathf.Round(v.x * 1e5f) / 1e5f, Mathf.Round(v.y * 1e5f) / 1e5f);

    #endregion
}
