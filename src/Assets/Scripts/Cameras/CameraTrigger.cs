/*
 * Switches the camera to a per-area zoom and stick target while the player's position lies inside
 * this object's 2D collider, and undoes it on exit. MiniUpdate tests the overlap each tick and
 * flips the activated flag through activate and deactivate, so entry effects fire once per entry.
 * The static Current marks the most recently entered trigger, and only that trigger resets the
 * camera when deactivated. Because of that, leaving an older overlapping trigger does not undo a
 * newer one. Loading a game state or restoring the player forces deactivation.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Serialization;

public class CameraTrigger : MiniBehaviour
{
    public static CameraTrigger Current;

    //PROPERTY

    public bool Allowed { get; set; }

    //VARIABLE

    [SerializeField]
    private float zoom = -1;
    [SerializeField]
    [Range(0, 1)]
    private float stickRatio;
    [SerializeField]
    bool freezePlayerShortly;
    [SerializeField]
    float freezeDuration = 0.38f;
    [SerializeField]
    bool cleanBullet;
    [SerializeField]
    string sfxOnEnter;

    Collider2D coll;
    bool activated;

    //INIT

    protected override void Awake()
    {
        base.Awake();
        Allowed = true;

        coll = GetComponent<Collider2D>();
        // Forced on in code so the collider never blocks movement; in this class it is only
        // queried through OverlapPoint.
        coll.isTrigger = true;
    }
    protected override void OnGameStateLoaded()
    {
        deactivate();
    }
    protected override void OnPlayerRestored()
    {
        deactivate();
    }

    //FUNCTION

    private void activate()
    {
        if (cleanBullet)
            EmissionPools.ExploseAIBullet();
        if (freezePlayerShortly)
        {
            Player.Instance.SetActive(false);
            DOVirtual.DelayedCall(freezeDuration, () => Player.Instance.SetActive(true)).SetId(Fx.TweenDelayPlayerActivation);
        }
        Current = this;
        activated = true;
        if (!string.IsNullOrEmpty(sfxOnEnter)) Sounds.Play(sfxOnEnter);
        // -1 means keep the current zoom; any other value, zero included, is written to
        // ZoomControl.
        if (zoom != -1) CameraManager.Instance.ZoomControl = zoom;
        if (stickRatio > 0)
            CameraManager.StickTo(transform, stickRatio);
    }
    private void deactivate()
    {
        activated = false;
        if (Current == this)
        {
            CameraManager.StopStick();
            CameraManager.Instance.ZoomControl = 0;
        }
    }
    protected override void MiniUpdate()
    {
        base.MiniUpdate();
        if (!Allowed)
        {
            if (activated)
                deactivate();
            return;
        }
        // A point test is used instead of trigger callbacks, so a trigger that becomes Allowed
        // again while the player is already inside activates on the next tick.
        bool contains = coll.OverlapPoint(Player.Position);
        if (contains && !activated)
            activate();
        if (!contains && activated)
            deactivate();
    }

    private void PreviewCamEditor()
    {
        var cam = FindObjectOfType<CameraManager>();
        if (cam != null)
            cam.transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        if (zoom != -1 && cam != null)
            cam.gameObject.GetComponentNamed<Camera>("Camera").orthographicSize = zoom;
    }
}
