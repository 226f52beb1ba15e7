/*
 * Holds inspector-editable bullet settings for speed, spread, range, scale, curving, sine wobble
 * and aiming, as a plain serializable class. Other assets or components can embed it. The Range
 * attributes clamp ScaleMax, CurveSpeedMax and SpdMx only in the inspector, and code can still
 * assign any value.
 */
using UnityEngine;

[System.Serializable]
public class BulletData {
    [SerializeField]
    public float Speed, Spread;
    [SerializeField]
    public float Range = -1;
    [SerializeField]
    [Range(0, 2)]
    [Tooltip("This value is multiplicative")]
    public float ScaleMax = 1;
    [SerializeField]
    [Range(-30, 30)]
    [Tooltip("This value is additive")]
    public float CurveSpeedMax = 1;
    [SerializeField]
    [Range(0, 30)]
    public float SpdMx;
    [SerializeField]
    public bool MoveDelayed = false;
    [SerializeField]
    public bool UseScaleCurve;
    [SerializeField]
    public AnimationCurve ScaleCurve;
    [SerializeField]
    public bool UseSpeedCurve;
    [SerializeField]
    public AnimationCurve SpeedOverTime;
    [SerializeField]
    public bool UseSine;
    [SerializeField]
    public float Freq=50;
    [SerializeField]
    public float Magn=20;
    [SerializeField]
    public bool GlobalSine;
    [SerializeField]
    public bool ForceAim;
    [SerializeField]
    public float ForcedAngle=-1;
    [SerializeField]
    public bool FromEnemyPosition;
    [SerializeField]
    public float AngularSpeed;
}
