/*
 * Plays the level-up presentation. LevelUp resets the crystal and labels, then runs one sequence
 * on unscaled time. PopLevelUp fires the burst, then the level-up text rises and fades. Next the
 * crystal and +1 text rise and fade. At level 1 with unspent stats points, an inventory prompt
 * appears before the final fade.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Profiling;

public class PlayerLevelUpView : MiniBehaviour {

    [SerializeField] private ParticleSystem levelUpParticle;
    [SerializeField] private SpriteRenderer crystalPoint;
    [SerializeField] private TMPro.TMP_Text plusOneText;
    [SerializeField] private TMPro.TMP_Text levelUpText;
    [SerializeField] private TMPro.TextMeshProEffect textEffect;

    protected override void OnGameStateLoaded() {
        if(levelUpParticle != null)
            ResetText();
        levelUpParticle.Clear();
    }

    public void LevelUp() {
        ResetText();
        textEffect.Play();
        // Unscaled time keeps these timings intact during the slow motion that PopLevelUp may
        // start.
        DOTween.Sequence()
               .SetUpdate(true)
               .AppendCallback(PopLevelUp)
               .Append(levelUpText.transform.DOLocalMoveY(3, 2).SetEase(Ease.OutCubic))
               .Join(levelUpText.DOFade(1, 0.2f).SetEase(Ease.OutFlash))
               .AppendInterval(0.25f)
               .Append(levelUpText.DOFade(0, 0.2f))
               .AppendCallback(() => Sounds.Play(Sfx.StatsPointTransmuationComplete))
               .Append(crystalPoint.transform.DOLocalMoveY(3.12f, 2).SetEase(Ease.OutCubic))
               .Join(crystalPoint.DOFade(1, 0.4f).SetEase(Ease.OutFlash))
               .Join(plusOneText.DOFade(1, 0.4f).SetEase(Ease.OutFlash))
               .AppendInterval(0.9f)
               .AppendCallback(() =>
               {
                   if(XpSystem.Instance.Level == 1 && PlayerState.StatsPoints > 0)
                       Player.Instance.InputPrompt.PopIn("Inventory", "UpgradeYourShip", 0.7f);
               })
               .Append(crystalPoint.DOFade(0, 0.2f))
               .Join(plusOneText.DOFade(0, 0.2f));
    }

    private void PopLevelUp() {
        // Skips its own slow motion when the player's powers already have one running.
        if(!Player.Powers.InSlowMo)
            SGTime.SlowInOut(0.3f, 1, 0.1f, 0.3f);
        Sounds.Play(Sfx.LevelUp);
        Sounds.Play(Sfx.ImpactDeepImpulse, 0.5f, null, 0.2f);
        levelUpParticle.Play();
        levelUpText.fontMaterial.SetFloat("_LightAngle", 0);
        levelUpText.fontMaterial.DOFloat(6.28f, "_LightAngle", 3).SetEase(Ease.Linear).SetLoops(2);
        // The text starts at local Y 1, and the sequence raises it to 3.
        levelUpText.transform.SetLocalY(1);
        Player.Emote.Play(Emotes.Levelup, 0.5f, false);
        // Draws an emission of the first bomb type from its pool and fires it at this view's
        // position.
        EmissionPools.Get(PlayerData.BombTypes[0])
                     .Draw()
                     .Fire(transform.position);
    }

    private void ResetText() {
        crystalPoint.SetAlpha(0);
        levelUpText.SetAlpha(0);
        plusOneText.SetAlpha(0);
        crystalPoint.DOKill();
        levelUpText.DOKill();
        plusOneText.DOKill();
        crystalPoint.transform.DOKill();
        levelUpText.transform.DOKill();
        plusOneText.transform.DOKill();
        // Kills every tween before repositioning the crystal, so a new LevelUp starts from alpha 0
        // and crystal Y 1.
        crystalPoint.transform.SetLocalY(1);
    }
}
