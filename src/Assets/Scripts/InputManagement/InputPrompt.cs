using DG.Tweening;
using TMPro;
using UnityEngine;

// Pops the icon of an action's input (for the current device) with its text
public class InputPrompt : MonoBehaviour
{
	[SerializeField] Direction textPosition = Direction.Down;
	[SerializeField] bool hold;
	[SerializeField] string sortingLayer = "UI";
	[SerializeField] int sortingOrder = 150;

	InputIcon icon;
	string text = "";
	Vector3 scale = Vector3.one;

	public string Action { get; private set; } = "";

	void Awake()
	{
		// The scale set in the scene is kept as the target that PopIn grows back to.
		scale = transform.localScale;
		icon = GetComponentInChildren<InputIcon>(true);
		DeviceManager.ChangedSettings += OnChangedSettings;
	}

	void OnDestroy() => DeviceManager.ChangedSettings -= OnChangedSettings;

	/// <summary>
	/// An empty Action means the prompt is popped out, so device changes rebuild nothing.
	/// </summary>
	void OnChangedSettings() { if (Action != "") UpdateView(); }

	public Tween PopIn(string action, string text, float delay = 0f)
	{
		Action = action;
		this.text = text;
		gameObject.SetActive(true);
		UpdateView();

		// Killing a running pop-out stops its OnComplete from deactivating the prompt that was
		// just shown.
		transform.DOKill();
		transform.localScale = Vector3.zero;
		// Unscaled time lets prompts animate while the time scale is zero.
		return transform.DOScale(scale, 0.35f).SetEase(Ease.OutBack).SetDelay(delay).SetUpdate(true);
	}

	public void PopOut()
	{
		Action = "";
		// Action is cleared before the active check, so even an inactive prompt stops following
		// device changes.
		if (!gameObject.activeInHierarchy) return;

		transform.DOKill();
		transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() => gameObject.SetActive(false));
	}

	public void Fade(float value, float duration)
	{
		foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true)) { sprite.DOKill(); sprite.DOFade(value, duration).SetUpdate(true); }
		foreach (var label in GetComponentsInChildren<TMP_Text>(true)) { label.DOKill(); label.DOFade(value, duration).SetUpdate(true); }
	}

	void UpdateView()
	{
		var prefab = InputIconList.Get(Action, out var id);
		// The icon is rebuilt only when the prefab id changes. The instance is named with that id
		// for the next comparison.
		if (prefab != null && (icon == null || icon.name != id))
		{
			if (icon != null) Destroy(icon.gameObject);
			icon = Instantiate(prefab, transform);
			icon.name = id;
		}

		if (icon != null) icon.UpdateView(Action, true, true, text, hold, textPosition, sortingLayer, sortingOrder);
	}
}
