/*
 * Drives the scarab's visuals and sounds for each stage that ScarabPickup enters: hidden,
 * revealed, alerted, caught or fleeing.
 */
using DG.Tweening;
using UnityEngine;

public class ScarabPickupFx : MonoBehaviour
{
    [SerializeField] private GameObject visibleParts = null;
    [SerializeField] private ParticleSystem fly = null;
    [SerializeField] private ParticleSystem alert = null;
    [SerializeField] private SoundLoopPlayer soundFly = null;
    [SerializeField] private SoundPlayer soundHidden = null;

    private Transform tweenable;

    private void Awake()
    {
        tweenable = gameObject.GetComponentNamed<Transform>("Tweenable");
    }

    /// <summary>
    /// The hidden sound loops only for an uncaught scarab; in both cases the fly sound and the
    /// visible parts are turned off.
    /// </summary>
    public void Hide(bool owned)
    {
        if (owned)
        {
            soundHidden.Stop();
        }
        else
        {
            soundHidden.StartPlay();    
        }

        soundFly.SetActive(false);
        visibleParts.SetActive(false);
    }

    public void Reveal()
    {
        fly.Play();
        soundFly.SetActive(true);
        soundHidden.Stop();
        visibleParts.SetActive(true);
    }

    public void Alert()
    {
        alert.Play();
        // The scale tween and the shake last 0.5 s each and use unscaled time, so they play even
        // while time is scaled.
        tweenable.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack).From(true).SetUpdate(true);
        tweenable.DOShakePosition(0.5f, 0.3f, 20, 90f).SetUpdate(true);
        Sounds.Play(Sfx.ScarabAlert);
        Sounds.Play(Sfx.ScarabReveal, 1f, 1f, 0.2f);
    }

    public void GetCaught()
    {
        soundFly.SetActive(false);
        Sounds.Play(Sfx.ScarabCaught);
        fly.Stop();
    }

    /// <summary>
    /// Like GetCaught, this stops the fly loop and particles, but without the caught sound.
    /// </summary>
    public void Flee()
    {
        soundFly.SetActive(false);
        fly.Stop();
    }
}
