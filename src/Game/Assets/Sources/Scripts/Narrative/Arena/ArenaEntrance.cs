/*
 * Drives the look of one arena door: its torches and its medal fill sprite. SetState shows the
 * saved state instantly after a load. Complete and CompletePerfect play the animated versions when
 * an arena is first finished or first finished without being hit.
 */
using DG.Tweening;
using UnityEngine;

public class ArenaEntrance : MiniBehaviour
{
    [SerializeField]
    private Torch[] torches;
    [SerializeField]
    private SpriteRenderer medalFill;
    [SerializeField]
    private ParticleSystem perfectMedal;

    /// <summary>
    /// ArenaManager reads this to detect a first perfect run, so the fill must stay inactive until
    /// a hitless completion is shown.
    /// </summary>
    public bool MedalCurrentlyEmpty => !medalFill.gameObject.activeSelf;

    public void SetState(bool unlocked, bool hitless)
    {
        // The scale is reset to 1 in case a CompletePerfect animation left it mid-tween.
        medalFill.transform.SetScale(1f);
        medalFill.gameObject.SetActive(hitless);

        foreach (var t in torches)
        {
            t.UpdateView(unlocked);
        }
    }

    public void Complete()
    {
        Sounds.Play(Sfx.ArenaComplete);

        foreach (var t in torches)
            t.Activate();
    }

    public void CompletePerfect()
    {
        medalFill.gameObject.SetActive(true);
        // The fill starts invisible at triple size, then after 1 s it shrinks to 1 over 0.86 s
        // while fading in over the first 0.4 s. The shake lands at about 1.86 s.
        medalFill.SetAlpha(0f);
        medalFill.transform.SetScale(3f);

        perfectMedal.Play();
        Sounds.Play(Sfx.ArenaPerfect);

        var sequence = DOTween.Sequence();
        sequence.AppendInterval(1f);
        sequence.Append(medalFill.transform.DOScale(1f, 0.86f).SetEase(Ease.InExpo));
        sequence.Join(medalFill.DOFade(1, 0.4f).SetEase(Ease.Linear));
        sequence.AppendCallback(() =>
        {
            CameraFx.ShakePos(1.2f, 0.2f, 12, true, false);

            Sounds.Play(Sfx.CrystalBossKeyValidation);
        });
        sequence.AppendCallback(() =>
        {
            // From() makes this a bounce from 0.8 back up to the current scale of 1.
            medalFill.transform.DOScale(0.8f, 1.2f).From().SetEase(Ease.OutBack);
        });
    }
}
