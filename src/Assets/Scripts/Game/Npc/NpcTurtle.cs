/*
 * Turtle that appears once unlocked and then carries the player along a DOTween path. Unlock
 * records its name and, after a two-second appear effect, runs UpdateState. UpdateState shows the
 * State object, rewinds the path and enables the trigger collider only when the turtle is
 * unlocked. Entering that trigger runs a scripted greeting that ends in StartSail, which sets the
 * static Sailing flag and plays the path. While Sailing is set, MiniUpdate pins the player to the
 * turtle and drives the swim volume, animation speed and zoom. CompletedPath ends the ride, and
 * reloading the game or restoring the player resets the turtle through Initialize.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NpcTurtle : Lock
{
    [SerializeField]
    private AnimationCurve swimSoundOverPath;
    [SerializeField]
    private float distanceGreet;

    private DOTweenPath path;
    private ParticleSystem particleAppear;
    private CircleCollider2D triggerSailCollider;
    private Transform tweenable;
    private Animator animator;
    private Rotable rotable;
    private GameObject state;
    private Boolean hasGreeted;
    private Single deltaAngle;
    private Single previousAngle;

    public static Boolean Sailing { get; set; }

    protected override void Awake()
    {
        base.Awake();
        state = gameObject.GetComponentNamed<Transform>("State").gameObject;
        particleAppear = gameObject.GetComponentNamed<ParticleSystem>("TurtleAppearParticles");
        rotable = GetComponent<Rotable>();
        animator = GetComponentInChildren<Animator>();
        path = GetComponent<DOTweenPath>();
        tweenable = gameObject.GetComponentNamed<Transform>("Tweenable");
        triggerSailCollider = GetComponent<CircleCollider2D>();
        rotable.TrackVelocity(30);
    }

    protected override void OnGameStateLoaded()
    {
        Initialize();
    }

    protected override void OnPlayerRestored()
    {
        // The player is made invincible for the ride, and this only clears that when the global
        // invincibility setting is off.
        if (!GameSettings.Invincibility)
        {
            Player.Instance.Destroyable.Invincible = false;
        }
        // Stops the swim loop in case the player was restored mid-ride.
        Sounds.Stop(Sfx.NpcTurtleSwim);
        Initialize();
    }

    private void Initialize()
    {
        // Sailing is static, so clearing it stops MiniUpdate from driving the ride for every
        // turtle.
        Sailing = false;
        animator.speed = 1;
        UpdateState();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Music.Fade(0, 1.5f);
        // Disabling the trigger stops further contacts from starting the sequence again.
        triggerSailCollider.enabled = false;
        Player.Instance.SetActive(false);
        Player.Instance.Destroyable.Invincible = true;
        CameraManager.Instance.ZoomControl = 6;

        // SetUpdate(true) runs the sequence regardless of time scale. Its timeline is a 1.5 s move
        // and rotate, 1 s wait, greet, 2.2 s wait, appear and shake, then 5.5 s wait, so StartSail
        // fires 10.2 s after the trigger.
        DOTween.Sequence().SetUpdate(true)
            .Append(
                Player.Instance.transform.DOMove(transform.position, 1.5f)
            ).Join(
                Player.Instance.transform.DORotate(new Vector3(0, 0, 0), 1.5f)
            ).AppendInterval(1)
            .AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.Greet);
            }).AppendInterval(2.2f)
            .AppendCallback(() =>
            {
                CameraManager.Instance.ZoomControl = 13;
                this.animator.Play("Appear");

                NpcFx.Greet(this.tweenable, NpcIds.Turtle, 1f, 3f);

                CameraFx.ShakePosIn(1.5f, 0.4f, 20, 8)
                    .Append(CameraFx.ShakePos(3, 0.2f, 15));
            })
            .AppendInterval(5.5f)
            .AppendCallback(StartSail);
    }

    protected override void MiniUpdate()
    {
        if (Sailing)
        {
            // Volume comes from the curve at the path's normalized progress. For example, 3 s into
            // a 12 s path evaluates the curve at 0.25.
            Sounds.SetVolume(Sfx.NpcTurtleSwim, this.swimSoundOverPath.Evaluate(path.tween.position / path.tween.Duration()));
            // A SmoothDeltaVelocity of 0.001 gives 0.3 + 0.4 = 0.7. A value of -0.001 gives -0.1,
            // which is clamped up to 0.2.
            animator.speed = Mathf.Clamp(0.3f + (rotable.SmoothDeltaVelocity * 400), 0.2f, 2);
            CameraManager.Instance.ZoomControl = 14;
            Player.Instance.transform.position = transform.position;
        }
    }

    protected override void UpdateState()
    {
        // This always resets to "Hidden"; "Appear" is only played from the trigger sequence.
        this.animator.Play("Hidden");
        this.state.SetActive(Unlocked);
        this.path.tween.Rewind();
        this.triggerSailCollider.enabled = Unlocked;
    }

    private void StartSail()
    {
        SteamIntegration.UnlockAchievement(Achievements.WakeUpTurtle);
        Sounds.Play(Sfx.NpcTurtleSwim);

        Debug.Log("StartSail");
        this.animator.Play("Swim");
        Player.Instance.SetActive(true);
        Music.Play(Clips.TowerSpirit, false);
        Sailing = true;
        this.path.DOPlay();
    }

    public void CompletedPath()
    {
        if (!GameSettings.Invincibility)
        {
            Player.Instance.Destroyable.Invincible = false;
        }
        // Arrival is stored under its own key, separate from the unlock key (the object's name).
        WorldState.Set("TurtleArrived", true);
        Sounds.Stop(Sfx.NpcTurtleSwim);

        Debug.Log("NpcTurtle:CompletedPath");
        // The safe position is rebased and then saved, so the player respawns at the arrival
        // point.
        Player.Instance.SurfaceHandler.RebaseSafePosNow();
        Player.Instance.SurfaceHandler.SaveSafePosition(true);
        Music.PlayBiome(BiomeManager.Current);
        Sailing = false;
        CameraManager.Instance.ZoomControl = 0;
    }

    public override void Unlock()
    {
        WorldState.Set(name, true);
        // Particles, sound and shake start first, and UpdateState reveals the turtle two seconds
        // later.
        DOTween.Sequence().SetUpdate(true)
                .AppendCallback(() =>
                    {
                        particleAppear.Play();
                        Sounds.Play(Sfx.NpcTurtleAppear);
                        CameraFx.ShakePos(4, 0.3f, 50, true);
                    }).AppendInterval(2)
                .AppendCallback(UpdateState);
    }
}
