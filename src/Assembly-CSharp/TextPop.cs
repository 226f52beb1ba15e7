/*
 * Shows a pooled floating label with an optional icon. Set plays one sequence: fade in while
 * rising, hold, then drift down and fade out. When the sequence ends it deactivates itself and
 * raises Recycled so the pool can take it back. ResetItem restores full visibility before reuse.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TextPop : MiniBehaviour, IPoolable
{
	[SerializeField]
	private float fadeInDuration;

	[SerializeField]
	private float fadeOutDuration;

	[SerializeField]
	private float stayDuration;

	[SerializeField]
	private float moveUpDuration;

	[SerializeField]
	private float moveY;

	[SerializeField]
	private AnimationCurve curve;

	private SpriteRenderer sprite;

	private TMP_Text text;

	public event IPoolable.ItemRecycled Recycled;

	protected override void Awake()
	{
		base.Awake();
		sprite = GetComponentInChildren<SpriteRenderer>(includeInactive: true);
		text = GetComponentInChildren<TMP_Text>(includeInactive: true);
	}

	/// <summary>
	/// The fade tweens leave text and icon transparent, so full alpha is restored before the item
	/// is reused.
	/// </summary>
	public IPoolable ResetItem()
	{
		gameObject.SetActive(true);
		sprite.color = Color.white;
		SGMaskableGraphic.SetAlpha(text, 1f);
		return this;
	}

	public TextPop Set(string txt, Sprite icon = null)
	{
		text.text = txt;
		sprite.sprite = icon;
		DG.Tweening.Sequence sequence = DOTween.Sequence();
		// From(0f) starts both fades at transparent whatever alpha was left before.
		sequence.Append(text.DOFade(1f, fadeInDuration).From(0f));
		sequence.Join(sprite.DOFade(1f, fadeInDuration).From(0f));
		// The rise is relative to the current position and joins the fades, so it starts at the
		// same time.
		sequence.Join(transform.DOMoveY(moveY, moveUpDuration).SetRelative().SetEase(curve));
		sequence.AppendInterval(stayDuration);
		// The exit drops 0.15 units relative to where the rise ended, while both parts fade out
		// over the same duration.
		sequence.Append(transform.DOMoveY(-0.15f, fadeOutDuration).SetRelative().SetEase(curve));
		sequence.Join(sprite.DOFade(0f, fadeOutDuration));
		sequence.Join(text.DOFade(0f, fadeOutDuration));
		// Completion recycles the item, so callers must not keep using it after the sequence ends.
		sequence.OnComplete(Recycle);
		return this;
	}

	public void Recycle()
	{
		gameObject.SetActive(false);
		this.Recycled?.Invoke(this);
	}
}
