/*
 * A flying spirit NPC whose visibility follows a world-state flag or, for intro-only spirits,
 * whether the player is crystallized. When the player touches it, it greets and can drop health,
 * and its wing-flap animation speeds up with how far it moved since the last MiniUpdate. Awake
 * caches its components and, unless freedom is forced, subscribes UpdateState to NpcTiny.Freed.
 * When game state loads it re-enables movement, recomputes visibility and dissolves in. An
 * intro-only spirit fades out after a random delay once the player is no longer crystallized, then
 * rechecks its state three seconds later.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NpcTinyTown : ShipBehaviour
{
    [SerializeField]
    private NpcIds id;

    [SerializeField]
    private float coefFlapWings = 1f;

    [SerializeField]
    private bool forceFreedom;
    [SerializeField]
    private bool preventInteraction;
    [SerializeField]
    private bool forIntroOnly;
    [SerializeField]
    private bool giveHp;

    private SoundLoopPlayer soundFly;

    private Animator animator;
    private Vector3 previousPos;
    private Boolean justHit;

    public NpcIds Id
    {
        get { return id; }
    }

    public Boolean Freed
    {
        // True when forceFreedom is set or when the world-state flag stored under this
        // GameObject's name is set.
        get { return forceFreedom || WorldState.Get(name); }
    }

    public ParticleSystem TinySpiritFx { get; private set; }
    public ParticleSystem ParticleDisappear { get; private set; }
    public FireflyMovement FireflyMove { get; private set; }
    public Vector2 OriginLocalPos { get; private set; }
    public Vector3 OriginEulerAngle { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        OriginLocalPos = transform.localPosition;
        OriginEulerAngle = transform.eulerAngles;
        FireflyMove = GetComponent<FireflyMovement>();
        soundFly = GetComponent<SoundLoopPlayer>();
        TinySpiritFx = gameObject.GetComponentNamed<ParticleSystem>("TinySpiritFx");
        ParticleDisappear = gameObject.GetComponentNamed<ParticleSystem>("TinySpiritDisappear");
        animator = GetComponentInChildren<Animator>(true);

        // A forced-free spirit's Freed value can't change, so it doesn't listen for freeing;
        // OnDestroy unsubscribes anyway, and removing an absent handler from a C# event does
        // nothing.
        if (!forceFreedom)
        {
            NpcTiny.Freed += UpdateState;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        NpcTiny.Freed -= UpdateState;
    }

    protected override void OnGameLocationLoaded()
    {
        Fx.AddShipFx(this);
    }

    protected override void OnGameStateLoaded()
    {
        FireflyMove.enabled = true;
        UpdateState();
        Fx.ShipDissolveIn(this, 0.5f);
        // Clears the greet cooldown in case a reload cut off the delayed reset.
        justHit = false;
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        // justHit is a 2.5-second cooldown, so one contact gives one greeting and at most one
        // health drop.
        if (!preventInteraction && !justHit && c.CompareTag("Player"))
        {
            if (giveHp)
            {
                DropManager.MissingHp(transform.position);
            }
            transform.SetScale(1);
            NpcFx.Greet(transform, id);
            justHit = true;
            DOVirtual.DelayedCall(2.5f, () => { justHit = false; });
        }
    }

    protected override void MiniUpdate()
    {
        if (Fx.EarthQuakeActive)
        {
            gameObject.SetActive(false);
        }
        // Speed is the distance moved per MiniUpdate, e.g. 0.5 units with coefFlapWings 1 gives an
        // animator speed of 0.65; a still spirit flaps at 0.15.
        var speed = (transform.position - this.previousPos).magnitude;
        animator.speed = 0.15f + (speed * coefFlapWings);
        this.previousPos = transform.position;

        // Disabling the component at the end means this schedules the disappearance only once.
        if (forIntroOnly && !PlayerState.Crystalized)
        {
            var seq = DOVirtual.DelayedCall(UnityEngine.Random.Range(0f, 1f), () => {
                TinySpiritFx.gameObject.SetActive(false);
                NpcFx.TinyNpcDisappear(this, ParticleDisappear);
            }).SetId(Fx.ToKillOnLoad);
            // After three seconds UpdateState finds the spirit inactive, because it is intro-only
            // and the player isn't crystallized, and so hides the object and its sound.
            DOVirtual.DelayedCall(3, UpdateState).SetId(Fx.ToKillOnLoad);
            this.enabled = false;
        }
    }

    public void UpdateState()
    {
        // Regular spirits show once freed; intro-only spirits show only while the player is
        // crystallized.
        var active = (Freed && !forIntroOnly) || (forIntroOnly && PlayerState.Crystalized);
        soundFly.SetActive(active);
        gameObject.SetActive(active);
        TinySpiritFx.gameObject.SetActive(active);
        this.enabled = active;

        if (active)
        {
            NpcFx.Wobble(Tweenable, Id);
        }
    }
}
