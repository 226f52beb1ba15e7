/*
 * Loads a pooled bullet at the emitter, grows it while it loads, then launches it. Load draws a
 * bullet from EmissionPools and resets the load counter. Update keeps the held bullet on the
 * emitter and scales it by LoadRatio, and Fire launches the bullet and lets go of it. LateUpdate
 * stores the pose each frame so that Fire can place the bullet between the last pose and the
 * current one by frameRatio. A held bullet is recycled on Unload or when the parent ship's
 * destroyable is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class BulletEmitter : MonoBehaviour
{
    [SerializeField] bool recoil = true;
    [SerializeField] float recoilPower = 0.5f;
    [SerializeField] bool inheritVelocity;
    [SerializeField] float inheritCoef;
    [SerializeField, Range(0f, 5f)] float animCoefScale = 1f;
    [SerializeField, Range(0f, 5f)] float animCoefPos = 1f;
    [SerializeField, Range(0f, 5f)] float animCoefDuration = 1f;

    /// <summary>
    /// With economic FX on, shots fired within this many seconds of the last one switch the fire
    /// effect on and off in turn.
    /// </summary>
    const float EconomicFxDelayMin = 0.3f;

    public Bullet LoadedBullet { get; private set; }
    public SpriteRenderer Cannon { get; private set; }
    public Vector2 CannonLocalOrigin { get; private set; }
    public Vector2 CannonScaleOrigin { get; private set; }
    public ParticleSystem Particles { get; private set; }
    public Tweener CannonTweenMove { get; private set; }
    public Tweener CannonTweenScale { get; private set; }
    /// <summary>
    /// This keeps rising past 1 when loading runs longer than loadDuration; Update clamps it only
    /// for the scale.
    /// </summary>
    public float LoadRatio => loadCnt / loadDuration;

    float loadCnt, loadDuration;
    float lastFireTime;
    Vector3 prevPos, prevEuler;
    ShipBehaviour ship;
    bool triggerFx;

    void Awake()
    {
        Particles = GetComponentInChildren<ParticleSystem>();
        Cannon = gameObject.GetComponentNamed<SpriteRenderer>("Cannon");
        ship = GetComponentInParent<ShipBehaviour>();
    }
    void Start()
    {
        // Returns a held bullet to its pool when the ship is destroyed.
        if (ship != null && ship.Destroyable != null)
            ship.Destroyable.Destroyed += CleanBullet;
        if (Cannon != null)
        {
            CannonLocalOrigin = Cannon.transform.localPosition;
            CannonScaleOrigin = Cannon.transform.localScale;

            // The tweens are created paused and are not auto-killed, so they can be replayed; with
            // both coefficients at 1 the cannon scales to 1.25 and moves 0.1 along local X.
            CannonTweenScale = 
                Cannon.transform.DOScale(1f + 0.25f * animCoefScale, 0.45f)
                .SetEase(Ease.OutBack)
                .Pause()
                .SetAutoKill(false);
            CannonTweenMove = 
                Cannon.transform.DOLocalMoveX(CannonLocalOrigin.x + 0.1f * animCoefPos, 0.35f * animCoefDuration)
                .SetEase(Ease.OutBack)
                .Pause()
                .SetAutoKill(false);
        }
    }
    void CleanBullet()
    {
        if (LoadedBullet)
        {
            LoadedBullet.Recycle();
            LoadedBullet = null;
        }
    }

    public void Fire(Bullet bulletPrefab, BulletData data, bool fireOnlyIfLoaded = false, 
        float moveDelayedAtTime = 0f, 
        float frameRatio = 1f, float overrideAngle = -1f, float overrideDmg = -1f, 
        float speedCoef = 1f, bool economicFx = false, bool searchHoming = true, Enemy homingTarget = null)
    {
        // Interupt launch
        if (fireOnlyIfLoaded && !LoadedBullet)
            return;
        
        // Firing without a prior Load draws a bullet with the minimum load time of 0.1 s.
        if (LoadedBullet == null)
            Load(bulletPrefab, 0f);

        // After a pause, three economic shots 0.2 s apart give the effect on, off, on.
        if (economicFx && Time.time - lastFireTime <= EconomicFxDelayMin)
            triggerFx = !triggerFx;
        else
            triggerFx = true;

        if (triggerFx)
            Fx.BulletFire(this, bulletPrefab);
        
        // A frameRatio of 0 uses last frame's pose and a ratio of 1 uses the current pose.
        if (float.IsInfinity(frameRatio))
            frameRatio = 1f;
        float eulerZ = Mathf.LerpAngle(prevEuler.z, transform.eulerAngles.z, frameRatio);
        Vector2 newPos = Vector3.Lerp(prevPos, transform.position, frameRatio);
        // An immediate launch is pushed ahead by the part of the frame not yet covered; at
        // frameRatio 0.25 it travels 75% of one frame's movement.
        if (moveDelayedAtTime == 0f)
            newPos += Maths.AngleToVector(eulerZ) * data.Speed * speedCoef * (1 - frameRatio) * SGTime.DeltaTime;
        LoadedBullet.transform.position = newPos;

        // overrideAngle is relative to the emitter's local Z rotation; -1 means no override.
        float angle = overrideAngle != -1f ? overrideAngle + transform.localEulerAngles.z : eulerZ;
        // The forced direction points at the player when ForceAim is set, measured from the ship
        // or the emitter as FromEnemyPosition says. Otherwise it uses ForcedAngle unless that is
        // -1, and is zero in the remaining case.
        Vector2 forcedAngle = data.ForceAim ? AIHelper.ToPlayer(data.FromEnemyPosition ? ship.transform : transform) 
            : (data.ForcedAngle != -1f ? Maths.AngleToVector(data.ForcedAngle) : Vector2.zero);
        LoadedBullet.Launch(data, speedCoef, angle, 
            inheritVelocity ? ship.IMovable.Velocity * inheritCoef : Vector2.zero, 
            moveDelayedAtTime, triggerFx, forcedAngle, searchHoming, homingTarget);
        
        LoadedBullet.transform.SetScale(1f);
        if (overrideDmg != -1f)
            LoadedBullet.Damage = overrideDmg;
        // The push against the facing direction scales with bullet size minus 1, so a bullet of
        // size 1 gives no recoil.
        if (recoil)
            ship.Rigid.AddForce(-ship.Rotable.Direction * recoilPower * (LoadedBullet.Size - 1), ForceMode2D.Impulse);
        // Dropping the reference hands the bullet over to its flight; the next Fire or Load draws
        // a new one.
        LoadedBullet = null;
        
        lastFireTime = Time.time;
    }
    public void Load(Bullet bulletPrefab, float duration)
    {
        LoadedBullet = EmissionPools.Get(bulletPrefab).Draw(); // Pool Instantiation
        LoadedBullet.transform.position = transform.position;
        // A zero duration becomes 0.1 s so that LoadRatio never divides by zero.
        loadDuration = duration == 0f ? 0.1f : duration;
        loadCnt = 0f;
    }
    void LateUpdate()
    {
        prevPos = transform.position;
        prevEuler = transform.eulerAngles;
    }
    public void Unload()
    {
        if (LoadedBullet != null)
        {
            LoadedBullet.Recycle();
            LoadedBullet = null;
        }
    }

    void Update()
    {
        if (!GameManager.InGame)
            return;
        if (LoadedBullet != null)
        {
            LoadedBullet.transform.position = transform.position;
            // The 0.02 floor keeps the bullet's scale above zero right after loading.
            LoadedBullet.transform.SetScale(Mathf.Clamp(LoadRatio, 0.02f, 1f));
            loadCnt += SGTime.DeltaTime;
        }
    }
}
