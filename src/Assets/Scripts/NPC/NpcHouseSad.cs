/*
 * Keeps a captive NPC sad behind destroyable prison pieces and frees it once every piece is
 * destroyed. Destruction events feed CheckFree, which calls Unlock to record the state under the
 * object's name, switch the animation, sound and crying particles, and play a timed release
 * sequence while the player is deactivated. After a game state loads, Update applies the matching
 * view and position through UpdateState.
 */
using UnityEngine;
using DG.Tweening;

public class NpcHouseSad : Lock
{
    [SerializeField] Destroyable[] destroyablePrison = null;
    [SerializeField] ParticleSystem[] particleCry = null;
    [SerializeField] ParticleSystem particleCleanse = null;
    [SerializeField] Vector2 positionLocked = default;
    [SerializeField] Vector2 positionUnlocked = default;

    Animator animator;
    SoundLoopPlayer soundSad;

    protected override void Awake()
    {
        base.Awake();

        soundSad = GetComponent<SoundLoopPlayer>();
        animator = GetComponent<Animator>();

        for (var i = 0; i < destroyablePrison.Length; i++)
        {
            // Every piece reports to CheckFree, so the release starts when the last piece falls,
            // whatever order they break in.
            destroyablePrison[i].Destroyed += CheckFree;
        }
    }

    protected override void OnGameStateLoaded()
    {
        base.OnGameStateLoaded();
        // Turns Update back on so the loaded state gets applied.
        enabled = true;
    }

    void CheckFree()
    {
        foreach (var p in destroyablePrison)
        {
            if (!p.IsDestroyed)
            {
                return;
            }
        }

        Unlock();
    }

    public override void Unlock()
    {
        enabled = false;
        WorldState.Set(name, true);
        SetView();
        Player.Instance.SetActive(false);
        // The unscaled update lets the sequence run even at zero time scale; its steps take 0.25 +
        // 2 + 1 + 0.9 = 4.15 seconds before the player is reactivated.
        DOTween.Sequence().SetUpdate(true)
            .AppendInterval(0.25f)
            .AppendCallback(() =>
            {
                Sounds.Play(Sfx.PickupDungeonCleanse, 0.6f, 1.2f);
                particleCleanse.Play();
            })
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                animator.Play("GetFree");
                Sounds.Play(Sfx.LostChild);
            })
            .AppendInterval(1f)
            .Append(transform.DOLocalMove(positionUnlocked, 0.9f))
            .AppendCallback(() =>
            {
                Player.Instance.SetActive(true);
            });
    }

    void SetView()
    {
        animator.Play(Unlocked ? "Happy" : "Sad");

        Debug.Log("Play " + (Unlocked ? "Happy" : "Sad"));

        soundSad.SetActive(!Unlocked);

        foreach (var p in particleCry)
        {
            p.gameObject.SetActive(!Unlocked);
        }
    }

    void Update()
    {
        if (Unlocked)
        {
            // Applies the unlocked view only once the animator reports its "Sad" state, then
            // disables itself so this happens once.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Sad"))
            {
                UpdateState();
                enabled = false;
            }
        }
    }

    protected override void UpdateState()
    {
        SetView();

        // Snaps the position directly, unlike the tween in Unlock.
        transform.localPosition = Unlocked ? positionUnlocked : positionLocked;
    }
}
