/*
 * Draws a tinted copy of another sprite renderer as its shadow. The component stays disabled from
 * Awake until Set adds the renderer, copies the sprite, flips, scale and rotation, and switches
 * Update on. Update then keeps the sprite and visibility in sync and places the shadow at the
 * tracked transform plus the data offset times offsetFactor.
 */
using DG.Tweening;
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
    public Transform TransformTracked;

    #region Local variables
    private SpriteRenderer shadow;
    private SpriteRenderer original;
    private Transform trans;
    private ShadowDataStru data;
    private float offsetFactor;
    #endregion

    private Tweener fadeTween;
    private Sprite currentSprite;

    private void Awake()
    {
        enabled = false;
    }

    public SpriteShadow Set(SpriteRenderer original, ShadowDataStru data, float scale, Transform overridePosTracking = null)
    {
        this.original = original;
        this.data = data;

        trans = transform;
        // Position can follow a different transform than the one whose sprite is copied.
        TransformTracked = overridePosTracking == null ? original.transform : overridePosTracking;

        enabled = true;

        shadow = gameObject.AddComponent<SpriteRenderer>();
        currentSprite = original.sprite;

        shadow.sprite = original.sprite;
        shadow.flipX = original.flipX;
        shadow.flipY = original.flipY;

        shadow.color = data.Color;
        shadow.material = new Material(Fx.FillMaterial);
        shadow.sortingLayerName = SRSortingLayers.Shadows;
        shadow.sortingOrder = 1;

        name = original.name + "Shadow";
        trans.localScale = original.transform.localScale;
        trans.rotation = original.transform.rotation;

        // The offset grows slightly faster than scale: a scale of 2 gives about 2.12.
        offsetFactor = Mathf.Pow(scale, 1.085f);

        return this;
    }

    public void ResetView()
    {
        transform.localScale = original.transform.localScale;
        // Unlike Update, this also multiplies the offset by the tracked transform's world x scale.
        trans.position = TransformTracked.position + data.Offset * offsetFactor * TransformTracked.lossyScale.x;

        SetAlphaRatio(1f);
    }

    public void SetAlphaRatio(float ratio)
    {
        shadow.SetAlpha(data.Color.a * ratio);
    }

    public Tweener Fade(float ratio, float duration)
    {
        if (fadeTween != null && fadeTween.IsActive())
        {
            fadeTween.Kill();
        }

        // Alpha starts at the opposite end, so ratio 1 fades in and ratio 0 fades out over the
        // full duration, with a cubic ease-in on unscaled time.
        shadow.color = shadow.color.SetAlpha((1 - ratio) * data.Color.a);

        fadeTween = shadow.DOFade(ratio * data.Color.a, duration).SetEase(Ease.InCubic).SetUpdate(true);

        return fadeTween;
    }

    private void Update()
    {
        shadow.sprite = original.sprite;

        Sprite sprite = original.sprite;

        if (currentSprite != sprite)
        {
            currentSprite = sprite;
            shadow.sprite = sprite;
        }

        shadow.enabled = original.gameObject.activeInHierarchy;
        trans.position = TransformTracked.position + data.Offset * offsetFactor;
    }
}
