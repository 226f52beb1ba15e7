/*
 * Sleeping tree that wakes when unlocked. Unlock plays the wake-up particles, sound and animation,
 * unlocks the mouth transition and records the tree's name in WorldState. UpdateState, which also
 * runs from OnEnable, picks the "Awake" or "Sleep" animation from Unlocked. UpdateFx keeps the
 * sleep particles and sound players running only while the tree is still locked.
 */
using UnityEngine;

public class NpcTree : Lock
{
    [SerializeField]
    private Transition mouthTransition;
    [SerializeField]
    private ParticleSystem[] particlesSleep;
    [SerializeField]
    private ParticleSystem particleWakeUp;
    [SerializeField]
    private SoundPlayer[] soundPlayers;

    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        // Replaces the serialized array with every child SoundPlayer, including inactive ones.
        soundPlayers = GetComponentsInChildren<SoundPlayer>(true);
        animator = GetComponent<Animator>();
    }

    public override void Unlock()
    {
        particleWakeUp.Play();
        Sounds.Play(Sfx.NpcTreeWakeUp);
        mouthTransition.Unlock();
        WorldState.Set(name, true);
        animator.Play("WakeUp");
        SteamIntegration.UnlockAchievement(Achievements.WakeUpTree);
        UpdateFx();
    }

    private void OnEnable()
    {
        UpdateState();
    }

    protected override void UpdateState()
    {
        animator.Play(Unlocked ? "Awake" : "Sleep");
        UpdateFx();
    }

    private void UpdateFx()
    {
        foreach (var p in particlesSleep)
        {
            p.SetPlay(!Unlocked);
        }
        foreach (var s in soundPlayers)
        {
            s.SetActive(!Unlocked);
        }
    }
}
