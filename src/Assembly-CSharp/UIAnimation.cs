/*
 * Static DOTween helpers for UI feedback: a denial flash and shake, scale pops on HUD items, and
 * staggered fade-and-slide transitions for UIElement objects. Every tween uses SetUpdate(true), so
 * it keeps running while Time.timeScale is zero. Each helper kills existing tweens on its target
 * first, so repeated calls restart instead of stacking. SmoothIn and SmoothOut combine Fade with a
 * vertical move, and the Many variants spread start delays across a list.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using DG.Tweening;

public static class UIAnimation
{
    /// <summary>
    /// Every argument is optional, and only the non-null ones animate. The colour tweens use From,
    /// so the target jumps to red and bounces back to white over 0.75 seconds.
    /// </summary>
    public static void Denied(UIElement e = null, TMP_Text value = null, Image icon = null, SpriteRenderer sprite = null, bool playSound = true)
    {
        if (playSound)
            Sounds.Play(Sfx.MenuCancelLite);
        if (sprite != null)
        {
            sprite.DOKill();
            sprite.color = Color.white;
            sprite.DOColor(Color.red, 0.75f).From().SetEase(Ease.OutBounce).SetUpdate(true);
        }
        if (icon != null)
        {
            icon.DOKill();
            icon.color = Color.white;
            icon.DOColor(Color.red, 0.75f).From().SetEase(Ease.OutBounce).SetUpdate(true);
        }
        if (e != null)
        {
            e.Rect.DOKill();
            // Snaps back to the origin before shaking so repeated denials do not leave the element
            // offset.
            e.ResetToOrigin();
            e.Rect.DOShakeAnchorPos(0.5f, 7.5f, 50, 90, false, true).SetUpdate(true);
        }
        if (value != null)
        {
            value.DOKill();
            value.color = Color.white;
            value.DOColor(Color.red, 0.75f).From().SetEase(Ease.OutBounce).SetUpdate(true);
        }
    }

    /// <summary>
    /// Only the types mapped here get a pop; CrystalXp and any unlisted type return null, which
    /// HudPopTarget treats as nothing to do.
    /// </summary>
    private static Transform GetTargetToPopHud(Drop.Type type) => type switch
    {
        Drop.Type.CrystalXp => null,
        Drop.Type.CrystalSuper => UIManager.HUD.ItemViewHud.CurrenciesView[Currency.SuperCrystal].Icon.transform,
        Drop.Type.CrystalHp => UIManager.HUD.HpView.transform,
        _ => null,
    };

    private static Transform GetTargetToPopHud(PickupType type) => type switch
    {
        PickupType.BossKey => UIManager.HUD.ItemViewHud.BossKey.transform,
        PickupType.CrystalKey => UIManager.HUD.ItemViewHud.CrystalKey.transform,
        PickupType.Hp => UIManager.HUD.HpView.transform,
        _ => null,
    };

    public static void HudPopTarget(Drop.Type type)
    {
        var target = GetTargetToPopHud(type);
        if (target == null) return;
        HudPop(target);
    }

    public static void HudPopTarget(PickupType type)
    {
        var target = GetTargetToPopHud(type);
        if (target == null) return;
        HudPop(target);
    }

    public static void HudPop(Transform target)
    {
        // Scale is reset to 1 first, then From tweens from 1.25 back to 1 over 0.5 seconds with an
        // OutBack overshoot.
        target.DOKill();
        target.SetScale(1);
        target.DOScale(Vector2.one * 1.25f, 0.5f).SetEase(Ease.OutBack).From().SetUpdate(true);
    }

    #region Standard

    public static void SmoothInMany<T>(params T[] monos) where T : Behaviour
    {
        // Splits the full duration into equal start delays: if SmoothInDuration were 0.4 and four
        // items were passed, they would start at 0, 0.1, 0.2 and 0.3 seconds. An empty array runs
        // no iterations.
        var part = FxData.UI.SmoothInDuration / monos.Length;
        for (int i = 0; i < monos.Length; i++)
            SmoothIn(monos[i].GetComponent<UIElement>(), part * i);
    }

    public static void SmoothOutMany<T>(params T[] monos) where T : Behaviour
    {
        var part = FxData.UI.SmoothOutDuration / monos.Length;
        for (int i = 0; i < monos.Length; i++)
            SmoothOut(monos[i].GetComponent<UIElement>(), part * i);
    }

    /// <summary>
    /// 1 = In | 0 = Out
    /// </summary>
    /// <param name="value"></param>
    public static void Fade<T>(float value, T behaviour, float delay = 0) where T : Behaviour
    {
        var element = behaviour.GetComponent<UIElement>();
        // Only exactly 1 uses the in duration; every other value, including partial fades, uses
        // the out duration.
        var duration = value == 1 ? FxData.UI.SmoothInDuration : FxData.UI.SmoothOutDuration;
        // Activated first so a fade-in is visible; elements without a CanvasGroup stay active with
        // no alpha change.
        element.gameObject.SetActive(true);
        FadeInputIcon(behaviour.gameObject, value);
        if (element.CanvasGroup)
        {
            element.CanvasGroup.DOKill();
            var tween = element.CanvasGroup.DOFade(value, duration).SetDelay(delay).SetUpdate(true);
            // Only a full fade to 0 deactivates the object when it finishes.
            if (value == 0)
                tween.OnComplete(() => element.gameObject.SetActive(false));
        }
    }

    public static void SmoothIn<T>(T mono, float delay = 0) where T : Behaviour
    {
        var element = mono.GetComponent<UIElement>();
        Fade(1, mono, delay);
        element.ResetToOrigin();
        element.gameObject.SetActive(true);
        element.Rect.DOKill();
        // From: the element starts 30 units above its origin and drops into place while fading in.
        element.Rect.DOLocalMoveY(element.LocalOrigin.y + 30, FxData.UI.SmoothInDuration, false).From().SetDelay(delay).SetUpdate(true);
    }

    public static void SmoothOut<T>(T mono, float delay = 0) where T : Behaviour
    {
        var element = mono.GetComponent<UIElement>();
        // Already-hidden elements are left alone, so closing something already closed does not
        // replay the animation.
        if (!element.gameObject.activeInHierarchy)
            return;
        Fade(0, mono, delay);
        element.ResetToOrigin();
        element.Rect.DOKill();
        // Slides 15 units down with InSine; both this tween and the fade deactivate the object on
        // completion.
        element.Rect.DOLocalMoveY(element.LocalOrigin.y - 15, FxData.UI.SmoothOutDuration).SetDelay(delay).SetUpdate(true).SetEase(Ease.InSine)
            .OnComplete(() => element.gameObject.SetActive(false));
    }

    public static void Scale(Transform unfadable, float value)
    {
        unfadable.DOKill();
        // Scales without touching alpha, over 0.15 seconds.
        unfadable.DOScale(value, 0.15f).SetUpdate(true);
    }

    public static void FadeInputIcon(GameObject go, float value)
    {
        foreach (var c in go.GetComponentsInChildren<InputPrompt>(true))
            c.Fade(value, FxData.UI.PlayerMenuFadeDuration);
    }

    #endregion
}
