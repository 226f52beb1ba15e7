/*
 * Static helpers that round rotations, directions, durations and positions to fixed steps.
 */
using System.Linq;
using UnityEngine;

public static class SnapHelper
{
    public const float DurationGrid = .05f;

    /// <summary>
    /// 360 is listed so that angles such as 350 snap to it rather than jumping back to 45 or 315.
    /// </summary>
    private static readonly int[] AngleDir8 = new int[] { 0, 45, 90, 135, 180, 225, 270, 315, 360 };

    public static void Angle8(Transform transform)
    {
        transform.SetEulerZ(AngleDir8.OrderBy(x => Mathf.Abs(transform.eulerAngles.z - x)).First());
    }

    public static Vector2 Direction4(Vector2 direction)
    {
        return Maths.SnapDirectionToAngle(direction, 90).normalized;
    }

    public static float Duration(float value)
    {
        var snap = 20f;
        // Rounds to steps of 0.05: 0.37 becomes 7.4, then 7, then 0.35.
        return Mathf.Round(value * snap) / snap;
    }

    public static void SnapTransformToGrid(Transform transform)
    {
        // Rounds x and y to the nearest integer and sets z to 0.
        transform.position = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
    }

    public static void MoveRigidToGrid(Rigidbody2D rigid)
    {
        rigid.position = new Vector3(Mathf.RoundToInt(rigid.position.x), Mathf.RoundToInt(rigid.position.y));
    }
}
