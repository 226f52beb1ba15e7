using UnityEngine;

/// <summary> Set of utils related to debug drawing </summary>
public static class ExtensionsToDebug
{
    #region Public static methods

    /// <summary> Draws a 2D box cast: the box at its origin, at its end, and the lines between their corners. </summary>
    ///
    /// <param name="origin">	The center of the box at the start. </param>
    /// <param name="size">	 	The size of the box. </param>
    /// <param name="angle">	The angle of the box in degrees. </param>
    /// <param name="direction">The direction of the cast. </param>
    /// <param name="distance">	The distance of the cast. </param>
    /// <param name="color">	The color of the lines. </param>
    public static void DrawBoxCast2D(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, Color color)
    {
        // The direction is normalized, so only distance sets how far the end box is from the
        // origin.
        Vector2 end = origin + direction.normalized * distance;
        Quaternion rotation = Quaternion.Euler(0, 0, angle);
        Vector2 half = size / 2;
        Vector2[] corners =
        {
            rotation * new Vector2(-half.x, -half.y), rotation * new Vector2(-half.x, half.y),
            rotation * new Vector2(half.x, half.y), rotation * new Vector2(half.x, -half.y)
        };
        for (int i = 0; i < corners.Length; i++)
        {
            // Wraps to corner 0 after the last corner to close each box; the third line joins
            // matching corners of both boxes.
            Vector2 next = corners[(i + 1) % corners.Length];
            Debug.DrawLine(origin + corners[i], origin + next, color);
            Debug.DrawLine(end + corners[i], end + next, color);
            Debug.DrawLine(origin + corners[i], end + corners[i], color);
        }
    }

    #endregion
}
