/*
 * Runs the in-game overlay. Awake caches the child views for XP, HP, HP shards and items, and
 * hides the trap blur and shadow images. It also records the spike image's starting X scale and
 * hooks the pause events, so the HUD hides on pause and comes back on resume. Fading in and out is
 * handed to UIAnimation with a target alpha of 1 or 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HUD : UIElement
{
    public XpViewHUD XpViewHud { get; private set; }
    public HpView HpView { get; private set; }
    public HpShardPopUp HpShardPopUp { get; private set; }
    public ItemViewHud ItemViewHud { get; private set; }
    public Image TrapBlur;
    public Image TrapSpikes;
    public Image TrapShadow;
    public float TrapSpikesScaleBase;

    protected override void Awake()
    {
        base.Awake();

        // Passing true lets GetComponentInChildren search inactive children too, so these lookups
        // still find views that start disabled.
        XpViewHud = GetComponentInChildren<XpViewHUD>(true);
        HpView = GetComponentInChildren<HpView>(true);
        HpShardPopUp = GetComponentInChildren<HpShardPopUp>(true);
        ItemViewHud = GetComponentInChildren<ItemViewHud>(true);

        TrapBlur.SetAlpha(0f);
        TrapShadow.SetAlpha(0f);
        TrapSpikesScaleBase = TrapSpikes.transform.localScale.x;

        PauseManager.Paused += Deactivate;
        PauseManager.Resumed += Activate;
    }

    public void Activate()
    {
        Debug.Log("[Freeze] - HUD Activate");

        // Both pause handlers act through UIManager.HUD rather than this instance, and they switch
        // the XP-available particle together with the whole HUD object.
        UIManager.HUD.XpViewHud.ParticleAvailable.gameObject.SetActive(true);
        UIManager.HUD.gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        Debug.Log("[Freeze] - HUD Activate");

        UIManager.HUD.XpViewHud.ParticleAvailable.gameObject.SetActive(false);
        UIManager.HUD.gameObject.SetActive(false);
    }

    public void FadeIn(float delay = 0f)
    {
        UIAnimation.Fade(1f, this, delay);
    }

    public void FadeOut(float delay = 0f)
    {
        UIAnimation.Fade(0f, this, delay);
    }
}
