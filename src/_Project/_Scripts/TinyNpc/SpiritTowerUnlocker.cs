/*
 * Unlocks a target lock once enough tiny NPCs are freed. A touch while the target is locked and no
 * check is running clears all slots and plays a sequence that checks each slot 0.3 s apart, then
 * after 1 s calls CheckUnlock.
 */
using DG.Tweening;
using UnityEngine;

public class SpiritTowerUnlocker : MiniBehaviour, IUnlocker
{
    [SerializeField] private SpiritLockSlot[] spiritSlots;
    [SerializeField] private Lock target;
    Sequence seq;
    public Lock Target => target;
    public Lock TargetBis => null;

    protected override void OnGameStateLoaded()
    {
        SetActiveAll(target.Unlocked);
    }
    void SetActiveAll(bool active)
    {
        foreach (var slots in spiritSlots)
            slots.SpriteActive.enabled = active;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (target.Unlocked || (seq != null && seq.IsPlaying()))
            return;

        seq = DOTween.Sequence();
        spiritSlots.Log();
        SetActiveAll(false);
        for (int i = 0; i < spiritSlots.Length; i++)
        {
            var slot = spiritSlots[i];
            // Slot i reads WorldState key NpcTiny plus i; copying i into index gives each callback
            // its own value instead of the shared loop variable.
            var isActive = WorldState.Get("NpcTiny" + i);
            var index = i;
            seq.AppendInterval(0.3f);
            seq.AppendCallback(() => slot.CheckActive(isActive, index));
        }
        seq.AppendInterval(1f);
        seq.AppendCallback(CheckUnlock);


    }
    void CheckUnlock()
    {
        // The outcome depends on the freed count, not on which slots showed as active.
        if (WorldState.NbNpcTinyFreed >= 8)
        {
            CameraFx.ShakeAngle(0.5f, 1.5f);
            Player.Emote.Play(Emotes.Greet);
            target.Unlock();
        }
        else
        {
            Player.Emote.Play(Emotes.Shameful);
        }
    }
}
