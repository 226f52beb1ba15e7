/*
 * Shows the amount the player holds of one currency and fades its CanvasGroup in and out with
 * DOTween tweens on unscaled time. In the HUD it follows PlayerState currency changes and pops up
 * for a while whenever its currency changes and it is not already shown permanently.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyView : MonoBehaviour
{
    public Image Icon { get; private set; }
    [SerializeField]
    private Currency currency;
    [SerializeField]
    private bool inHud;
    [SerializeField]
    private float stayDuration = 2f;
    private TMP_Text value;
    private CanvasGroup canvasGroup;
    private bool shown;

    private void Awake()
    {
        Icon = gameObject.GetComponentNamed<Image>("Icon", true);
        value = GetComponentInChildren<TMP_Text>(true);
        canvasGroup = GetComponent<CanvasGroup>();

        if (inHud)
            PlayerState.CurrencyChanged += OnCurrencyChanged;
    }

    private void OnCurrencyChanged(Currency type)
    {
        // The handler stays on the static event after this object is destroyed, and Unity's
        // overloaded null check makes it return then.
        if (this == null || type != currency)
            return;

        UpdateView();

        if (!shown)
            Appear(true);
    }

    /// <param name="temporary">disappears by itself after a while (else stays until Disappear)</param>
    public void Appear(bool temporary)
    {
        // Only a permanent appearance counts as shown, so a change during a temporary one restarts
        // the fade-in and its stay.
        shown = !temporary;

        UpdateView();

        if (canvasGroup == null)
            return;

        // Kills a pending delayed fade-out, which is a tween on the same CanvasGroup, so it cannot
        // hide the view after this fade-in.
        canvasGroup.DOKill();
        canvasGroup.DOFade(1f, FxData.UI.SmoothInDuration).SetUpdate(true).OnComplete(() =>
        {
            if (temporary)
                canvasGroup.DOFade(0f, FxData.UI.SmoothOutDuration).SetDelay(stayDuration).SetUpdate(true);
        });
    }

    /// <param name="instant">hides at once (else fades out)</param>
    public void Disappear(bool instant)
    {
        shown = false;

        if (canvasGroup == null)
            return;

        canvasGroup.DOKill();

        if (instant)
            canvasGroup.alpha = 0f;
        else
            canvasGroup.DOFade(0f, FxData.UI.SmoothOutDuration).SetUpdate(true);
    }

    public void CantBuy()
    {
        UIAnimation.Denied(null, value, Icon);
    }

    public void UpdateView()
    {
        value.text = PlayerState.Currency[currency].Str();
    }
}
