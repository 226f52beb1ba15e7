/*
 * Keeps an enemy hidden and unhittable until the player comes close or it takes damage, then
 * reveals it. Initialize hides it and turns off its hit collider. StartAction holds the pattern
 * manager, squares the appear distance, fades the eyes to zero and activates. Appear runs once,
 * from the damage handler or the per-update distance check. It resumes the pattern, plays the
 * effect and turns the collider back on, and the appeared flag blocks a second reveal.
 */
using UnityEngine;

public class AIBusher : MiniBehaviour, IPatternable
{
    [SerializeField] private bool useAnimator;
    [SerializeField] private Type type;
    public SpriteRenderer[] Eyes;

    private Enemy enemy;
    private float distanceAppearSqr;
    private bool appeared;

    public AIBusherData Data { get; set; }
    public bool Activated { get; set; }

    protected override void Awake()
    {
        base.Awake();
        enemy = GetComponent<Enemy>();
    }

    protected override void OnGameLocationLoaded()
    {
        enemy.Destroyable.Damaged += OnDamaged;
    }

    public void Initialize()
    {
        appeared = false;

        if (useAnimator)
        {
            enemy.Animator.Play("Hidden");
        }

        enemy.ColliderHit.enabled = false;
    }

    public void StartAction(float properStartTime)
    {
        enemy.PatternManager.PreventStart();

        // Squared once so MiniUpdate can compare against sqrMagnitude with no square root;
        // DistanceAppear 3 gives 9.
        distanceAppearSqr = Mathf.Pow(Data.DistanceAppear, 2);

        foreach (var e in Eyes)
        {
            e.material.SetFloat("_Fade", 0);
        }

        Activated = true;
    }


    public void StopAction()
    {
        Activated = false;
    }


    void OnDamaged()
    {
        // Damage taken before StartAction, or after the reveal, is ignored.
        if (!Activated || appeared) return;
        Appear();
    }

    void Appear()
    {
        if (useAnimator)
        {
            enemy.Animator.Play("Appear");
        }

        enemy.PatternManager.Resume();
        appeared = true;

        EnemyFx.BusherAppear(enemy, Eyes, type);
        enemy.ColliderHit.enabled = true;
    }

    protected override void MiniUpdate()
    {
        base.MiniUpdate();

        // Strict less-than, so a player exactly at the appear distance does not trigger it.
        if (!Activated || appeared || !((Player.Position - transform.position).sqrMagnitude < distanceAppearSqr)) return;
        Appear();
    }

    public enum Type
    {
        Busher,
        Timber,
        Jarrer,
        Junker
    }
}
