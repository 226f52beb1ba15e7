/*
 * Fades every child sprite and tilemap out while the player's collider is inside the trigger and
 * back in when it leaves. It returns to full opacity on game load and on player restore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A covered place (roof, foliage...) that fades out while the player is under it.
/// </summary>
public class HiddenArea : MiniBehaviour
{
    private SpriteRenderer[] sprites;
    private Tilemap[] tilemaps;
    /// <summary>
    /// Last applied alpha, used as the tween's start so a fade reversed midway continues from where
    /// it was.
    /// </summary>
    private float alpha = 1f;

    protected override void Awake()
    {
        base.Awake();
        sprites = GetComponentsInChildren<SpriteRenderer>(true);
        tilemaps = GetComponentsInChildren<Tilemap>(true);
    }

    protected override void OnGameStateLoaded()
    {
        // A duration of 0 brings back full opacity without a visible fade.
        Fade(1f, 0f);
    }

    protected override void OnPlayerRestored()
    {
        Fade(1f, 0f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        Sounds.Play(Sfx.HiddenAreaOn);
        Fade(0f, FxData.Map.HiddenAreaFadeIn);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        Sounds.Play(Sfx.HiddenAreaOff);
        Fade(1f, FxData.Map.HiddenAreaFadeOut);
    }

    private void Fade(float to, float duration)
    {
        // Killing by id stops the previous fade, so only one fade runs at a time.
        DOTween.Kill(this);
        DOTween.To(() => alpha, SetAlpha, to, duration).SetId(this);
    }

    private void SetAlpha(float value)
    {
        alpha = value;
        foreach (SpriteRenderer sprite in sprites)
            sprite.color = sprite.color.SetAlpha(value);
        foreach (Tilemap tilemap in tilemaps)
            tilemap.color = tilemap.color.SetAlpha(value);
    }
}
