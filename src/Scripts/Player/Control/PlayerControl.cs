/*
 * Turns player input into ship behaviour. Input events from PlayerInputs call the Try handlers,
 * each gated by CanAct and usually by a skill in PlayerState. MiniUpdate steers and tracks the
 * teleport and boost holds. MiniFixedUpdate aims, fires and lets energy reload. Boost and
 * supershot share PlayerEnergy, whose RanOut flags keep boosting off until a new Boost input calls
 * StartBoost.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class PlayerControl : ShipBehaviour
{
    private const float MoveTreshold = .1f;

    public float VelocityRatio { get; private set; }
    public float VelocityRatioGround { get; private set; }
    private Transform closestTarget;
    private float boostHoldTime;
    private float teleportingCnt;
    private float boostHoldTimeTarget;
    private float leanMagnitude;
    private bool teleporting;

    /// <summary>
    /// When a target is set, both aim assist and auto-fire aim straight at it; otherwise the raw
    /// aim input is used.
    /// </summary>
    private Vector2 AimDirection
    {
        get
        {
            if (closestTarget != null)
            {
                Vector2 dirTarget = (closestTarget.transform.position - transform.position).normalized;
                if (UserSettingsData.ShootAimAssist) return dirTarget;
                if (UserSettingsData.ShootAutoFire) return dirTarget;
            }
            return AimInput;
        }
    }

    /// <summary>
    /// On a gamepad this uses the shoot stick when pushed past 0.65, else the current facing. With
    /// a mouse it is the unit vector from the ship to the cursor in world space.
    /// </summary>
    public Vector2 AimInput => DeviceManager.IsGamepad
        ? PlayerInputs.Shoot.magnitude > .65f ? PlayerInputs.Shoot : Rotable.Direction
        : (Vector2)(MouseHelper.ScreenPosition2D(CameraManager.Camera) - transform.position).normalized;

    private bool IsShooting => (UserSettingsData.ShootAutoFire && closestTarget != null)
       || (DeviceManager.IsGamepad
        ? PlayerInputs.Shoot.magnitude > .65f
        : PlayerInputs.HoldShootMouse || PlayerInputs.HoldSupershot);

    protected override void Awake()
    {
        base.Awake();

        Rotable.TrackVelocity(8f);
        Destroyable.Damaged += OnDamaged;
        // UpdateBoostHoldTime ignores which skill was acquired and only rechecks whether Dash is
        // owned.
        SkillPickup.SkillAquired += UpdateBoostHoldTime;

        PlayerInputs.Emote += TryEmote;
        PlayerInputs.Teleport += TryTeleport;
        PlayerInputs.Boost += TryBoost;
        PlayerInputs.Dash += TryDash;
        PlayerInputs.PowerAlly += TryPowerAlly;
        PlayerInputs.PowerBomb += TryPowerBomb;
        PlayerInputs.PowerSlow += TryPowerSlow;
        PlayerInputs.Supershot += TrySuper;
    }

    protected override void OnGameStateLoaded() => UpdateBoostHoldTime(Skill.Dash);

    private bool CanAct => !PauseManager.IsPaused && Player.Instance.Active;

    private void OnDamaged() => StopTeleport(true);

    private void TryBoost()
    {
        if (CanAct && PlayerState.Skills[Skill.Boost] && !Movable.Boosting)
            Player.Energy.StartBoost();
    }

    private void TryDash()
    {
        if (CanAct && PlayerState.Skills[Skill.Dash] && !SurfaceHandler.Water.IsOvering && Movable.Dash())
            Player.View.Dash(Movable.dashDuration);
    }

    private void TrySuper()
    {
        if (CanAct && PlayerState.Skills[Skill.Supershot])
            Player.Energy.StartSupershot();
    }

    private void TryPowerBomb()
    {
        if (CanAct) Player.Powers.UseBomb();
    }

    private void TryPowerSlow()
    {
        if (CanAct) Player.Powers.UseSlow();
    }

    private void TryPowerAlly()
    {
        if (CanAct) Player.Powers.UseAlly();
    }

    private void TryEmote()
    {
        if (CanAct) Player.Emote.Play(Emotes.Random);
    }

    private void TryTeleport()
    {
        if (CanAct && PlayerHelper.CanTeleport)
        {
            teleporting = true;
            Player.View.TeleportStart();
        }
    }

    protected override void MiniFixedUpdate()
    {
        if (PlayerState.Crystalized) return;

        // Holding supershot fires even without a weapon item. When IsShooting is false, the shot
        // follows the current facing instead of the aim.
        bool supershotting = PlayerState.Skills[Skill.Supershot] && PlayerInputs.HoldSupershot;
        if ((IsShooting && PlayerHelper.HasWeaponItem) || supershotting)
        {
            if (IsShooting || UserSettingsData.ShootAimAssist) Rotable.Direction = AimDirection;
            if (!Movable.Dashing) Player.Weapon.Use(Maths.VectorToAngle(IsShooting ? AimDirection : Rotable.Direction));
        }
        else if (PlayerInputs.Move.magnitude > MoveTreshold)
            Rotable.RotateTowards(Movable.Direction);

        if (!Movable.Boosting)
        {
            // Energy recovers only while not boosting, and while supershot is held only after it
            // has run out.
            if (!supershotting || PlayerEnergy.RanOutSupershoting) Player.Energy.Reload();
        }
    }

    protected override void MiniUpdate()
    {
        if (PlayerState.Crystalized) return;
        if (GameManager.BuildSettings.DebugMode)
            Movable.BaseMove.speedMax = DebugTool.GodModOn && DebugTool.HoldDebugAlt ? 55 : PlayerStats.MoveSpeed;

        if (UserSettingsData.ShootAutoFire) closestTarget = PlayerHelper.GetRelevantTarget(false);
        else if (UserSettingsData.ShootAimAssist && IsShooting) closestTarget = PlayerHelper.GetRelevantTarget(true);

        SurfaceHandler.Water.CanOver = PlayerState.Skills[Skill.Hover];
        Movable.SlowModeOn = PlayerInputs.HoldMoveSlow && !Movable.Boosting;

        if (teleporting)
        {
            // A teleport needs the button held for PlayerData.TeleportHoldTime. Releasing the
            // button or losing CanTeleport interrupts it and resets the count.
            teleportingCnt += SGTime.DeltaTime;
            if (!PlayerInputs.HoldTeleport || !PlayerHelper.CanTeleport) StopTeleport(true);
            if (teleportingCnt >= PlayerData.TeleportHoldTime)
            {
                StopTeleport();
                Player.Instance.SetActive(false);
                // When the teleport view completes, the player is restored with effects but
                // without healing.
                Player.View.Teleport().OnComplete(() => Player.Instance.Restore(true, false));
            }
        }

        // With no stick input, a boost keeps going along the facing; otherwise the move direction
        // is cleared.
        if (PlayerInputs.Move.magnitude > MoveTreshold) Movable.Direction = PlayerInputs.Move;
        else if (Movable.Boosting) Movable.Direction = Rotable.Direction;
        else Movable.Direction = Vector2.zero;

        UpdateVelocityRatioValues();

        // The hold time resets to zero on release, so each boost needs a fresh hold longer than
        // boostHoldTimeTarget.
        boostHoldTime = PlayerInputs.HoldBoost ? boostHoldTime + SGTime.DeltaTime : 0f;
        // TryUse comes last, so energy is spent only after every other condition passes. For
        // example, at a cost of 20 per second a 0.02 s frame costs 0.4.
        Movable.Boosting = !Movable.Dashing && PlayerState.Skills[Skill.Boost] && !PlayerEnergy.RanOutBoosting
           && boostHoldTime > boostHoldTimeTarget && Player.Energy.TryUse(SGTime.DeltaTime * PlayerStatsDerived.BoostCost, Skill.Boost);

        if (!IsShooting) { Player.View.MovePolish(Rotable.SmoothDeltaAngle, false); return; }

        // While shooting, lean grows with velocity against the ship's up axis, and it stays zero
        // at speeds of 0.05 or less.
        leanMagnitude = 0f;
        if (Movable.Velocity.magnitude > .05f)
            leanMagnitude = -Vector2.Dot(Movable.Velocity, transform.up);
        Player.View.MovePolish(leanMagnitude, true);
    }

    /// <summary>
    /// Acts only while teleporting; interupt tells the view whether the hold was cut short.
    /// </summary>
    private void StopTeleport(bool interupt = false)
    {
        if (teleporting)
        {
            teleportingCnt = 0f;
            teleporting = false;
            Player.View.TeleportStop(interupt);
        }
    }

    public void UpdateVelocityRatioValues()
    {
        // Speed is divided by SpeedCoef first. For example, speed 6, coef 1 and water speedMax 12
        // give a VelocityRatio of 0.5. Both ratios are clamped to 0 to 1.
        float vel = Movable.Velocity.magnitude / Movable.SpeedCoef;
        VelocityRatio = Mathf.Clamp01(vel / Movable.WaterMove.speedMax);
        VelocityRatioGround = Mathf.Clamp01(vel / Movable.BoostMove.speedMax);
    }

    public void UpdateBoostHoldTime(Skill skillId)
    {
        // Owning Dash raises the threshold to PlayerData.BoostHoldTime; without Dash, a hold
        // longer than 0.05 s starts a boost.
        boostHoldTimeTarget = PlayerState.Skills[Skill.Dash] ? PlayerData.BoostHoldTime : .05f;
    }
}
