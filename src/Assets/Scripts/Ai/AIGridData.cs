/*
 * Inspector-set settings for a grid movement action: move mode, distance, bounce angle, one
 * direction and a list of successive directions. Directions are stored as Vector4D enums and
 * converted to Vector2 with DirectionFromEnum when read, and the step duration is scaled by the
 * global pattern speed modifier unless dontScaleSpeed is set.
 */
using System;
using UnityEngine;

[Serializable]
public class AIGridData : IInfinite {

    /// <summary>
    /// Fixed set of bounce angles in degrees; the serialized bounceAngle defaults to the first of
    /// them, 90.
    /// </summary>
    private readonly int[] bounceAngles = new int[] { 90, -90, 180 };
    [SerializeField] private int bounceAngle = 90;
    [SerializeField] private bool dontScaleSpeed;
    [SerializeField] private GridMoveMode moveMode;
    [SerializeField] private int distance;
    [SerializeField] [DurationMaybeInfinite] private FloatGrid10NoNull stepDuration;
    [SerializeField] [InfiniteSymbol] private bool infinite;
    [SerializeField] private Vector4D direction;
    [SerializeField] private Vector4D[] successiveDirections;

    public GridMoveMode MoveMode { get { return moveMode; } }

    /// <summary>
    /// Example: a step of 0.5 with EnemyPatternSpeedMod 2 gives 0.25; with dontScaleSpeed it stays
    /// 0.5.
    /// </summary>
    public float StepDuration {
        get {
            if(dontScaleSpeed) {
                return stepDuration.value;
            }
            return stepDuration.value / GameSettings.EnemyPatternSpeedMod;
        }
    }

    public bool Infinite { get { return infinite; } }
    public int BounceAngle { get { return bounceAngle; } }
    public int Distance { get { return distance; } }

    public Vector4D DirectionEnum { get { return direction; } }
    public Vector2 Direction { get { return direction.DirectionFromEnum(); } }

    /// <summary>
    /// Builds a new Vector2 array on every read, converting each stored enum in order, so changing
    /// the result does not change the serialized data.
    /// </summary>
    public Vector2[] SuccessiveDirections {
        get {
            var res = new Vector2[successiveDirections.Length];
            for(int i = 0; i < res.Length; i++) {
                res[i] = successiveDirections[i].DirectionFromEnum();
            }
            return res;
        }
    }

}
