/*
 * Runs a small ally ship that shows up next to the player, chases on-screen enemies, shoots a
 * limited supply of ammo at them, and leaves once it runs out. Appear places it beside the player
 * and reads its ammo and fire interval from the player's stats at that moment. After that,
 * MiniUpdate picks a target each tick, steers toward it and counts down the fire timer. Disappear
 * turns the ally off, either at once or after a dissolve effect, and both game-state reload and
 * player restore call it without the effect.
 */
using DG.Tweening;
using UnityEngine;

public class NpcTinyAlly : ShipBehaviour
{
    [SerializeField] private float speedFollowPlayer;
    [SerializeField] private float speedFollowEnemy;
    [SerializeField] private float speedShooting;
    [SerializeField] private Bullet bulletPrefab;
    [SerializeField] private EmitterGroup[] mainGun;
    [SerializeField] private float noiseAmount;
    [SerializeField] private float noiseFreq;

    [SerializeField] private float rangeRatioFire = 0.9f;

    private PerlinNoise noise;
    private SoundLoopPlayer sound;
    private ParticleSystem particleAppear;
    private ParticleSystem particleDisappear;
    private TrailRenderer[] trails;

    private const float MaxDistanceForceTeleport = 900f; // 900 = 30²
    private const float MaxDistanceFromTargetSqr = 196f; // 196 = 14²
    private BulletData bulletData = new BulletData();

    private float firerateInterval;
    private float firerateCnt;
    private float fi = 0f;
    private float timingOffset;
    private int ammo;
    private bool shooting;

    protected override void Awake()
    {
        base.Awake();
        particleAppear = gameObject.GetComponentNamed<ParticleSystem>("TinySpiritAppear");
        particleDisappear = gameObject.GetComponentNamed<ParticleSystem>("TinySpiritDisappear");
        trails = GetComponentsInChildren<TrailRenderer>();
        sound = GetComponent<SoundLoopPlayer>();
        Fx.AddShipFx(this);
        noise = new PerlinNoise(noiseAmount, noiseFreq);
    }

    protected override void OnGameStateLoaded()
    {
        Disappear(false);
    }

    protected override void OnPlayerRestored()
    {
        Disappear(false);
    }

    public void Appear(float timingOffset = 0f)
    {
        this.timingOffset = timingOffset;
        particleAppear.Play();
        enabled = true;
        // Seeding the counter with the offset staggers several allies: with an offset of 0.2 and
        // an interval of 0.5, the first shot comes after 0.3 s in range.
        firerateCnt = timingOffset;
        sound.SetActive(true);
        TeleportOnPlayer();
        gameObject.SetActive(true);
        // Ammo and fire rate are read only here, so stat changes take effect on the next Appear.
        ammo = PlayerStatsDerived.AllyAmmo;
        DOVirtual.DelayedCall(1f + timingOffset, () => NpcFx.Greet(transform, NpcIds.Tiny));
        firerateInterval = 1f / PlayerStatsDerived.AllyFirerate;
    }

    public void Disappear(bool withAnimation)
    {
        enabled = false;
        sound.SetActive(false);
        if (withAnimation)
        {
            particleDisappear.Play();
            Sounds.Play3D(Sfx.Teleportation, transform);
            NpcFx.Greet(transform, NpcIds.Tiny);
            Fx.ShipDissolveOut(this, 3f);
            // The final false makes the deactivation follow scaled game time, and it waits out the
            // 3 s dissolve plus this ally's offset.
            DOVirtual.DelayedCall(3f + timingOffset, () => gameObject.SetActive(false), false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected override void MiniUpdate()
    {
        base.MiniUpdate();
        if (!Player.Instance.Active)
        {
            // Clearing velocity keeps the ally from drifting while the player is inactive.
            Rigid.velocity = Vector2.zero;
            return;
        }

        // search for a target with good properties to fire at, or follow player if none found
        Transform targetToAttack = PlayerHelper.GetClosestTarget(transform.position, 12288, PlayerStatsDerived.AllyDetectionRange, false, default, 0.0f, "Enemy", "Boss", "CrystalEmptyBoss");
        if (targetToAttack != null)
        {
            // A target is dropped unless both it and the ally are inside the camera view, so the
            // ally falls back to following the player.
            if (!CameraManager.Camera.Include(targetToAttack) || !CameraManager.Camera.Include(transform))
            {
                targetToAttack = null;
            }
        }
        Transform target = targetToAttack == null ? Player.Instance.transform : targetToAttack;
        float distToTarget = (target.position - transform.position).sqrMagnitude;

        // set movable direction
        var dir = ((Vector2)(target.transform.position - transform.position)).normalized;
        Movable.Activated = Player.Instance.Movable.Activated; // just in case some weird behaviour, tiny will stop moving with player
        Movable.Direction = dir;
        Rotable.RotateTowards(dir);

        // The x and y nudges come from two differently offset noise samples, so the wobble isn't
        // the same on both axes.
        Rigid.velocity += new Vector2(noise.Get(0f), noise.Get(1000f)) * Time.deltaTime;

        // move speed depend on state
        float speedRatio = shooting ? speedShooting : target != Player.Instance.transform ? speedFollowEnemy : speedFollowPlayer;

        // Speed grows with squared distance: at 7 units it is 49/196 = 0.25 of the base speed, at
        // 14 units it is 1×, and at 28 units it is 4×.
        Movable.SpeedCoef = speedRatio * (distToTarget / MaxDistanceFromTargetSqr);

        // fire
        if (target != Player.Instance.transform && (target.position - transform.position).magnitude < PlayerStatsDerived.AllyFireRange * rangeRatioFire)
        {
            shooting = true;

            firerateCnt += SGTime.DeltaTime;
            if (firerateCnt > firerateInterval)
            {
                // Resetting to zero throws away the leftover time, and the timer only moves
                // forward while the target is in range.
                firerateCnt = 0f;

                ammo--;

                // fire
                bulletData.Speed = PlayerStats.BulletSpeed;
                bulletData.Range = PlayerStatsDerived.AllyFireRange;
                bulletData.Spread = 0f;
                // A bullet number of 1 picks the first emitter group, so the stat must lie between
                // 1 and mainGun.Length.
                foreach (BulletEmitter emitter in mainGun[PlayerStatsDerived.AllyBulletNumber - 1].Emitters)
                {
                    emitter.Fire(bulletPrefab, bulletData, false, 0f, 1f, -1f, PlayerStatsDerived.AllyDamage);
                }

                if (ammo <= 0)
                {
                    Disappear(true);
                }
            }
        }
        else
        {
            shooting = false;
        }
    }

    private void TeleportOnPlayer()
    {
        Debug.Log("TeleportOnPlayer");
        // The ally spawns at a random offset of 1.5 units around the player, and its trails are
        // cleared so no streak is drawn from its old spot.
        transform.position = Player.Position + (Vector3)Maths.RandVector2 * 1.5f;
        foreach (TrailRenderer trail in trails)
            trail.Clear();

        Fx.ShipDissolveIn(this, 1f);
    }
}
