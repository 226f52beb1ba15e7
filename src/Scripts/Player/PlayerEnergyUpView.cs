/*
 * Plays the energy-up pop above the player. Pop first calls ResetText, which sets the label's
 * alpha to 0 and kills its tweens. It then starts the text effect and particle, spins the font's
 * light angle, and raises and fades the label in one sequence.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerEnergyUpView : MiniBehaviour {

    [SerializeField] private ParticleSystem particle;
    [SerializeField] private TMPro.TMP_Text energyUp;
    [SerializeField] private TMPro.TextMeshProEffect textEffect;

    protected override void OnGameStateLoaded() {
        if(particle != null)
            ResetText();
        particle.Clear();
    }

    public void Pop() {
        ResetText();
        textEffect.Play();
        particle.Play();
        energyUp.fontMaterial.SetFloat("_LightAngle", 0);
        // 6.28 is about 2π, so each 3-second loop turns the light angle one full circle, and two
        // loops take 6 seconds.
        energyUp.fontMaterial.DOFloat(6.28f, "_LightAngle", 3).SetEase(Ease.Linear).SetLoops(2);
        energyUp.transform.SetLocalY(0.2f);
        // The label rises from 0.2 to 1.15 over 1 s while fading in over 0.2 s, holds for 2 s,
        // then fades out over 0.2 s.
        DOTween
            .Sequence()
            .Append(energyUp.transform.DOLocalMoveY(1.15f, 1).SetEase(FxData.Curve.Smooth))
            .Join(energyUp.DOFade(1, 0.2f).SetEase(Ease.OutFlash))
            .AppendInterval(2)
            .Append(energyUp.DOFade(0, 0.2f));
    }

    private void ResetText()
    {
        energyUp.SetAlpha(0);
        // Killing tweens on both the text and its transform lets a repeated Pop restart cleanly
        // instead of fighting a fade or rise already running.
        energyUp.DOKill();
        energyUp.transform.DOKill();
    }
}
