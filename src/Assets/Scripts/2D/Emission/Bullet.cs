using UnityEngine;

[System.Serializable]
public class Bullet : MonoBehaviour, IPoolable, ISizable {

    [SerializeField] private Size size;

    public int Size {
        // Adds one to the enum's integer value, so an underlying value of 0 reads as 1.
        get => (int)size + 1;
    }
    
    [SerializeField]
    private bool lifeTimeAnim = true;
    [SerializeField]
    private bool isPlayerBullet, isSupershot;
    [SerializeField]
    private bool isPrimordial;
    [SerializeField]
    private bool isEnemyNormal,
        isEnemyAimed,
        isEnemyDark;
    [SerializeField]
    private float collisionRadius;
    [SerializeField]
    private LayerMask collisionLayerMask;

    public BulletData Data { get; private set; }

    public bool IsPrimordial => isPrimordial;
    public bool IsSupershot => isSupershot;
    public bool IsOneShot => Damage == 999;
    public bool IsPlayerBullet => isPlayerBullet;

    /// <summary>
    /// Passed as-is to BaseDestroyable.CheckCollision when the bullet hits something destroyable.
    /// </summary>
    public float Damage;

    public event IPoolable.ItemRecycled Recycled;

    Transform IPoolable.transform => transform;
    GameObject IPoolable.gameObject => gameObject;

    /// <summary>
    /// Lifetime clock that drives lifetimeRatio and the lifespan check. It advances by
    /// SGTime.DeltaTime times slowMod and is zeroed in ResetItem.
    /// </summary>
    private float timeTraveled;
    private float lifespan;
    private float realTimeTraveled;
    private float scalingRate;
    private float spriteScaleOrigin;
    private float moveDelayedAtTime;

    private float scaleMin, scaleMax;

    /// <summary>
    /// One-slot buffer, so CircleCastNonAlloc reports at most the first hit each frame without
    /// allocating.
    /// </summary>
    private RaycastHit2D[] castResults = new RaycastHit2D[1];

    private float speed;
    private float speedCoef;
    private Vector2 heritedVelocity;

    private TrailRenderer trail;
    private Homing homing;

    private Transform scalable;
    private SpriteRenderer spriteCore;
    private SpriteRenderer spriteColor;
    private SpriteRenderer spriteOutline;
    private SpriteShadow shadow;

    private ParticleSystem particleCore;
    private ParticleSystem particleTrail;
    private PlayerBulletView playerBulletView;
    private SoundLoopPlayer soundLoop;
    
    private Vector2 direction;

    private bool triggerFx;

    /// <summary>
    /// Caches child parts once per instance, since pooled bullets are reused. The colour flags are
    /// checked in order, so when several are set the later one wins, and the dark aimed colour
    /// overrides the others.
    /// </summary>
    private void Awake() {
        soundLoop = GetComponent<SoundLoopPlayer>();
        playerBulletView = GetComponent<PlayerBulletView>();
        scalable = gameObject.GetComponentNamed<Transform>("Scalable");
        particleCore = gameObject.GetComponentNamed<ParticleSystem>("ParticleCore");
        particleTrail = gameObject.GetComponentNamed<ParticleSystem>("ParticleTrail");
        spriteCore = gameObject.GetComponentNamed<SpriteRenderer>("SpriteCore");
        spriteColor = gameObject.GetComponentNamed<SpriteRenderer>("SpriteColor");
        spriteOutline = gameObject.GetComponentNamed<SpriteRenderer>("SpriteOutline");

        homing = GetComponentInChildren<Homing>();
        
        if (spriteCore != null) {
            spriteScaleOrigin = spriteCore.transform.localScale.x;
        }

        trail = GetComponentInChildren<TrailRenderer>();
        shadow = Fx.AddShadow(spriteOutline, FxData.ShadowBullet, 1, null);

        if (isEnemyNormal) {
           spriteColor.color = FxData.BulletColor;
        }

        if (isEnemyAimed) {
            spriteColor.color = FxData.BulletAimedColor;
        }
        if (isEnemyDark) {
            spriteColor.color = FxData.BulletAimedDarkColor;
        }
    }

    /// <summary>
    /// Readies a pooled bullet. The GameObject is active but the component stays disabled, so
    /// Update does not run until Launch sets enabled to true.
    /// </summary>
    public IPoolable ResetItem() {
        if (trail != null) {
            trail.enabled = false;
        }

        if (homing != null) {
            homing.Restore();
        }
        
        enabled = false;
        gameObject.SetActive(true);
        SetCoreScale(1);
        timeTraveled = 0;
        return this;
    }
    
    /// <summary>
    /// Sets up motion, lifespan and visuals for one flight. The bullet expects ResetItem to have
    /// run first so timeTraveled starts at 0.
    /// </summary>
    public void Launch(BulletData data, float speedCoef, float angle, Vector2 heritedVelocity, float moveDelayedAtTime = 0, bool triggerFx = true, Vector2 overrideDirection = default, bool searchHoming = true, Enemy homingTarget = null) {
        Data = data;
        this.triggerFx = triggerFx;
        this.moveDelayedAtTime = moveDelayedAtTime;
        this.heritedVelocity = heritedVelocity;
        this.speedCoef = speedCoef;
        // A zero SpdMx means a fixed speed; otherwise a random speed is drawn between Speed and
        // SpdMx. For example, Speed 4 and SpdMx 0 with speedCoef 1.5 give 6.
        speed = (Data.SpdMx == 0 ? Data.Speed : UnityEngine.Random.Range(Data.Speed, Data.SpdMx)) * speedCoef;
        float lifespanSpeed = speed + (Data.UseSpeedCurve ? Mathf.Abs(Data.SpeedOverTime.GetAverage() * Data.CurveSpeedMax * speedCoef) : 0);
        // The lifespan is the time needed to cover Range. For example, Range 12 at speed 6 with no
        // curve gives 2. A Range of -1 or a zero speed falls back to the enemy maximum.
        lifespan = Data.Range == -1 || lifespanSpeed == 0 ? EnemyData.BulletLifespanMax : Data.Range / lifespanSpeed;
        // A Range of 0 would leave lifespan at 0. Forcing 0.1 keeps a positive divisor for
        // lifetimeRatio and a short life.
        if (lifespan == 0) {
            lifespan = 0.1f;
        }
        // The default right vector is local forward, and Update rotates it into world space. An
        // override direction is used as world space and ignores the launch angle.
        direction = overrideDirection != Vector2.zero ? overrideDirection : Vector2.right;

        angle += Maths.RandSplit(Data.Spread);
        transform.eulerAngles = new Vector3(0, 0, angle);

        if (trail != null) {
            trail.enabled = true;
        }

        if (playerBulletView != null) {
            playerBulletView.SetScale();
            shadow.ResetView();
        }

        if (homing != null) {
            homing.Launch(searchHoming, homingTarget);
        }
        
        if (lifeTimeAnim) {
            // Starts the core at the curve's value for the current ratio, which is 0 after
            // ResetItem.
            SetCoreScale(FxData.BulletRatioOvertime(lifetimeRatio, IsPlayerBullet).a);
        }
        
        scaleMax = Data.ScaleMax;
        
        if (soundLoop != null) {
            soundLoop.SetActive(true);
        }
        enabled = true;
    }

    /// <summary>
    /// Ignores the player while they dash with the SpiritDash module. Otherwise the bullet is
    /// destroyed before any effect is applied. A blocker absorbs the hit, and torches or
    /// transitions react only to supershots that hit nothing destroyable.
    /// </summary>
    private void OnCollision(Collider2D colliderHit, Vector2 contactPoint) {
        if (colliderHit.CompareTag("Player") && Player.Instance.Movable.Dashing && PlayerState.Modules[Modules.SpiritDash]) {
            return;
        }
        
        var bulletblocker = colliderHit.GetComponentInParent<BulletBlocker>();
        
        GetDestroyed(colliderHit, bulletblocker);
        
        if (bulletblocker != null) {
            return;
        }
        var destroyable = colliderHit.GetComponentInParent<BaseDestroyable>();
        if (destroyable != null) {
            destroyable.CheckCollision(gameObject, Damage, contactPoint, triggerFx);
        }
        else if (IsSupershot) {
            var torch = colliderHit.GetComponent<UnlockerTorch>();
            if (torch != null) {
                torch.Lite();
            }

            var transition = colliderHit.GetComponent<Transition>();
            if (transition != null && transition.IsUnlockable && transition.ByShooting && !transition.Unlocked) {
                transition.Unlock();
            }
        }
    }

    /// <summary>
    /// Plays the destruction effect only when the launch allowed effects, then returns the bullet
    /// to the pool.
    /// </summary>
    public void GetDestroyed(Collider2D colliderHit = null, BulletBlocker bulletblocker = null) {
        if (triggerFx) {
            Fx.BulletDestroyed(this, colliderHit, bulletblocker);
        }

        Recycle();
    }

    private void Update() {
        // Outside gameplay nothing moves or ages, so the lifespan effectively pauses.
        if (!GameManager.InGame) return;

        // Brings the inherited world velocity into the bullet's local frame so it can be added to
        // the local direction.
        Vector2 herited = heritedVelocity!=Vector2.zero ? (Vector2)transform.InverseTransformDirection(heritedVelocity) : Vector2.zero;
        
        // A delayed bullet neither moves nor ages until Time.time reaches the delay time.
        if (moveDelayedAtTime == 0 || Time.time >= moveDelayedAtTime) {
            
            // The lifespan is checked before moving, so the expiring frame adds no final step.
            if (timeTraveled >= lifespan) {
                GetDestroyed();
                return;
            }

            var slowMod = isPlayerBullet ? PlayerStatsDerived.SlowPhysicMod : 1;
            if (slowMod != 1) {
                // Dividing here and multiplying by slowMod below cancels out for the inherited
                // part. With slowMod 0.5, only the bullet's own speed is halved.
                herited = herited / slowMod;
            }
            
            var speedFromCurve =
                    Data.UseSpeedCurve ? (Data.SpeedOverTime.Evaluate(lifetimeRatio) * Data.CurveSpeedMax) * speedCoef : 0;
            Vector3 speedAdd =  (direction + herited) * (speed + speedFromCurve) * slowMod;
            
            if (Data.AngularSpeed != 0) {
                // Rotating the transform steers the bullet, because a default direction is taken
                // in local space.
                transform.AddLocalEulerZ(Data.AngularSpeed * SGTime.DeltaTime * speedCoef);
            }
            
            // Slowed bullets also age slower, so they still cover the same Range.
            timeTraveled += SGTime.DeltaTime * slowMod;
            
            if (Data.UseSine) {
                var sinVariable = Data.GlobalSine ? Time.time : timeTraveled;
                // The PI/2 offset makes this a cosine, so the sideways push starts at full
                // magnitude. GlobalSine uses Time.time, which keeps all bullets in phase.
                speedAdd += Vector3.up * Mathf.Sin((sinVariable) * Data.Freq * speedCoef + Mathf.PI / 2) * Data.Magn * speedCoef;
            }

            var move = speedAdd * SGTime.DeltaTime;
            // Only the default local direction is turned into world space, matching the override
            // rule in Launch.
            move = direction == Vector2.right ? transform.TransformDirection(move) : move;

            // Sweeps a circle along this frame's step before moving, so thin colliders inside the
            // step are not skipped. The radius grows with localScale.x.
            var cast = Physics2D.CircleCastNonAlloc(transform.position, collisionRadius * transform.localScale.x, move.normalized, castResults, move.magnitude, collisionLayerMask);
            if (cast > 0) {
                OnCollision(castResults[0].collider, castResults[0].point);
            }
        
            transform.position += move;

            if (lifeTimeAnim) {
                SetCoreScale(FxData.BulletRatioOvertime(lifetimeRatio, IsPlayerBullet).a);
            }

            if (Data.UseScaleCurve) {
                // The scale is 1 plus the curve value times ScaleMax. For example, a curve value
                // of 0.5 with ScaleMax 2 gives 2. This also enlarges the next frame's cast radius.
                transform.localScale = Vector3.one + (Data.ScaleCurve.Evaluate(lifetimeRatio) * scaleMax) * Vector3.one;
            }
        }
    }
    
    /// <summary>
    /// Lifetime progress from 0 to 1, used to sample every over-lifetime curve.
    /// </summary>
    private float lifetimeRatio => Mathf.Clamp01(timeTraveled / lifespan);

    /// <summary>
    /// Only the Scalable transform is clamped to 0–1. The sprite core scales from the original size
    /// read in Awake.
    /// </summary>
    private void SetCoreScale(float ratio) {
        if (scalable != null) {
            scalable.localScale = Vector3.one * Mathf.Clamp01(ratio);
        }
        
        if (spriteCore != null) {
            spriteCore.transform.localScale = spriteScaleOrigin * ratio * Vector3.one;
        }

        if (particleTrail != null) {
            particleTrail.transform.localScale = Vector3.one * ratio;
        }

        if (particleCore != null) {
            particleCore.transform.localScale = Vector3.one * ratio;
        }
    }

    /// <summary>
    /// Stops the sound and clears the trail so a reused bullet shows no old streak. It deactivates
    /// the object before raising Recycled for the pool.
    /// </summary>
    public void Recycle() {
        if (soundLoop != null) {
            soundLoop.SetActive(false);
        }
        
        if (trail != null) {
            trail.Clear();
        }
        
        gameObject.SetActive(false);
        Recycled?.Invoke(this);
    }
}
