/*
 * Hides or shows a bridge step by switching all of its child sprites and colliders, and can pop
 * the step in with a delayed scale tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A step of a bridge (BridgeLocked): shown and walkable once the bridge is unlocked.
/// </summary>
public class BridgeTile : MonoBehaviour
{
    private const float AppearDuration = 0.35f;

    private SpriteRenderer[] sprites;
    private Collider2D[] colliders;

    private void Awake()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>(true);
        colliders = GetComponentsInChildren<Collider2D>(true);
    }

    public void SetState(bool visible)
    {
        // Kills a running Appear, whose sequence has the transform as its id, and resets any scale
        // that sequence left partway.
        transform.DOKill();
        transform.localScale = Vector3.one;
        SetVisible(visible);
    }

    private void SetVisible(bool visible)
    {
        foreach (SpriteRenderer sprite in sprites)
            sprite.enabled = visible;
        foreach (Collider2D coll in colliders)
            coll.enabled = visible;
    }

    public void Appear(float delay)
    {
        SetState(false);

        DOTween.Sequence().SetId(transform)
            .AppendInterval(delay)
            .AppendCallback(() =>
            {
                // The scale goes to zero before the step is shown so that it grows from nothing;
                // its colliders turn on as the growth starts.
                transform.localScale = Vector3.zero;
                SetVisible(true);
            })
            .Append(transform.DOScale(1f, AppearDuration).SetEase(FxData.Map.BridgeStepAppear));
    }
}
