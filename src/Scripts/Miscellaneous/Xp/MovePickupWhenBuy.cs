/*
 * Moves this object's pickup to the origin of a referenced pickup once that one is owned, and back
 * to its own origin otherwise.
 */
using DG.Tweening;
using UnityEngine;

public class MovePickupWhenBuy : MiniBehaviour
{
    [SerializeField] private Pickup pickupRef = null;

    private const string TweenDelayedCall = "MovePickupWhenBuyDelayedCall";
    private Pickup pickup;

    protected override void Awake()
    {
        base.Awake();
        pickup = GetComponent<Pickup>();
        pickup.GameStateLoaded += OnPickupStateLoaded;
        // Two pickups are involved: the one on this object, which gets moved, and pickupRef, whose
        // collection triggers the move.
        pickupRef.EndedCollect += OnEndCollect;
    }

    private void OnPickupStateLoaded()
    {
        // Cancels a pending move by its tween id so that loading state cannot be overridden by a
        // delayed call from before the load.
        DOTween.Kill(TweenDelayedCall);
        UpdateState();
    }

    private void OnEndCollect()
    {
        ParticleMaster.Play<Particles>(Particles.SmokePoofPickup, pickupRef.Origin);
        // The move waits 1 s, giving the smoke effect time to play at the collected pickup's spot.
        DOVirtual.DelayedCall(1f, UpdateState).SetId(TweenDelayedCall);
    }

    private void UpdateState()
    {
        transform.position = pickupRef.Owned ? pickupRef.Origin : pickup.Origin;
    }
}
