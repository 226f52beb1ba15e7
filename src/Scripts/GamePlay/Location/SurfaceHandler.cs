/*
 * Tracks whether a ship is over a hole, shallow water or deep water, and runs the fall sequence
 * when it drops in. Awake builds three Surface checkers from the ship's abilities. On location
 * load they are bound to layer masks and the surface colliders, and splash particles are prepared
 * for the player or for ships that can cross water. Each fixed step, while grounded and off
 * bridges and slopes, the checkers run. A fall disables the ship and plays the fall effect, which
 * then calls FallEnd. The player returns to the oldest kept safe position and is restored; other
 * ships take damage equal to their max HP.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public enum WaterType { Normal, Dungeon, Soiled, Gold, Blue };

public class SurfaceHandler : MiniBehaviour
{
    public event Action Fallen;

    [SerializeField]
    private Collider2D[] surfaceColliders;

    [SerializeField]
    private ParticleSystem waterNormalOverride;
    [SerializeField]
    private ParticleSystem waterBlueOverride;
    [SerializeField]
    private ParticleSystem waterSoiledOverride;
    [SerializeField]
    private ParticleSystem waterDungeonOverride;
    [SerializeField]
    private ParticleSystem waterGoldOverride;
    /// <summary>
    /// Null unless this is the player or the ship can cross water, which is why ClearFx checks it
    /// first.
    /// </summary>
    public Dictionary<WaterType, ParticleSystem> ParticlesWater;

    public WaterType WaterTypeOvered { get; private set; }
    public Surface WaterDeep { get; private set; }
    public Surface Water { get; private set; }
    public Surface Hole { get; private set; }

    bool isPlayer;
    ShipBehaviour ship;
    Player player;

    List<Vector3> safePos = new List<Vector3>();

    /// <summary>
    /// Ships without a Movable always count as grounded.
    /// </summary>
    bool grounded { get { return ship.Movable == null || (!ship.Movable.Dashing && !ship.Movable.Jumping); } }

    protected override void Awake()
    {
        base.Awake();
        ship = GetComponentInParent<ShipBehaviour>();
        player = GetComponentInParent<Player>();
        isPlayer = player != null;

        Hole = new Surface(ship.CanOverHole);
        Water = new Surface(ship.CanOverWater);
        WaterDeep = new Surface(ship.CanOverWaterDeep);
    }

    protected override void OnGameLocationLoaded()
    {
        // A serialized override is used when assigned; otherwise Fx.AddWaterParticle supplies the
        // particle system for that water type.
        if (isPlayer || this.Water.CanOver)
            this.ParticlesWater = new Dictionary<WaterType, ParticleSystem>()
            { { WaterType.Normal, waterNormalOverride != null ? waterNormalOverride : Fx.AddWaterParticle(isPlayer, transform, WaterType.Normal)},
              { WaterType.Blue, waterBlueOverride != null ? waterBlueOverride : Fx.AddWaterParticle(isPlayer, transform, WaterType.Blue)},
              { WaterType.Soiled, waterSoiledOverride != null ? waterSoiledOverride : Fx.AddWaterParticle(isPlayer, transform, WaterType.Soiled)},
              { WaterType.Gold, waterGoldOverride != null ? waterGoldOverride : Fx.AddWaterParticle(isPlayer, transform, WaterType.Gold)},
              { WaterType.Dungeon, waterDungeonOverride != null ? waterDungeonOverride : Fx.AddWaterParticle(isPlayer, transform, WaterType.Dungeon)}};
        Hole.Set(1 << 16, surfaceColliders);
        Water.Set(1 << 4, surfaceColliders);
        WaterDeep.Set(1 << 6, surfaceColliders);
    }
    protected override void OnGameStateLoaded()
    {
        ClearFx();
        // Clears surface flags on state load. Only the player keeps a safe-position history, so
        // only the player's is emptied.
        Hole.IsOvering = Water.IsOvering = WaterDeep.IsOvering = false;
        if (isPlayer)
            safePos.Clear();
    }

    public void ClearFx()
    {
        if (ParticlesWater == null)
            return;
        foreach (var f in ParticlesWater.Values)
        {
            f.Clear();
            f.Stop();
        }
    }

    /// <summary>
    /// Fallen is raised first, for both the player and enemies. The player is moved to safePos'
    /// last element, the oldest kept entry, if any exist, then restored and re-enabled, and then
    /// GetDamaged is called with an amount of 0.
    /// </summary>
    void FallEnd()
    {
        if (Fallen != null)
            Fallen();
        if (isPlayer)
        {
            if (safePos.Count > 0)
                ship.transform.position = safePos[safePos.Count - 1];
            Restore();
            SetActive(true);
            Fx.ShipDissolveIn(ship, 0.4f);
            ship.Destroyable.GetDamaged(0, "", default(Vector2), true);
        }
        else
            ship.Destroyable.GetDamaged(ship.Destroyable.HpMax, "", default(Vector2), true);
    }

    protected override void MiniFixedUpdate()
    {
        if (!ship.Active) return;

        if (DebugTool.GodModOn && isPlayer)
            return;

        if ((Physics2D.IsTouchingLayers(ship.ColliderPhysic, 1 << 25) || // Walk on a bridge
            (ship.Movable != null && ship.Movable.OnSlope)))
        {
            // Over a bridge or slope every IsOvering flag is forced off, so no fall can start
            // there.
            Hole.IsOvering = Water.IsOvering = WaterDeep.IsOvering = false;
        }
        else if (grounded) // Apply surface detection only if we are not dashing/jumping
        {
            Hole.Check();
            Water.Check();
            WaterDeep.Check();

            // SetActive(false) disables the colliders before the fall effect plays. The player is
            // re-enabled in FallEnd; enemies are not.
            if (Water.IsFalling || Hole.IsFalling || WaterDeep.IsFalling)
            {
                SetActive(false);
                if (Water.IsFalling && isPlayer)
                    SteamIntegration.UnlockAchievement(Achievements.FallInWater);
                Fx.ShipFall(ship, Water.IsFalling || WaterDeep.IsFalling).OnComplete(FallEnd);
            }
            else if (isPlayer)
                SaveSafePosition();
        }
        // Runs on every active step, including on bridges or while dashing or jumping.
        Fx.ShipManageSurface(ship);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only the five listed names change WaterTypeOvered; any other name leaves the previous
        // value.
        if (coll.CompareTag("Water"))
            switch (coll.name)
            {
                case "Water":
                    WaterTypeOvered = WaterType.Normal;
                    break;
                case "WaterDungeon":
                    WaterTypeOvered = WaterType.Dungeon;
                    break;
                case "WaterSoiled":
                    WaterTypeOvered = WaterType.Soiled;
                    break;
                case "WaterGold":
                    WaterTypeOvered = WaterType.Gold;
                    break;
                case "WaterBlue":
                    WaterTypeOvered = WaterType.Blue;
                    break;
            }
    }

    /// <summary>
    /// Replaces the whole history with the current position, so the next fall returns exactly here.
    /// </summary>
    public void RebaseSafePosNow()
    {
        safePos.Clear();
        safePos.Add(transform.position);
    }
    public void Restore()
    {
        Water.Reset();
        Hole.Reset();
        WaterDeep.Reset();
        Fx.RestoreShipVisual(ship);
    }
    /// <summary>
    /// The newest position goes to index 0. A save is skipped within 0.25 units of the newest
    /// entry, even when forceSafe is true. With a buffer length of 3, saving A, B, C, D leaves [D,
    /// C, B].
    /// </summary>
    public void SaveSafePosition(bool forceSafe = false)
    {
        if (!grounded || !Water.IsSafe || !Hole.IsSafe || !WaterDeep.IsSafe)
            if (!forceSafe)
                return;

        if (safePos.Count >= 1 && (safePos[0] - transform.position).magnitude < 0.25f) return;

        safePos.Insert(0, transform.position);
        if (safePos.Count > PlayerData.SavePositionBufferLength)
            safePos.RemoveAt(safePos.Count - 1);
    }

    /// <summary>
    /// Velocity is zeroed on both enabling and disabling. Enemies are only ever switched off here.
    /// </summary>
    void SetActive(bool active)
    {
        enabled = active;
        ship.ColliderHit.enabled = active;
        ship.ColliderPhysic.enabled = active;
        ship.Rigid.velocity = Vector2.zero;
        foreach (var c in this.surfaceColliders)
            c.enabled = active;

        if (isPlayer)
            player.SetActive(active, false);
        else
            if (!active) // Disable enemy
            ship.GetComponent<Enemy>().SetActive(false);
    }
}
