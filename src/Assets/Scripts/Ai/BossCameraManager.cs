/*
 * Keeps the camera stuck to the boss while it is active and sets the zoom from the player's
 * distance to the boss, mapped through a distance range onto a zoom range. When the boss goes
 * inactive or the player is restored, it clears the zoom override and stops sticking, once per
 * activation.
 */
using UnityEngine;
using DG.Tweening;

public class BossCameraManager : MiniBehaviour {

    Boss boss;

    [SerializeField] [Range(0f, 1f)] private float stickRatio;
    [SerializeField] private Couple zoomRange;
    [SerializeField] private Couple distanceRange;

    bool activated;

    protected override void Awake() {
        base.Awake();
        boss = GetComponent<Boss>();
    }

    protected override void OnPlayerRestored() {
        Deactivate();
    }

    /// <summary>
    /// Sticks the camera only on the first active update, and keeps updating the zoom every update
    /// after that.
    /// </summary>
    protected override void MiniUpdate() {

        if(!boss.Active) {
            Deactivate();
            return;
        }

        if(!activated) {
            activated = true;
            CameraManager.StickTo(boss.transform, stickRatio);
        }

        float dist = Vector2.Distance(boss.transform.position, Player.Position);
        // InverseLerp clamps to 0..1, so distances outside the range use the nearest end of the
        // zoom range.
        float ratio = Mathf.InverseLerp(distanceRange.Min, distanceRange.Max, dist);

        CameraManager.Instance.ZoomControl = zoomRange.GetValueByRatio(ratio, true);

    }

    public void Deactivate() {
        if(activated) {
            activated = false;
            // -1 is written when the boss camera releases its zoom.
            CameraManager.Instance.ZoomControl = -1f;
            CameraManager.StopStick();
        }
    }

}
