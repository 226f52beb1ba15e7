/*
 * Moves an object along behind a grid-moving AI, or behind another follower, which lets followers
 * be chained. On each GridStep2Completed it shifts its old goal into PrevPos and takes the
 * target's current position as the new goal. Each frame it interpolates between the two and turns
 * toward its direction of travel.
 */
using UnityEngine;

public class AIGridFollower : MiniBehaviour
{
    [SerializeField]
    private AIGrid refAI;
    [SerializeField]
    private AIGridFollower target;
    [SerializeField]
    private float smoothTime;

    private Vector3 nextPos;

    private float currAngularVelocity;

    public Vector3 PrevPos { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        refAI.Enemy.Activated += OnEnemyActivated;
        refAI.GridStep2Completed += OnGridStep2;
    }

    private void OnEnemyActivated()
    {
        // Collapsing all three positions onto the AI stops the follower from sliding in from a
        // stale spot when the enemy activates.
        transform.position = PrevPos = nextPos = refAI.transform.position;
    }

    private void OnGridStep2()
    {
        PrevPos = nextPos;
        // A null target means it follows the AI itself. Otherwise it uses the other follower's
        // current transform, so each link lags one step behind the one ahead.
        nextPos = target == null ? refAI.transform.position : target.transform.position;
    }

    protected override void MiniUpdate()
    {
        if (!refAI.Activated)
            return;

        // The progress is halved, so at GridProgress2 = 1 the follower is only midway between
        // PrevPos and nextPos.
        transform.position = Vector3.Lerp(PrevPos, nextPos, refAI.GridProgress2 * 0.5f);

        var dist = (Vector2)(transform.position - PrevPos);

        // Below 0.03 units the displacement is too small to give a stable heading, and at zero it
        // has no direction at all, so rotation is skipped.
        if (dist.magnitude > 0.03f)
        {
            var angle = Mathf.SmoothDampAngle(transform.eulerAngles.z, dist.normalized.VectorToAngle(), ref currAngularVelocity, smoothTime);
            transform.SetEulerZ(angle);
        }
    }
}
