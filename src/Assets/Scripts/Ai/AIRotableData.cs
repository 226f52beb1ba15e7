/*
 * Inspector-set settings for a rotation action: mode, target angle (absolute or relative,
 * optionally snapped), a pattern curve, aim offset, a duration or infinite flag, and a new
 * rotation speed. The duration is scaled by the global pattern speed modifier unless
 * dontScaleSpeed is set.
 */
using System;
using UnityEngine;

[Serializable]
public class AIRotableData : IInfinite {
    [SerializeField] private RotateMode rotateMode;
    [SerializeField] private float angle;
    [SerializeField] private bool absoluteAngle;
    [SerializeField] private bool snapAngle = true;
    [SerializeField] private AnimationCurve patternCurve;
    [SerializeField] private float aimOffset;
    [SerializeField] [DurationMaybeInfinite] private FloatGrid4NoNull duration;
    [SerializeField] [InfiniteSymbol] private bool infinite;
    [SerializeField] private float newRotateSpeed;
    public bool RandomDirection;
    /// <summary>
    /// True whenever the mode is anything other than Pattern.
    /// </summary>
    private bool notPattern { get { return rotateMode != RotateMode.Pattern; } }
    [SerializeField] private bool dontScaleSpeed;
    /// <summary>
    /// Static list of angles in degrees, positive then the same values negated, running from 0 up
    /// to a full turn of 360 and down to -360.
    /// </summary>
    public static readonly float[] Angles = new float[] { 0, 12.25f, 22.5f, 45f, 90f, 135f, 180f, 225f, 270f, 315f, 360f, -12.25f, -22.5f, -45f, -90f, -135f, -180f, -225f, -270f, -315f, -360f, };

    public RotateMode RotateMode { get => rotateMode; set => rotateMode = value; }
    /// <summary>
    /// Example: a duration of 3 with EnemyPatternSpeedMod 1.5 gives 2; with dontScaleSpeed it stays
    /// 3.
    /// </summary>
    public float StepDuration {
        get {
            if(dontScaleSpeed) {
                return duration.value;
            }
            return duration.value / GameSettings.EnemyPatternSpeedMod;
        }
    }
    public bool Infinite { get { return infinite; } }
    public bool SnapAngle { get { return snapAngle; } }
    public bool Absolute { get { return absoluteAngle; } }
    public float Angle { get { return angle; } }
    public float NewRotateSpeed { get { return newRotateSpeed; } }
    public float AimOffset { get { return aimOffset; } }
    public AnimationCurve PatternCurve { get { return patternCurve; } }
}
