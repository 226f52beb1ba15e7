/*
 * Steers an enemy around obstacles in the layers its ship cannot cross. Follow handles free
 * movement. About every half second it casts toward the desired direction, and when that is
 * blocked it picks the clear compass direction, out of eight, that best matches it, remembering
 * detours that failed. FollowByGrid, RandomGrid and BounceGrid are four-direction grid variants
 * that box-cast a short distance and fall back to another clear axis direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AINavigation : MiniBehaviour
{
    private const float RaycastDistance = 2.1f;
    private const float RaycastDistanceGrid = 1.1f;

    [SerializeField]
    private int nbTentative = 1;

    /// <summary>
    /// Detours found blocked since the path was last clear; the eight-direction scan skips them.
    /// </summary>
    private List<Vector2> impossibleDirections = new List<Vector2>();

    private Vector2 toPlayer => (Vector2)(Player.Position - transform.position);
    private Vector2 alterDirection;

    private bool _hasAlterDirection => alterDirection != Vector2.zero;
    private float computationDelay;
    private bool inSight;
    private bool isStuck;
    private bool hasAlternateDirection;

    private int mask;

    protected override void Awake()
    {
        base.Awake();

        // The re-evaluation timer starts from a Maths.Rand value instead of zero.
        computationDelay = Maths.Rand;

        var ship = GetComponent<ShipBehaviour>();
        var masks = new List<string>() { SRLayers.Block.name };

        if (!ship.CanOverHole)
            masks.Add(SRLayers.Hole.name);

        if (!ship.CanOverWater)
            masks.Add(SRLayers.Water.name);

        // Block is always masked, and Hole and Water are masked only for ships that cannot pass
        // over them.
        mask = LayerMask.GetMask(masks.ToArray());
    }

    public Vector2 Follow(Vector2 desiredDirection)
    {
        computationDelay += SGTime.DeltaTime;

        // Between recomputes, the previous decision is returned unchanged.
        if (computationDelay > 0.5f)
        {
            computationDelay = 0;

            // The distance to the player is passed as the cast length.
            isStuck = AIHelper.CastHit(transform, desiredDirection.normalized, mask, toPlayer.magnitude);

            if (!isStuck)
            {
                hasAlternateDirection = false;
                impossibleDirections.Clear();
            }

            if (isStuck && hasAlternateDirection && AIHelper.CastHit(transform, alterDirection.normalized, mask, RaycastDistance))
            {
                hasAlternateDirection = false;

                // With nbTentative 1, the first blocked detour is recorded and the second gives
                // up: the state resets and desiredDirection is returned until the next recompute.
                if (impossibleDirections.Count >= nbTentative)
                {
                    isStuck = false;
                    hasAlternateDirection = false;
                    impossibleDirections.Clear();
                }
                else
                {
                    impossibleDirections.Add(alterDirection);
                }
            }

            if (isStuck && !hasAlternateDirection)
            {
                // This value is below any dot product, so the first clear direction always
                // replaces it, and because the comparison is strict, a tie keeps the earlier
                // angle. desiredDirection is not normalized, but positive scaling does not change
                // which direction wins.
                var maxDot = -9999f;

                for (int angle = 0; angle < 360; angle += 45)
                {
                    var newDirection = Maths.AngleToVector(angle).normalized;

                    if (impossibleDirections.Contains(newDirection))
                        continue;

                    var newIsStuck = AIHelper.CastHit(transform, newDirection, mask, RaycastDistance, angle);

                    if (!newIsStuck)
                    {
                        var dirDot = Vector2.Dot(desiredDirection, newDirection);
                        if (dirDot > maxDot)
                        {
                            maxDot = dirDot;
                            alterDirection = newDirection;
                            hasAlternateDirection = true;
                        }
                    }
                }
            }
        }

        // If the scan found nothing clear, alterDirection keeps its last value, which is
        // Vector2.zero before any detour has been found.
        return !isStuck ? desiredDirection : alterDirection;
    }

    public Vector2 FollowByGrid()
    {
        var toPlayer = AIHelper.ToPlayer(transform);
        var snapped4 = SnapHelper.Direction4(toPlayer);

        var possibleDirections = new List<Vector2>();

        // if direction is still valid, keep it
        var currHasBlocker = AIHelper.BoxCastGridHit(transform, snapped4, mask, RaycastDistanceGrid);
        // The four axis directions are tested only when the snapped direction is blocked; if none
        // of them is clear, snapped4 is returned anyway.
        if (currHasBlocker)
        {
            for (int angle = 0; angle < 360; angle += 90)
            {
                var newDirection = Maths.AngleToVector(angle).normalized;

                var newHasBlocker = AIHelper.BoxCastGridHit(transform, newDirection, mask, RaycastDistanceGrid);

                if (!newHasBlocker)
                    possibleDirections.Add(newDirection);
            }
        }

        return possibleDirections.Count <= 0 ? snapped4 : Maths.SnapDirection(toPlayer, possibleDirections);
    }

    public Vector2 RandomGrid(Vector2 prevDirection)
    {
        var impossible = new Vector2(-prevDirection.x, -prevDirection.y);
        var dir = Maths.RandDirection;
        // Rerolls until the direction is not the reverse of prevDirection.
        while (dir == impossible)
            dir = Maths.RandDirection;

        var possibleDirections = new List<Vector2>();

        var currHasBlocker = AIHelper.BoxCastGridHit(transform, dir.normalized, mask, RaycastDistanceGrid);
        if (currHasBlocker)
        {
            for (float angle = 0f; angle < 360f; angle += 90f)
            {
                var newDirection = Maths.AngleToVector(angle).normalized;

                var newHasBlocker = AIHelper.BoxCastGridHit(transform, newDirection, mask, RaycastDistanceGrid);

                if (!newHasBlocker)
                    possibleDirections.Add(newDirection);
            }
        }

        // The reverse direction stays excluded from the fallbacks, and when no fallback is left,
        // the random dir is returned even if it is blocked.
        if (possibleDirections.Contains(impossible))
            possibleDirections.Remove(impossible);

        return possibleDirections.Count <= 0 ? dir : possibleDirections.GetRandom();
    }

    public Vector2 BounceGrid(Vector2 currDirection, float angle, float raycastDistanceCoef = 1)
    {
        var currHasBlocker = AIHelper.BoxCastGridHit(transform, currDirection.normalized, mask, RaycastDistanceGrid * raycastDistanceCoef);

        // Rotates by angle degrees, rounded to a whole degree; for example, a heading of 90 with
        // angle 90 turns to 180. A raycastDistanceCoef of 2 makes the look-ahead 2.2.
        return !currHasBlocker ? currDirection : Maths.AngleToVector(Mathf.RoundToInt(currDirection.VectorToAngle360() + angle));
    }
}
