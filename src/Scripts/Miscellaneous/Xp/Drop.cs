/*
 * Spawns, homes and pays out pooled loot crystals. Pop places a drop and keeps its movement off.
 * Collect runs on auto-collection or player contact: it picks a target through GetTarget, moves
 * HUD-bound drops onto the UI layer and turns movement on. MiniUpdate then accelerates the drop
 * toward that target. On arrival, CollectEnd returns the drop to its pool and applies the reward
 * for its type. ResetItem restores the state a drawn drop needs before it is popped again.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Drop : MiniBehaviour, IPoolable
{
    /// <summary>
    /// Fraction passed to the energy or power reload in CollectEnd for each energy drop that
    /// arrives.
    /// </summary>
    public const float RatioReloadPerEnergyDrop = 0.1f;

    public enum Type { CrystalXp, CrystalSuper, CrystalHp, CrystalEnergy }

    public event IPoolable.ItemRecycled Recycled;
    public delegate void DropCollection(Drop.Type type);
    /// <summary>
    /// Raised from Collect with the drop's type when homing starts, before the reward is applied in
    /// CollectEnd.
    /// </summary>
    public static event DropCollection Collected;

    [SerializeField] private Type type = Type.CrystalXp;
    [SerializeField] private Couple speedLimits;
    [SerializeField] private float acceleration;
    [SerializeField] private bool manualPickupAllowed = false;
    [SerializeField] private bool depopOnPlayerRestored = false;

    private MiniParticle miniParticle = null;
    private Transform target = null;
    private Collider2D coll = null;
    private SpriteRenderer[] sprites = null;
    private Vector3 move;
    /// <summary>
    /// Set by Pop and read by CollectEnd: the XP table entry for the crystal's size for XP
    /// crystals, and 1 for every other type.
    /// </summary>
    private int value;
    /// <summary>
    /// Starts at speedLimits.Min after ResetItem and grows by acceleration on each update until it
    /// reaches the maximum.
    /// </summary>
    private float speed;
    private Tweener tweenDelay;
    private TrailRenderer trail = null;

    Transform IPoolable.transform => transform;
    GameObject IPoolable.gameObject => gameObject;

    protected override void Awake()
    {
        base.Awake();
        trail = GetComponentInChildren<TrailRenderer>();
        coll = GetComponent<Collider2D>();
        miniParticle = GetComponent<MiniParticle>();
        sprites = GetComponentsInChildren<SpriteRenderer>();
        // Auto-collection and player contact (OnCollisionEnter2D) both lead into the same Collect
        // path.
        miniParticle.AutoCollected += Collect;
    }

    protected override void OnPlayerRestored()
    {
        if (depopOnPlayerRestored)
        {
            Recycle();
        }
    }

    public void Pop(Vector2 pos, int size = 1)
    {
        value = type == Type.CrystalXp ? PlayerData.XpCrystalValue[size] : 1;
        transform.position = pos;
        // Movement stays off until Collect assigns a target, because MiniUpdate reads target
        // without a null check.
        enabled = false;
        miniParticle.Pop(pos, 1f, 1f, size);
    }

    protected override void MiniUpdate()
    {
        Vector2 diff = target.position - transform.position;
        speed = Mathf.Clamp(speed + acceleration, speedLimits.Min, speedLimits.Max);

        // Arrival means being within two frames of travel; for example, a speed of 10 and an
        // unscaled delta of 0.02 give a 0.4 unit radius, so the drop cannot step past the target.
        if (diff.magnitude < speed * SGTime.UnscaledDeltaTime * 2f)
        {
            // While a level-up is shown, an XP crystal hides its sprites and stays in place,
            // retrying on each update until LevelingUp is false.
            if (type != Type.CrystalXp || XpViewHUD.LevelingUp == false)
            {
                CollectEnd();
            }
            else
            {
                foreach (SpriteRenderer sprite in sprites)
                {
                    sprite.gameObject.SetActive(false);
                }
            }
            return;
        }

        move = diff.normalized;
        transform.position += move * speed * SGTime.UnscaledDeltaTime;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(manualPickupAllowed && collision.collider.CompareTag("Player"))
        {
            Collect();
        }
    }

    private Transform GetTarget()
    {
        switch (type)
        {
            case Type.CrystalEnergy:
                Sounds.Play3D(Sfx.DropEnergyCollect, transform);
                // Energy flies to the HUD slot of the power that still needs loading; if there is
                // none, it goes to the player, which CollectEnd treats as an energy restore.
                return PlayerHelper.HasPowerToLoad
                    ? UIManager.HUD.ItemViewHud.Powers[PlayerHelper.PowerNotLoaded].transform
                    : Player.Instance.transform;
                
            case Type.CrystalHp:
                Sounds.Play(Sfx.DropHPCollect);
                return UIManager.HUD.HpView.transform;
                
            case Type.CrystalSuper:
                Sounds.Play3D(Sfx.DropSuperCrystalCollect, transform);
                return UIManager.HUD.ItemViewHud.CurrenciesView[Currency.SuperCrystal].transform;
                
            case Type.CrystalXp:
                Sounds.Play3D(Sfx.DropXpCollect, transform);
                return UIManager.HUD.XpViewHud.XpDropTarget.transform;

            default:
                return null;
        }
    }

    private void Collect()
    {
        target = GetTarget();

        // Only HUD targets need the UI layer and a screen-space position; drops heading to the
        // player stay in the world.
        if (target != Player.Instance.transform)
        {
            transform.gameObject.SetLayer(SRLayers.XpDebrisUI, true);
            // Expresses the offset from the camera as if the camera's half-height were 9: with an
            // orthographic size of 18, the ratio is 2, so a drop 10 units right of the camera
            // lands at x = 5.
            float ratio = CameraManager.Camera.orthographicSize / 9f; // 16 : 9
            transform.position = (transform.position - new Vector3(CameraManager.Camera.transform.position.x, CameraManager.Camera.transform.position.y)) / ratio;
        }

        if (trail != null)
        {
            // Clears the old trail so the jump in position leaves no streak.
            trail.Clear();
        }

        // With the collider off, a second contact cannot collect the drop again while it is
        // homing.
        coll.enabled = false;
        enabled = true;
        Collected?.Invoke(type);
    }

    public void CollectEnd()
    {
        // The drop goes back to its pool first; the reward code below still runs because it does
        // not depend on the object being active.
        Recycle();

        switch (type)
        {
            case Type.CrystalHp:
                Player.Instance.Destroyable.RestorePartially(1);
                break;
            case Type.CrystalSuper:
                PlayerState.SetCurrency(Currency.SuperCrystal, value);
                break;
            case Type.CrystalXp:
                XpSystem.Instance.Increase(value);
                break;
            case Type.CrystalEnergy:
                // The target chosen in GetTarget decides the reward: the player's transform
                // restores energy, and a power slot reloads the power whose HUD transform matches
                // it.
                if (target == Player.Instance.transform)
                {
                    Player.Energy.Restore(RatioReloadPerEnergyDrop);
                }
                else
                {
                    foreach (Power power in EnumHelper.ToArray<Power>())
                    {
                        if (target == UIManager.HUD.ItemViewHud.Powers[power].transform)
                        {
                            Player.Powers.Reload(power, RatioReloadPerEnergyDrop);
                        }
                    }
                }
                break;
        }

        UIAnimation.HudPopTarget(type);
    }

    /// <summary>
    /// Undoes Collect and the level-up wait: it shows the sprites again, returns to the Debris
    /// layer, turns the collider back on and resets the speed.
    /// </summary>
    public IPoolable ResetItem()
    {
        miniParticle.ResetItem();

        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.gameObject.SetActive(true);
        }

        transform.gameObject.SetLayer(SRLayers.Debris, true);
        coll.enabled = true;
        speed = speedLimits.Min;

        return this;
    }
    /// <summary>
    /// Raising Recycled hands the drop back to its pool.
    /// </summary>
    public void Recycle()
    {
        gameObject.SetActive(false);
        Recycled?.Invoke(this);
    }
}
