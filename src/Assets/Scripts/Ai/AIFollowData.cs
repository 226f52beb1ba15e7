/*
 * Inspector-set settings for a follow action, exposed through read-only getters plus the public
 * RotateClockwise field. It covers the follow mode and target, a step duration or infinite flag, a
 * range given as a minimum plus a random extra, optional rotation around the target with speed
 * coefficients, and momentum and speed options.
 */
using System;
using UnityEngine;

[Serializable]
public class AIFollowData : IInfinite {

    [SerializeField] private ToTargetMode followMode;
    /// <summary>
    /// True only when rotateAround is on and followMode is Follow; the same condition as
    /// showRotateClockwise below.
    /// </summary>
    private bool showSpeedCoef { get { return rotateAround && followMode == ToTargetMode.Follow; } }
    [SerializeField] private FollowTargetType targetType;
    [SerializeField] private Quadron targetPositionRange;
    [SerializeField] [DurationOrInfinite] private FloatGrid4NoNull duration;
    [SerializeField] [InfiniteSymbol] private bool infinite;
    [SerializeField] [Range(0f, 20f)] private float rangeMin;
    [SerializeField] [Range(0f, 20f)] private float rangeRand;
    [SerializeField] [Space(5)] private bool rotateAround;
    private bool showRotateClockwise { get { return followMode == ToTargetMode.Follow && rotateAround; } }
    [SerializeField] [Space(5)] [Range(0f, 1f)] private float rotateSpeedCoef;
    [SerializeField] [Space(5)] [Range(0f, 2f)] private float rotateSpeedCoefRandom;
    /// <summary>
    /// Public field, so callers can read and write it directly, unlike the getter-only settings
    /// around it.
    /// </summary>
    [SerializeField] public bool RotateClockwise;
    [SerializeField] private bool keepMomentum;
    [SerializeField] private bool changeSpeed;
    [SerializeField] private bool resetSpeedToOrigin;
    [SerializeField] private MoveDataStru baseMove;

    public ToTargetMode FollowMode { get { return followMode; } }
    public FollowTargetType TargetType { get { return targetType; } }
    public Quadron TargetPositionRange { get { return targetPositionRange; } }
    /// <summary>
    /// Returns 0 when duration is null. Unlike the other data classes' StepDuration, it is never
    /// divided by the pattern speed modifier.
    /// </summary>
    public float StepDuration { get { return duration == null ? 0f : duration.value; } }
    public bool Infinite { get { return infinite; } }
    public bool KeepMomentum { get { return keepMomentum; } }
    public bool ChangeSpeed { get { return changeSpeed; } }

    public MoveDataStru BaseMove { get { return baseMove; } }
    public float RangeMin { get { return rangeMin; } }
    public float RangeRand { get { return rangeRand; } }
    public bool RotateAround { get { return rotateAround; } }
    public bool ResetSpeedToOrigin { get { return resetSpeedToOrigin; } }
    public float RotateSpeedCoef { get { return rotateSpeedCoef; } }
    public float RotateSpeedCoefRandom { get { return rotateSpeedCoefRandom; } }
}
