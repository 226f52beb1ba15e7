/*
 * Starts endless yoyo tweens in Awake on unscaled time. They pulse a sprite's alpha, a 2D light's
 * intensity and the object's scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Flicker : MonoBehaviour
{
    [SerializeField] private float intensityAdd;
    [SerializeField] private float scaleAdd;
    [SerializeField] private float duration;
    [SerializeField] private Ease ease;

    private void Awake()
    {
        if (intensityAdd != 0)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            Light2D trueLight = GetComponent<Light2D>();
            if (spriteRenderer != null)
                spriteRenderer.DOFade(spriteRenderer.color.a + intensityAdd, duration).SetEase(ease).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
            if (trueLight != null)
                DOTween.To(() => trueLight.intensity, x => trueLight.intensity = x, intensityAdd, duration).SetEase(ease).SetRelative().SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
        }

        if (scaleAdd != 0)
        {
            // This relative tween adds scaleAdd to every axis of the current scale before swinging
            // back.
            transform.DOScale(scaleAdd, duration).SetEase(ease).SetRelative().SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
