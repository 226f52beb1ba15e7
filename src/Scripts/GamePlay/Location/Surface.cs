/*
 * Tracks whether a group of colliders overlaps a layer mask, and Set must supply both before Check
 * or IsOveringRightNow run. Check, called each frame, sets IsOvering only when every collider
 * touches, sets OveringPartially when any does, and counts consecutive full-overlap calls.
 * IsFalling and IsSafe combine these with CanOver.
 */
using UnityEngine;

public class Surface
{
    public bool CanOver { get; set; }
    public bool IsOvering { get; set; }
    /// <summary>
    /// Needs two consecutive full-overlap Checks: after the first, nbFrameOvering is 1 and this is
    /// false; after the second it is 2 and this is true if CanOver is false.
    /// </summary>
    public bool IsFalling { get { return nbFrameOvering >= 2 && IsOvering && !CanOver; } }
    /// <summary>
    /// Unsafe only when some collider touches the layer and the surface cannot be crossed.
    /// </summary>
    public bool IsSafe { get { return !OveringPartially || CanOver; } }
    public bool OveringPartially { get; private set; }

    public Surface(bool canOver)
    {
        this.CanOver = canOver;
    }
    public void Set(int layerMask, Collider2D[] surfaceColliders)
    {
        this.surfaceColliders = surfaceColliders;
        this.layerMask = layerMask;
    }

    public bool IsOveringRightNow
    {
        get
        {
            var overing = true;
            foreach (var c in surfaceColliders)
                if (!Physics2D.IsTouchingLayers(c, layerMask))
                    overing = false;
            return overing;
        }
    }

    int nbFrameOvering;
    private Collider2D[] surfaceColliders;
    int layerMask;

    /// <summary>
    /// Leaves nbFrameOvering as it is, so the streak survives a Reset until the next Check with an
    /// untouched collider.
    /// </summary>
    public void Reset()
    {
        OveringPartially = false;
        IsOvering = false;
    }

    public void Check()
    {
        OveringPartially = false;
        IsOvering = true;

        foreach (var c in surfaceColliders)
        {
            var isTouchingLayer = Physics2D.IsTouchingLayers(c, layerMask);
            if (!isTouchingLayer)
            {
                // Any collider off the layer breaks the streak, so IsFalling must again wait two
                // full-overlap Checks.
                nbFrameOvering = 0;
                IsOvering = false;
            }
            else
            {
                OveringPartially = true;
            }
        }

        if (IsOvering)
            nbFrameOvering++;
    }
}
