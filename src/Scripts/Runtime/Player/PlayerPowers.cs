/*
 * Tracks charge levels for the bomb, slow and ally powers, spends them on use and triggers each
 * power's effect. Enemy damage events feed ReloadOnHit, which is throttled by a minimum interval
 * and calls Reload for each power. Reload raises Increased, and Reloaded once a ratio reaches 1.
 * TryUse checks player state and cost, deducts charge and raises Used; the Use methods build on
 * it. Slow motion is a state that MiniUpdate applies and times until EndSlowMo's view callback
 * restores normal speeds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerPowers : MiniBehaviour
{
    /// <summary>
    /// True while any of the three allies is active; this blocks both ally reload and reuse.
    /// </summary>
    public bool AllyActive => ally1.gameObject.activeSelf || ally2.gameObject.activeSelf || ally3.gameObject.activeSelf;
    public bool AllLoaded
    {
        get
        {
            // True only when every ratio is at least 1.
            foreach (var value in LoadRatio.Values)
            {
                if (value < 1)
                    return false;
            }

            return true;
        }
    }

    [SerializeField]
    private NpcTinyAlly prefabAlly;

    public delegate void PowerHandler(Power p);

    public static event PowerHandler Reloaded;
    public static event PowerHandler Increased;
    public static event PowerHandler Used;

    public bool InSlowMo { get; private set; }
    private bool endingSlowMo = false;
    private float prevReloadTime;
    private float slowScaleVelocity;
    private float slowingDurationCnt;

    /// <summary>
    /// Defines the keys added to LoadRatio in Awake and the order in which ReloadOnHit reloads
    /// powers.
    /// </summary>
    private Power[] Powers = new Power[] { Power.Bomb, Power.Slow, Power.Ally };
    public readonly Dictionary<Power, float> LoadRatio = new Dictionary<Power, float>();

    private NpcTinyAlly ally1;
    private NpcTinyAlly ally2;
    private NpcTinyAlly ally3;

    protected override void Awake()
    {
        base.Awake();
        ally1 = Instantiate(prefabAlly);
        ally2 = Instantiate(prefabAlly);
        ally3 = Instantiate(prefabAlly);

        // A static event, so OnDestroy must unsubscribe or the destroyed instance would keep
        // receiving hits.
        Enemy.AnyEnemyDamaged += ReloadOnHit;

        foreach (var power in Powers)
        {
            LoadRatio.Add(power, 0f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Enemy.AnyEnemyDamaged -= ReloadOnHit;
    }

    protected override void OnPlayerRestored()
    {
        if (InSlowMo)
        {
            EndSlowMo();
        }
    }

    public void Reload(Power power, float forceAmount = 0f)
    {
        // Powers whose effect is running, powers the player lacks and full powers gain nothing.
        if (power == Power.Slow && InSlowMo)
            return;
        if (power == Power.Ally && AllyActive)
            return;
        if (!PlayerHelper.HasPower(power))
            return;
        if (LoadRatio[power] >= 1f)
            return;
        float reloadAmount = PlayerStatsDerived.ReloadRate * PlayerData.PowerReloadRateMod[power];
        // A nonzero forceAmount replaces the computed amount. The result is not capped: at 0.95
        // with rate 0.1 and modifier 1.5, adding 0.15 gives 1.1.
        LoadRatio[power] += forceAmount != 0 ? forceAmount : reloadAmount;
        Increased?.Invoke(power);
        if (LoadRatio[power] >= 1f)
        {
            Reloaded?.Invoke(power);
        }
    }

    public void ReloadOnHit()
    {
        // Hits within the interval of the last reload or use are ignored, because TryUse also
        // resets prevReloadTime.
        if (Time.time - prevReloadTime > PlayerData.PowerReloadIntervalMin)
        {
            prevReloadTime = Time.time;
            foreach (var power in Powers)
            {
                Reload(power);
            }
        }
    }

    public bool TryUse(Power power)
    {
        float cost = PlayerData.PowerUseCost[power];
        if (Player.Instance.Active && !Player.Instance.Destroyable.IsDestroyed && PlayerHelper.HasPower(power))
        {
            // Cost is compared against the ratio, so a power can be used before reaching 1 if its
            // cost is lower.
            if (LoadRatio[power] >= cost || DebugTool.PlayerVideoMode)
            {
                CheckInputPromptPopOut(power);
                if (PlayerState.Modules[Modules.FreePower])
                {
                    // A free proc returns success without deducting cost, resetting the reload
                    // timer or raising Used.
                    if (Maths.Rand <= PlayerData.FreePowerChance)
                    {
                        Player.View.ModuleFreePowerProc();
                        return true;
                    }
                }
                LoadRatio[power] -= cost;
                prevReloadTime = Time.time;
                Used?.Invoke(power);
                return true;
            }
        }
        return false;
    }

    public void UseBomb()
    {
        if (TryUse(Power.Bomb))
        {
            EmissionPools.Get(PlayerData.BombTypes[PlayerStats.PowerBombLevel]).Draw().Fire(Player.Position, true, false);
            Player.View.PowerBomb(PlayerStats.PowerBombLevel);
        }
    }

    public void UseSlow()
    {
        // InSlowMo is checked before TryUse so no charge is spent while already slowed.
        if (!InSlowMo && TryUse(Power.Slow))
        {
            slowingDurationCnt = 0;
            Player.View.PowerSlow();
            InSlowMo = true;
        }
    }

    public void UseAlly()
    {
        if (!AllyActive && TryUse(Power.Ally))
        {
            Player.View.PowerAlly();
            ally1.Appear(0);
            if (PlayerState.Modules[Modules.IdolAlly])
            {
                ally2.Appear(0.4f);
            }
        }
    }

    private void CheckInputPromptPopOut(Power power)
    {
        if (Player.Instance.InputPrompt.Action == "Power" + power)
        {
            Player.Instance.InputPrompt.PopOut();
        }
    }

    public void EndSlowMo()
    {
        // Stops MiniUpdate from calling EndSlowMo every frame during the fade-out; InSlowMo stays
        // true until the callback, so slowed speeds still apply.
        endingSlowMo = true;
        Player.View.PowerSlowOut(OnEndSlowMoComplete);
    }

    public void OnEndSlowMoComplete()
    {
        InSlowMo = false;
        endingSlowMo = false;
        Player.Instance.Movable.SpeedCoef = 1;
        Player.Instance.Rotable.SpeedCoef = 1;
    }

    protected override void MiniUpdate()
    {
        if (InSlowMo)
        {
            Player.Instance.Movable.SpeedCoef = PlayerStatsDerived.SlowPhysicMod;
            Player.Instance.Rotable.SpeedCoef = PlayerStatsDerived.SlowPhysicMod;

            // Unscaled delta measures the duration in real time, whatever the time scale.
            slowingDurationCnt += SGTime.UnscaledDeltaTime;
            if (!endingSlowMo && slowingDurationCnt >= PlayerStatsDerived.SlowDuration)
            {
                EndSlowMo();
            }
        }
    }
}
