/*
 * Singleton hub for the player ship. Awake stores Instance, creates the PlayerEnergy and caches
 * the sibling components that the static accessors expose. Death leads to an optional first-death
 * message, then the death view, then Restore. Restore resets status, energy, weapon and movement,
 * leaves the player inactive, and clears Restoring two seconds later. SetActive switches control,
 * weapon, movement and collision together.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Player : ShipBehaviour
{
    /// <summary>
    /// Set in Awake. Every static accessor below reads through it, so they need Awake to have run
    /// first.
    /// </summary>
    public static Player Instance { get; private set; }
    public InputPrompt InputPrompt => inputPrompt;
    public InputPrompt InputPromptLiteRight => inputPromptLiteRight;
    public InputPrompt InputPromptLiteLeft => inputPromptLiteLeft;

    public static event Action Restored;
    public static event Action StatsChanged;

    [SerializeField] private InputPrompt inputPrompt;
    [SerializeField] private InputPrompt inputPromptLiteLeft;
    [SerializeField] private InputPrompt inputPromptLiteRight;

    public static Vector3 Position => Instance.transform.position;
    public static PlayerView View => Instance.view;
    public static PlayerEmote Emote => Instance.emote;
    public static PlayerEnergy Energy => Instance.energy;
    public static PlayerPowers Powers => Instance.powers;
    public static PlayerWeapon Weapon => Instance.weapon;
    public static PlayerControl Control => Instance.control;
    public static PlayerEnergyUpView EnergyUpView => Instance.energyUpView;
    public static PlayerLevelUpView LevelUpView => Instance.levelUpView;
    public static PlayerUpgradeView UpgradeView => Instance.upgradeView;
    public static bool Restoring { get; private set; }

    private PlayerView view;
    private PlayerEmote emote;
    private PlayerEnergy energy;
    private PlayerPowers powers;
    private PlayerWeapon weapon;
    private PlayerControl control;
    private PlayerLevelUpView levelUpView;
    private PlayerEnergyUpView energyUpView;
    private PlayerUpgradeView upgradeView;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        energy = new PlayerEnergy();
        view = GetComponent<PlayerView>();
        emote = GetComponent<PlayerEmote>();
        powers = GetComponent<PlayerPowers>();
        weapon = GetComponent<PlayerWeapon>();
        control = GetComponent<PlayerControl>();
        levelUpView = GetComponent<PlayerLevelUpView>();
        energyUpView = GetComponent<PlayerEnergyUpView>();
        upgradeView = GetComponent<PlayerUpgradeView>();
        Status = gameObject.AddComponent<StatusManager>();

        Destroyable.Destroyed += OnDestroyed;
        view.Wobble();
    }

    protected override void OnGameLocationLoaded()
    {
        SetActive(true);
        Fx.AddShipFx(this);
        Sounds.PlayLoop(Sfx.PlayerHoverWater, 0f);
        Sounds.PlayLoop(Sfx.PlayerHoverWind, 0f);
    }

    /// <summary>
    /// Whenever the game state loads, the prompts start hidden and the stats are recomputed.
    /// </summary>
    protected override void OnGameStateLoaded()
    {
        Restoring = false;
        InputPrompt.gameObject.SetActive(false);
        InputPromptLiteLeft.gameObject.SetActive(false);
        InputPromptLiteRight.gameObject.SetActive(false);
        UpdateStats();
    }

    private void OnDestroyed()
    {
        // The PlayerDeath stat is updated first. If it then reads 1, the first-death message plays
        // and calls Die when done.
        if (EncounterClose.Current) EncounterClose.Current.End();
        PlayerState.SetGameStats(GameStatsId.PlayerDeath, 1f);
        if (PlayerState.GameStats[GameStatsId.PlayerDeath] == 1f)
            UIManager.TextMessage.Pop(I2.Loc.ScriptLocalization.Dialogs.FirstDeath, Die, false);
        else
            Die();
    }

    /// <summary>
    /// Once the death view's tween completes, Restore runs with effects and healing.
    /// </summary>
    private void Die() => view.Die().OnComplete(() => Restore(true));

    public void Restore(bool withFx = true, bool heal = true)
    {
        // Restoring stays true from here until EndRestored runs two seconds later, or until the
        // game state loads.
        Restoring = true;
        Status.Restore();
        SurfaceHandler.RebaseSafePosNow();
        gameObject.SetActive(true);

        Animator.Play("Idle", 0, 0f);
        CameraManager.Instance.Target = transform;
        CameraFx.ResetAngle();
        EmissionPools.RecycleAll();
        // This call leaves the player inactive, and Restore does not reactivate it.
        SetActive(false);
        // When heal is false, current HP is kept, as after a teleport.
        if (heal) Destroyable.Restore(false, false);
        Energy.Restore();
        weapon.Restore();
        Rigid.velocity = Vector2.zero;
        Movable.Direction = Vector2.zero;
        Movable.Jumping = Movable.OnSlope = Movable.Dashing = false;
        Movable.BaseMove.acceleration = Movable.AccelerationOrigin;
        Rotable.ResetSpeed();
        transform.SetScale(1f);
        Restored?.Invoke();
        SurfaceHandler.Restore();
        InputPrompt.PopOut();

        if (withFx) view.Restore();
        DOVirtual.DelayedCall(2f, EndRestored).SetId("TweenIdToKillOnLoad");
    }

    private void EndRestored()
    {
        Restoring = false;
        // The upgrade prompt needs at least 3 stats points and stays up for 5.5 seconds.
        if (PlayerHelper.HasEnoughStatsPoint && PlayerState.StatsPoints >= 3)
        {
            InputPrompt.PopIn("Inventory", "Upgrade");
            DOVirtual.DelayedCall(5.5f, () => InputPrompt.PopOut()).SetId("TweenIdToKillOnLoad");
        }

        if (LocationManager.InArena) ArenaManager.Instance.CheckProgress();
    }

    public void SetActive(bool active, bool setFreezeUnfreezeGame = false)
    {
        // Deactivating ends any running slow-motion power first.
        if (!active && Powers.InSlowMo) Powers.EndSlowMo();
        Debug.Log($"Player SetActive = {active}, freezeGame = {setFreezeUnfreezeGame}");
        Active = active;
        // Freezing the game is optional; the Hp pickup passes true, while a plain deactivation
        // does not.
        if (setFreezeUnfreezeGame)
        {
            if (active) GameManager.Unfreeze();
            else        GameManager.Freeze();
        }
        view.Freeze();
        // All of these follow the same flag, so surface checks, collision hits, weapon, control
        // and movement stop or resume together.
        SurfaceHandler.enabled = ColliderHit.enabled = weapon.enabled = control.enabled = Movable.enabled = Rotable.enabled = Movable.Activated = active;
        base.enabled = active;
        // The idle animation resets only when the object ends up active and enabled.
        if (isActiveAndEnabled) Animator.Play("Idle", 0, 0f);
        Movable.SetAllTrails(active);
        Rigid.velocity = Vector2.zero;
    }

    public void SetPos(Vector2 pos, Vector2 lookDirection, bool forceCam = true)
    {
        transform.position = pos;
        transform.SetEulerZ(lookDirection.VectorToAngle360());
        SurfaceHandler.RebaseSafePosNow();

        // forceCam moves the camera's transform to the same position at once.
        if (forceCam) CameraManager.Instance.transform.position = pos;
    }

    public void UpdateStats(bool updateCurrentHP = false)
    {
        // Max HP is a quarter of PlayerStats.Hp, so 12 gives 3. updateCurrentHP is passed on, and
        // the Hp pickup sets it to true.
        Destroyable.SetHpMax(PlayerStats.Hp / 4, updateCurrentHP);
        Movable.BoostMove.speedMax = PlayerStats.BoostSpeed;
        Movable.BaseMove.speedMax = PlayerStats.MoveSpeed;
        weapon.UpdateStats();
        StatsChanged?.Invoke();
        upgradeView.UpdateView();
    }
}
