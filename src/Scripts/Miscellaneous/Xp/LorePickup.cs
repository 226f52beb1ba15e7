/*
 * A lore pickup tracked in WorldState by object name; on collection it adds lore currency and
 * raises a static Collected event.
 */
using System;
using UnityEngine;

public class LorePickup : Pickup
{
    public static event Action Collected;

    [SerializeField] private int index;

    private void UpdateName()
    {
        // The resulting object name is the key that the WorldState Get and Set calls below use.
        gameObject.name = "LorePickup" + index;
    }

    protected override void OnGameStateLoaded()
    {
        Restore();
        gameObject.SetActive(WorldState.Get(name) == false);
    }

    protected override void EndCollect()
    {
        base.EndCollect();
        PlayerState.SetCurrency(Currency.Lore, 1);
        WorldState.Set(name, true);
        Collected?.Invoke();
    }
}
