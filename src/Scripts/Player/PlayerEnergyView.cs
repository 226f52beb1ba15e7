/*
 * Drives the energy gauge visuals. OnGameStateLoaded subscribes handlers to skill pickup and to
 * the Player.Energy events. Each handler plays particles or sounds, and most also flash the
 * overlay bars. MiniUpdate sets each bar's local Y from the energy ratio. ShowcaseEnergy sets
 * enabled to false while it animates the bars itself, and turns it back on when the animation
 * ends.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class PlayerEnergyView : MiniBehaviour {

    /// <summary>
    /// Used as the bar alpha for partial-recharge flashes, and also as the fade duration in seconds
    /// of the full-recharge flash.
    /// </summary>
    public const float TresholdShowRecharge = 0.6f;

    /// <summary>
    /// Local Y of a bar at zero energy; at full energy a bar sits at 0.
    /// </summary>
    public const float BarEmptyPos = -0.24f; 

    [SerializeField] private ParticleSystem energyUp;
    [SerializeField] private ParticleSystem[] particlesBoostStart;
    [SerializeField] private ParticleSystem[] particlesBoostUse;
    [SerializeField] private ParticleSystem[] particlesBoostEmpty;
    [SerializeField] private ParticleSystem[] particleRecharged;
    [SerializeField] private ParticleSystem particlesSupershotEmpty;
    [SerializeField] private SpriteRenderer[] energyBars;
    [SerializeField] private SpriteRenderer[] barsFlash;

    protected override void OnGameStateLoaded() {
        // Runs the recharge handler once on load, so its own checks decide whether anything plays.
        OnRecharged();
        SkillPickup.SkillAquired += CheckSkill;
        Player.Energy.UseStarted += OnUseStarted;
        Player.Energy.UseFailed += OnUseFailed;
        Player.Energy.UseSucceed += OnUseSucceed;
        Player.Energy.Recharged += OnRecharged;
        Player.Energy.RechargedPartially += OnRechargedPartially;
    }

    private void CheckSkill(Skill skillId) {
        if(skillId == Skill.Boost)
            ShowcaseEnergy(true);
    }

    /// <summary>
    /// Each flash sprite's tweens are killed, then its alpha is set to ratio and faded to 0. With
    /// Yoyo loops, an odd count ends faded out: 9 loops of 0.08 s blink for about 0.72 s and end at
    /// alpha 0.
    /// </summary>
    private void FlashBars(float ratio, float duration, int loop = 1, Ease ease = Ease.OutBack)
    {
        foreach (SpriteRenderer sr in barsFlash) {
            sr.DOKill();
            sr.SetAlpha(ratio);
            sr.DOFade(0, duration)
             .SetEase(ease)
             .SetLoops(loop, LoopType.Yoyo);
        }
    }

    private void OnRecharged()
    {
        // The recharge effects play only when energy use is available and the energy had dropped
        // below the threshold; otherwise the recharge is silent.
        if (!PlayerHelper.HasEnergyUse || !PlayerEnergy.HasGoneBellowTreshold)
            return;
        foreach (ParticleSystem ps in particleRecharged)
            ps.Play();
        Sounds.Play(Sfx.EnergyRecharged);
        Sounds.Play(Sfx.EnergyRechargedB);
        FlashBars(1, TresholdShowRecharge);
    }

    private void OnRechargedPartially()
    {
        Sounds.Play(Sfx.EnergyRechargedPartially);
        FlashBars(TresholdShowRecharge, 0.3f);
    }

    private void OnUseFailed(Skill skill)
    {
        Player.Emote.Play(Emotes.Tired, 0, false);
        Sounds.Play3D(Sfx.EnergyEmpty, Player.Instance.transform);
        FlashBars(1, 0.08f, 9, Ease.Linear);
        // Boost and Dash share the empty particles; skills other than these and Supershot get only
        // the emote, sound and flash.
        if (skill == Skill.Boost || skill == Skill.Dash) {
            foreach (ParticleSystem p in particlesBoostEmpty)
                p.Play();
        }
        else if(skill == Skill.Supershot) {
            particlesSupershotEmpty.Play();
        }
    }

    private void OnUseSucceed(Skill skill) {
        if(skill == Skill.Boost) { // play only once boost is enabled
            foreach (ParticleSystem p in particlesBoostUse)
                p.Play();
        }
    }

    private void OnUseStarted(Skill skill) {
        if(skill == Skill.Boost) {
            Sounds.Play3D(Sfx.BoostStart, Player.Instance.transform);
            foreach (ParticleSystem p in particlesBoostStart)
                p.Play();
        }
    }

    public void ShowcaseEnergy(bool lockPlayer) {
        enabled = false;
        if(lockPlayer)
            Player.Instance.SetActive(false);
        CameraManager.Instance.ZoomControl = 5f;
        CameraManager.ForwardTiltToggled = false;
        // Both bars start at the empty position. The sequence below moves them to 0 and back over
        // 9 yoyo loops, and the odd count leaves them at 0, the full position.
        energyBars[0].transform.SetLocalY(BarEmptyPos);
        energyBars[1].transform.SetLocalY(BarEmptyPos);
        float durationFlash = 0.35f;
        // SetUpdate(true) runs the sequence on unscaled time, so a changed time scale does not
        // stretch the 1.5 s wait or the bar loops.
        DOTween.Sequence()
            .SetUpdate(true)
            .AppendInterval(1.5f)
            .AppendCallback(() => FlashBars(1, durationFlash, 9))
            .Append(energyBars[0].transform.DOLocalMoveY(0, durationFlash).SetLoops(9, LoopType.Yoyo))
            .Join(energyBars[1].transform.DOLocalMoveY(0, durationFlash).SetLoops(9, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                // Undoes the setup once the bars finish: it restores the player and tilt, sets
                // zoom to -1, prompts for the boost input and re-enables the component.
                if(lockPlayer)
                    Player.Instance.SetActive(true);
                CameraManager.ForwardTiltToggled = true;
                CameraManager.Instance.ZoomControl = -1f;
                Player.Instance.InputPrompt.PopIn(Skill.Boost.Str(), "", 0.7f);
                enabled = true;
            });
    }

    protected override void MiniUpdate() {
        foreach(SpriteRenderer sr in energyBars)
            sr.transform.SetLocalY(BarEmptyPos * (1 - Player.Energy.Ratio));
    }
}
