/*
 * A unique key pickup that stays hidden once its object name is recorded in WorldState, and grants
 * its key id on collection.
 */
using UnityEngine;

public class KeyUnique : Pickup
{
    public KeyUse KeyId => keyId;
    [SerializeField] private KeyUse keyId = KeyUse.StartBase;

    /// <summary>
    /// Does not call the base method, so Pickup's GameStateLoaded event and sound toggle do not run
    /// here.
    /// </summary>
    protected override void OnGameStateLoaded()    {
        Restore();
        gameObject.SetActive(WorldState.Get(name) == false);
    }

    protected override void EndCollect()
    {
        base.EndCollect();
        PlayerState.SetUniqueKey(keyId, true);
        WorldState.Set(name, true);
    }
}
