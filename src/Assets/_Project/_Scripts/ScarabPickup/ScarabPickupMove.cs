/*
 * Steers a scarab pickup through its Movable and Rotable components. SetMoving freezes or releases
 * it by zeroing velocity and toggling the collider, the Perlin motion and the movement together.
 * FlyAway picks a heading by turning the Rotable, and then copies the rotation into the movement
 * direction.
 */
using UnityEngine;

public class ScarabPickupMove : MonoBehaviour
{
    [SerializeField] private PerlinNoise noiseMicro;
    [SerializeField] private PerlinNoise noiseMacro;

    private Movable movable;
    private Rotable rotable;
    private Collider2D physicCollider;
    private PerlinTransform perlinTransform;
    private float speedMax;

    private void Awake()
    {
        perlinTransform = GetComponent<PerlinTransform>();
        physicCollider = GetComponent<Collider2D>();
        movable = GetComponent<Movable>();
        rotable = GetComponent<Rotable>();
        speedMax = movable.BaseMove.speedMax;
    }

    public void SetMoving(bool moving)
    {
        movable.Rigid.velocity = Vector2.zero;
        physicCollider.enabled = moving;
        perlinTransform.enabled = moving;
        movable.Activated = moving;
    }

    public void FlyAway(Vector2 forceDirection = default)
    {
        var dist = 2f;

        // A Block-layer hit within 2 units ahead makes the scarab turn around instead of fleeing.
        if (AIHelper.CastHit(transform, movable.Direction.normalized, SRLayerMask.Block, dist))
        {
            rotable.RotateTowards(-movable.Direction.normalized);
        }
        else
        {
            // The flee heading points away from the player, plus two Perlin offsets that each
            // sample x at 0 and y at 1000. A non-default forceDirection replaces this heading.
            var dir = -(Vector2)(Player.Position - transform.position).normalized +
                      new Vector2(noiseMicro.Get(0f), noiseMicro.Get(1000f)) +
                      new Vector2(noiseMacro.Get(0f), noiseMacro.Get(1000f));
            rotable.RotateTowards(forceDirection != default ? forceDirection : dir);
        }

        movable.Direction = rotable.Direction;
    }
}
