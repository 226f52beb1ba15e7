/*
 * Base for scene locks: the unlocked state comes from syncStateReferent when it is set, otherwise
 * from WorldState under this object's name, and subclasses apply it when game state loads.
 */
using UnityEngine;

public abstract class Lock : MiniBehaviour
{
    [SerializeField] protected Lock syncStateReferent;
    [SerializeField, HideInInspector] bool unlockedByKey = true;

    public abstract void Unlock();

    protected abstract void UpdateState();

    public virtual bool Unlocked => syncStateReferent != null ? syncStateReferent.Unlocked : WorldState.Get(name);

    public bool UnlockedByKey { get => unlockedByKey; set => unlockedByKey = value; }

    protected override void OnGameStateLoaded()
    {
        UpdateState();
    }
    public void SaveUnlockedState()
    {
        WorldState.Set(name, true);
    }

}
