/*
 * Positions the camera rig every LateUpdate in unscaled time. A follow point eases toward a goal
 * built from the target, a speed-based lead and an optional sticky point, and is then blended
 * toward a travel destination by travelRatio. Traveling drives that ratio with a DOTween sequence
 * while the game is frozen or the player is held. The camera's orthographic size eases toward the
 * travel zoom, the zoom control or the default.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the game camera: follows its target (ahead of its move), sticks partly to a point,
/// zooms, and travels to a point and back.
/// Hierarchy: CameraManager (follows) > Tweenable (shakes, tilts) > Camera.
/// </summary>
public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Set in each Awake, so the static API uses the last instance to awake.
    /// </summary>
    public static CameraManager Instance { get; private set; }
    public static Camera Camera { get; private set; }
    public static Transform Tweenable { get; private set; }
    public static bool ForwardTiltToggled { get; set; } = true;

    [SerializeField] private float defaultZoom = 9f;
    [SerializeField] private float followSpeed = 8f;
    [SerializeField] private float zoomSpeed = 2.5f;
    /// <summary>
    /// Lead per unit of target speed, capped at forwardTiltMax: a target moving at 6 units/s aims
    /// for a lead of 1.5, and any speed above 10 units/s aims for 2.5.
    /// </summary>
    [SerializeField] private float forwardTiltCoef = 0.25f;
    [SerializeField] private float forwardTiltMax = 2.5f;
    [SerializeField] private float freeCamSpeed = 20f;

    public Transform Target { get; set; }
    public Transform StickyPoint { get; private set; }
    public float ZoomControl { get; set; }
    public float FreeZoomControl { get; set; }
    public bool FreeCamControl
    {
        get { return freeCamControl; }
        set
        {
            // Seeds the free camera from the current position so switching modes does not make the
            // camera jump.
            freeCamControl = value;
            freeCamPos = transform.position;
        }
    }

    private bool freeCamControl;
    private Vector2 freeCamPos;
    private float stickRatio;
    private Vector2 followPos;
    private Vector2 forwardTilt;
    private Vector2 prevTargetPos;
    private Vector2 travelDestination;
    private float travelRatio;
    private float travelZoom;

    #region Init

    private void Awake()
    {
        Instance = this;
        // Prefers a child named Camera and falls back to any child camera; Tweenable likewise
        // falls back to the camera's own transform.
        Camera = gameObject.GetComponentNamed<Camera>("Camera", true);
        if (Camera == null)
            Camera = GetComponentInChildren<Camera>(true);
        Tweenable = gameObject.GetComponentNamed<Transform>("Tweenable", true);
        if (Tweenable == null)
            Tweenable = Camera.transform;
        followPos = transform.position;
    }

    #endregion

    #region Static API

    /// <summary>
    /// A ratio of 0 leaves the goal on the target, 0.3 moves it 30% of the way toward the point,
    /// and 1 puts it on the point.
    /// </summary>
    public static void StickTo(Transform point, float ratio)
    {
        Instance.StickyPoint = point;
        Instance.stickRatio = ratio;
    }

    public static void StopStick()
    {
        Instance.StickyPoint = null;
        Instance.stickRatio = 0;
    }

    public static void SetTargetAndPos(Transform target)
    {
        Instance.Target = target;
        Instance.SetPos(target.position);
    }

    #endregion

    #region Traveling

    /// <summary>
    /// Moves the camera to a position, waits there, then comes back to the target.
    /// The player is held (and the game frozen if asked) during the whole traveling.
    /// </summary>
    /// <param name="onArrived">Called when the camera reaches the position.</param>
    /// <param name="timeAtDestinationCoef">Scales the time spent at the position, -1 for the data's time.</param>
    /// <param name="destinationDone">Called when the camera is back on its target.</param>
    /// <param name="lockPlayer">Deactivates the player when the traveling starts.</param>
    public Sequence Traveling(Vector2 position, TravelingDataStru data, TweenCallback onArrived = null, float timeAtDestinationCoef = -1, bool freezeGame = true, TweenCallback destinationDone = null, bool lockPlayer = false)
    {
        // A SpeedCoef of zero or less counts as 1. With a speed of 10 and 30 units to cover, each
        // leg lasts 3 s unless DurationMin is longer.
        float speed = FxData.Traveling.Speed * (data.SpeedCoef > 0 ? data.SpeedCoef : 1);
        float distance = Vector2.Distance(transform.position, position);
        float duration = Mathf.Max(FxData.Traveling.DurationMin, speed > 0 ? distance / speed : 0);
        float timeAtDestination = data.TimeAtDestination * (timeAtDestinationCoef == -1 ? 1 : timeAtDestinationCoef);
        AnimationCurve curve = FxData.Curve != null ? FxData.Curve.CameraTraveling : null;

        // A traveling replacing another one: the previous one ends first, its callbacks called
        DOTween.Kill(this, true);

        // SetUpdate(true) runs on unscaled time so the sequence proceeds while the game is frozen,
        // and SetId(this) lets the Kill above find it.
        Sequence seq = DOTween.Sequence().SetUpdate(true).SetId(this)
            .AppendInterval(data.Delay)
            .AppendCallback(() =>
            {
                if (lockPlayer)
                    Player.Instance.SetActive(false, freezeGame);
                else if (freezeGame)
                    GameManager.Freeze();

                // Taken when the trip starts, after the delay, so the blend begins at the camera's
                // current spot.
                followPos = transform.position;
                travelRatio = 0;
                travelDestination = position;
                travelZoom = data.Zoom;
            })
            .Append(TweenTravelRatio(1, duration, curve))
            .AppendCallback(() => onArrived?.Invoke())
            .AppendInterval(timeAtDestination)
            .Append(TweenTravelRatio(0, duration, curve))
            .AppendCallback(() =>
            {
                travelZoom = 0;
                if (Player.Instance != null)
                    Player.Instance.SetActive(true, freezeGame);
                else if (freezeGame)
                    GameManager.Unfreeze();
                destinationDone?.Invoke();
            });

        return seq;
    }

    private Tweener TweenTravelRatio(float to, float duration, AnimationCurve curve)
    {
        // Both legs animate the single travelRatio field that LateUpdate reads; a data curve, when
        // set, replaces the InOutSine ease.
        Tweener tween = DOTween.To(() => travelRatio, x => travelRatio = x, to, duration);
        return curve != null ? tween.SetEase(curve) : tween.SetEase(Ease.InOutSine);
    }

    #endregion

    #region Update

    private void LateUpdate()
    {
        float dt = Time.unscaledDeltaTime;

        // The position may have been set from outside (SetPos of the player...)
        if (travelRatio == 0)
            followPos = transform.position;

        // During a trip the transform holds the blended position, so followPos is resynced only at
        // ratio 0. The factor 1 - exp(-followSpeed·dt) does not depend on frame rate: at a speed
        // of 8 and a frame of 1/60 s it closes about 0.125 of the gap per frame.
        followPos = Vector2.Lerp(followPos, GetGoal(dt), 1 - Mathf.Exp(-followSpeed * dt));
        // At a ratio of 0.5 the camera sits midway between the follow point and the destination.
        Vector2 pos = Vector2.Lerp(followPos, travelDestination, travelRatio);
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);

        UpdateZoom(dt);
    }

    private Vector2 GetGoal(float dt)
    {
        if (FreeCamControl)
        {
            if (PlayerInputs.Controls != null)
                freeCamPos += PlayerInputs.Controls.Debug.CamFreeMove.ReadValue<Vector2>() * freeCamSpeed * dt;
            return freeCamPos;
        }

        if (Target == null)
            return followPos;

        Vector2 targetPos = Target.position;
        // A move longer than 2·forwardTiltMax in one frame (5 units with 2.5) counts as a teleport
        // and yields no lead.
        if ((targetPos - prevTargetPos).sqrMagnitude > forwardTiltMax * forwardTiltMax * 4)
            prevTargetPos = targetPos;
        Vector2 tilt = Vector2.zero;
        if (ForwardTiltToggled && dt > 0)
            tilt = Vector2.ClampMagnitude((targetPos - prevTargetPos) / dt * forwardTiltCoef, forwardTiltMax);
        forwardTilt = Vector2.Lerp(forwardTilt, tilt, 1 - Mathf.Exp(-followSpeed * 0.5f * dt));
        prevTargetPos = targetPos;

        Vector2 goal = targetPos + forwardTilt;
        if (StickyPoint != null)
            goal = Vector2.Lerp(goal, StickyPoint.position, stickRatio);

        return goal;
    }

    private void UpdateZoom(float dt)
    {
        // While free zoom is set or a tween runs on the Camera, that control owns
        // orthographicSize.
        if (FreeZoomControl != 0 || DOTween.IsTweening(Camera))
            return;

        // Travel zoom applies only when it is positive and travelRatio is above 0; otherwise a
        // positive ZoomControl is used, then defaultZoom.
        float zoom = travelZoom > 0 && travelRatio > 0 ? travelZoom
            : ZoomControl > 0 ? ZoomControl
            : defaultZoom;

        Camera.orthographicSize = Mathf.Lerp(Camera.orthographicSize, zoom, 1 - Mathf.Exp(-zoomSpeed * dt));
    }

    /// <summary>
    /// Also clears prevTargetPos and the lead so the next GetGoal sees no motion from the jump.
    /// </summary>
    private void SetPos(Vector2 pos)
    {
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        followPos = pos;
        prevTargetPos = pos;
        forwardTilt = Vector2.zero;
    }

    #endregion
}
