/*
 * Applies designer-set visual responses when a selectable changes state. These are sprite swaps,
 * color changes, component enabling, object activation and local-position tweens. Each entry is
 * tagged with a ButtonEventType, and every public method calls CheckData with one event type and
 * an on or off flag. CheckData then applies only the matching entries. The "on" calls for enable,
 * select and tab select are ignored while the Selectable is non-interactable, but the "off" calls
 * always apply.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SGSelectableEffect : MonoBehaviour
{
	[SerializeField]
	private TargetTweenData[] Tween;

	[SerializeField]
	private TargetColorData[] Coloration;

	[SerializeField]
	private TargetDeactivateData[] GameObjectDeactivation;

	[SerializeField]
	private TargetDisableData[] ComponentDisabling;

	[SerializeField]
	private TargetSpriteSwapData[] SpriteSwap;

	private Selectable selectable;

	/// <summary>
	/// The Selectable is fetched on first use and cached, so a call arriving before any other setup
	/// still finds it.
	/// </summary>
	private bool interactable
	{
		get
		{
			if (selectable == null)
			{
				selectable = GetComponent<Selectable>();
			}
			return selectable.interactable;
		}
	}

	/// <summary>
	/// Starts every select/deselect entry in its off state.
	/// </summary>
	private void Awake()
	{
		Deselect();
	}

	public void SetInteractable()
	{
		// Unlike the other methods, this passes the current interactable flag as the on or off
		// state.
		CheckData(ButtonEventType.OnSetInteractable, interactable);
	}

	public void Enable()
	{
		if (interactable)
		{
			CheckData(ButtonEventType.OnEnableDisable, isOn: true);
		}
	}

	public void Disable()
	{
		CheckData(ButtonEventType.OnEnableDisable, isOn: false);
	}

	public void Select()
	{
		if (interactable)
		{
			CheckData(ButtonEventType.OnSelectDeselect, isOn: true);
		}
	}

	public void Deselect()
	{
		CheckData(ButtonEventType.OnSelectDeselect, isOn: false);
	}

	public void SelectTab()
	{
		if (interactable)
		{
			CheckData(ButtonEventType.OnSelectDeselectTab, isOn: true);
		}
	}

	public void DeselectTab()
	{
		CheckData(ButtonEventType.OnSelectDeselectTab, isOn: false);
	}

	/// <summary>
	/// Entries are processed as sprite swaps, colors, component enabling, object activation, then
	/// tweens; targets that are null or destroyed are skipped through Unity's object truth test.
	/// </summary>
	private void CheckData(ButtonEventType forEvent, bool isOn)
	{
		if (SpriteSwap != null)
		{
			foreach (TargetSpriteSwapData targetSpriteSwapData in SpriteSwap)
			{
				if (targetSpriteSwapData.Event != forEvent)
				{
					continue;
				}
				foreach (Image image in targetSpriteSwapData.Targets)
				{
					if (image)
					{
						image.sprite = (isOn ? targetSpriteSwapData.SpriteOn : targetSpriteSwapData.SpriteOff);
					}
				}
			}
		}
		if (Coloration != null)
		{
			foreach (TargetColorData targetColorData in Coloration)
			{
				if (targetColorData.Event != forEvent)
				{
					continue;
				}
				foreach (Graphic graphic in targetColorData.Targets)
				{
					if (graphic)
					{
						// A zero duration sets the color at once; any other duration tweens it on
						// unscaled time.
						if (targetColorData.Duration == 0f)
						{
							graphic.color = (isOn ? targetColorData.ColorOn : targetColorData.ColorOff);
							continue;
						}
						graphic.DOColor(isOn ? targetColorData.ColorOn : targetColorData.ColorOff, targetColorData.Duration).SetUpdate(true);
					}
				}
			}
		}
		if (ComponentDisabling != null)
		{
			foreach (TargetDisableData targetDisableData in ComponentDisabling)
			{
				if (targetDisableData.Event != forEvent)
				{
					continue;
				}
				foreach (MonoBehaviour monoBehaviour in targetDisableData.Targets)
				{
					if (monoBehaviour)
					{
						// Inverse flips the state: with isOn true and Inverse true, the component
						// is disabled.
						monoBehaviour.enabled = (targetDisableData.Inverse ? (!isOn) : isOn);
					}
				}
			}
		}
		if (GameObjectDeactivation != null)
		{
			foreach (TargetDeactivateData targetDeactivateData in GameObjectDeactivation)
			{
				if (targetDeactivateData.Event != forEvent)
				{
					continue;
				}
				foreach (GameObject gameObject in targetDeactivateData.Targets)
				{
					if (gameObject)
					{
						gameObject.SetActive(targetDeactivateData.Inverse ? (!isOn) : isOn);
					}
				}
			}
		}
		if (Tween == null)
		{
			return;
		}
		foreach (TargetTweenData targetTweenData in Tween)
		{
			if (targetTweenData.Event == forEvent)
			{
				foreach (Transform transform in targetTweenData.Targets)
				{
					if (transform)
					{
						// Killing earlier tweens on the transform stops rapid select and deselect
						// calls from fighting over its position.
						transform.DOKill();
						transform.DOLocalMove(isOn ? targetTweenData.ValueOn : targetTweenData.ValueOff, targetTweenData.Duration).SetEase(targetTweenData.Ease).SetUpdate(true);
					}
				}
			}
		}
	}
}
