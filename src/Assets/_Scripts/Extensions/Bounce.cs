/*
 * Simulates a vertical hop on the object's local Y, separate from the parent Rigidbody2D's
 * physics, which starts when StartBounce gives an upward speed and a damping factor. In game, each
 * frame gravity reduces that speed. When the object reaches the resting Y captured in Awake, it
 * snaps back, raises Bounced and reflects the speed scaled by the factor. This repeats until the
 * body sleeps or the speed drops below 0.05, and then the component disables itself.
 */
using System;
using UnityEngine;

public class Bounce : MonoBehaviour
{
    private const int Gravity = -30;
    private const int RotateSpeedCoef = 120;

    [SerializeField] private bool freezeRotation;

    #region Events
    public event Action Bounced;
    #endregion

    #region Public properties
    public float Height => transform.localPosition.y - initialY;
    #endregion

    #region Local variables
    private Rigidbody2D rigid;
    private TrailRenderer trail;
    private SpriteRenderer sprite;
    private float bounceCoef;
    private float moveY;
    private float initialY;
    #endregion

    private void Awake()
    {
        initialY = transform.localPosition.y;

        trail = GetComponentInChildren<TrailRenderer>(true);

        rigid = GetComponentInParent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();

        // Stays disabled until StartBounce, so Update does nothing before a bounce.
        enabled = false;
    }

    public void StartBounce(float bounceForce, float bounceCoef)
    {
        sprite.sortingLayerName = SRSortingLayers.Particles1;

        enabled = true;

        if (trail)
        {
            trail.Clear();
        }

        moveY = bounceForce;
        this.bounceCoef = bounceCoef;
    }

    private void Update()
    {
        if (!GameManager.InGame) return;

        moveY += Gravity * SGTime.DeltaSmooth;
        transform.localPosition += new Vector3(0, moveY) * SGTime.DeltaSmooth;

        if (!freezeRotation)
        {
            // The spin rate follows the parent body's speed: a speed of 2 turns the object 240
            // degrees per second.
            transform.localEulerAngles += new Vector3(0, 0, rigid.velocity.magnitude * RotateSpeedCoef) * SGTime.DeltaSmooth;
        }

        if (transform.localPosition.y < initialY)
        {
            transform.SetLocalY(initialY);

            Bounced?.Invoke();

            // moveY is negative on landing, so Abs turns it upward. For example, landing at -10
            // with a coefficient of 0.5 gives 5, then 2.5 and so on, until it is under 0.05.
            moveY = Mathf.Abs(moveY) * bounceCoef;

            if (rigid.IsSleeping() || moveY < 0.05f)
            {
                sprite.sortingLayerName = SRSortingLayers.Particles0;
                rigid.velocity = Vector2.zero;
                enabled = false;
            }
        }
    }
}
