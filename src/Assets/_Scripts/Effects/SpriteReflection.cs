/*
 * Creates a water reflection that mirrors another sprite renderer. Set must run first: it adds the
 * renderer, copies the sprite and leaves the object inactive. Update then follows the source each
 * frame and destroys the reflection once the source is gone.
 */
using DG.Tweening;
using UnityEngine;

public class SpriteReflection : MonoBehaviour
{
    #region Components
    private SurfaceHandler surfaceHandler;
    private SpriteRenderer reflection;
    private SpriteRenderer original;
    #endregion

    private ShadowDataStru data => FxData.WaterReflection;
    /// <summary>
    /// Reflection color and alpha depend on the water type under the surface handler, or on the
    /// normal type when no handler was given.
    /// </summary>
    private Color color => surfaceHandler == null ? FxData.GetWaterReflection(WaterType.Normal) : FxData.GetWaterReflection(surfaceHandler.WaterTypeOvered);

    private Tweener fadeTween;

    public SpriteReflection Set(SpriteRenderer original, SurfaceHandler surfaceHandler)
    {
        this.original = original;
        this.surfaceHandler = surfaceHandler;

        reflection = gameObject.AddComponent<SpriteRenderer>();

        reflection.sprite = original.sprite;

        reflection.sortingLayerName = SRSortingLayers.Shadows;
        reflection.sortingOrder = 2;

        name = original.name + "Reflection";
        transform.localScale = original.transform.lossyScale;

        gameObject.SetActive(false);

        return this;
    }

    public void SetAlphaRatio(float ratio)
    {
        reflection.SetAlpha(color.a * ratio);
    }

    public void Fade(float ratio, float duration, float delay)
    {
        if (fadeTween != null && fadeTween.IsActive())
        {
            fadeTween.Kill();
        }

        // Starts from the opposite alpha, so a ratio of 1 fades from zero up to full reflection
        // alpha; the tween lasts half the given duration and runs on unscaled time.
        reflection.color = reflection.color.SetAlpha((1 - ratio) * color.a);

        fadeTween = reflection.DOFade(ratio * color.a, duration / 2).SetUpdate(true).SetDelay(delay);
    }


    public void UpdateColor()
    {
        reflection.color = color;
    }

    private void Update()
    {
        if (original == null)
        {
            Destroy(gameObject);
            return;
        }

        reflection.sprite = original.sprite;
        reflection.enabled = original.gameObject.activeInHierarchy;

        transform.rotation = original.transform.rotation;

        transform.position = original.transform.position + data.Offset;

        transform.localScale = original.transform.lossyScale;
    }
}
