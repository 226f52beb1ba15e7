/*
 * Animated backdrop. Open plays the child particle systems, fades the CanvasGroup to 1 and grows
 * the particle container to full size. Close pauses the particles and reverses both tweens. Awake
 * starts it hidden.
 */
using UnityEngine;
using DG.Tweening;

public class UIBackground : MonoBehaviour
{
    private ParticleSystem[] particles;
    private RectTransform particlesContainer;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        particles = GetComponentsInChildren<ParticleSystem>();
        particlesContainer = gameObject.GetComponentNamed<RectTransform>("ParticlesContainer", true);
        // Uses a near-zero scale rather than zero, matching the target that Close tweens to.
        particlesContainer.SetScale(0.001f);
        canvasGroup.alpha = 0;
    }

    public void Close()
    {
        foreach (var particle in particles)
            particle.Pause();
        // Killing running tweens lets Open interrupt a half-finished Close, and the reverse.
        canvasGroup.DOKill();
        particlesContainer.DOKill();
        canvasGroup.DOFade(0, 0.25f).SetUpdate(true);
        particlesContainer.DOScale(0.001f, 0.25f).SetEase(Ease.OutCubic).SetUpdate(true);
    }

    public void Open()
    {
        foreach (var particle in particles)
            particle.Play();
        canvasGroup.DOKill();
        particlesContainer.DOKill();
        canvasGroup.DOFade(1, 0.3f).SetUpdate(true);
        particlesContainer.DOScale(1, 0.3f).SetEase(Ease.InCubic).SetUpdate(true);
    }
}
