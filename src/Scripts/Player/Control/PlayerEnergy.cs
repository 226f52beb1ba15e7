/*
 * Tracks the player's energy against the Energy stat. TryUse spends energy and raises events,
 * Reload refills it after a delay, and Restore adds a share at once. The static RanOut flags
 * record a failed boost or supershot, and only StartBoost or StartSupershot clears them.
 */
using System;
using UnityEngine;

public class PlayerEnergy
{
    #region properties
    public static bool RanOutBoosting { get; private set; }
    public static bool RanOutSupershoting { get; private set; }
    public static bool HasGoneBellowTreshold { get; private set; }

    public float Ratio
    {
        get
        {
            // Reports 0 when the player has no energy use, whatever curr holds.
            if (!PlayerHelper.HasEnergyUse) return 0f;
            return curr / max;
        }
    }

    private float max => PlayerStats.Energy;
    #endregion

    private float curr;
    private float reloadDelayCnt;

    public event Action Recharged;
    public event Action RechargedPartially;
    public delegate void UseHandler(Skill e);
    public event UseHandler UseStarted;
    public event UseHandler UseFailed;
    public event UseHandler UseSucceed;

    public bool Has(float amount) => curr >= amount;

    public void Restore(float ratioRestored = 1f)
    {
        reloadDelayCnt = 0f;
        // For example, max 100, curr 30 and ratio 0.5 give 80, so only RechargedPartially fires.
        // Reaching 100 or more also fires Recharged and clamps curr to max.
        curr += max * ratioRestored;
        RechargedPartially?.Invoke();
        if (curr >= max) { Recharged?.Invoke(); HasGoneBellowTreshold = false; curr = max; }
    }

    public void Reload()
    {
        if (curr < max)
        {
            // Time is divided by SlowMotionScale, so at a scale of 0.5 a 0.01 frame counts as
            // 0.02. Any successful use resets the delay.
            reloadDelayCnt += SGTime.DeltaTime / SGTime.SlowMotionScale;
            if (reloadDelayCnt > PlayerData.EnergyReloadDelay)
                curr += PlayerData.EnergyReloadSpeed * SGTime.DeltaTime / SGTime.SlowMotionScale;
        }
        else if (curr > max)
        {
            curr = max;
            Recharged?.Invoke();
        }
    }

    public void StartBoost() { HasGoneBellowTreshold = RanOutBoosting = false; UseStarted?.Invoke(Skill.Boost); }
    public void StartSupershot() { HasGoneBellowTreshold = RanOutSupershoting = false; UseStarted?.Invoke(Skill.Supershot); }

    public bool TryUse(float amount, Skill skill)
    {
        if (curr >= amount) {
            // The threshold check uses the ratio from before this use is subtracted.
            if (Ratio < PlayerEnergyView.TresholdShowRecharge) HasGoneBellowTreshold = true;
            reloadDelayCnt = 0f;
            if (!GameSettings.InfiniteEnergy) curr -= amount;
            UseSucceed?.Invoke(skill);
            return true;
        }

        UseFailed?.Invoke(skill);

        if (skill == Skill.Boost) RanOutBoosting = true;
        else if (skill == Skill.Supershot) RanOutSupershoting = true;

        return false;
    }
}
