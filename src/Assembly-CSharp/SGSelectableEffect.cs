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

	private void Awake()
	{
		Deselect();
	}

	public void SetInteractable()
	{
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

	private void CheckData(ButtonEventType forEvent, bool isOn)
	{
		if (SpriteSwap != null)
		{
			TargetSpriteSwapData[] spriteSwap = SpriteSwap;
			foreach (TargetSpriteSwapData targetSpriteSwapData in spriteSwap)
			{
				if (targetSpriteSwapData.Event != forEvent)
				{
					continue;
				}
				Image[] targets = targetSpriteSwapData.Targets;
				foreach (Image image in targets)
				{
					if ((bool)image)
					{
						image.sprite = (isOn ? targetSpriteSwapData.SpriteOn : targetSpriteSwapData.SpriteOff);
					}
				}
			}
		}
		if (Coloration != null)
		{
			TargetColorData[] coloration = Coloration;
			foreach (TargetColorData targetColorData in coloration)
			{
				if (targetColorData.Event != forEvent)
				{
					continue;
				}
				Graphic[] targets2 = targetColorData.Targets;
				foreach (Graphic graphic in targets2)
				{
					if ((bool)graphic)
					{
						if (targetColorData.Duration == 0f)
						{
							graphic.color = (isOn ? targetColorData.ColorOn : targetColorData.ColorOff);
							continue;
						}
						graphic.DOColor(isOn ? targetColorData.ColorOn : targetColorData.ColorOff, targetColorData.Duration).SetUpdate(isIndependentUpdate: true);
					}
				}
			}
		}
		if (ComponentDisabling != null)
		{
			TargetDisableData[] componentDisabling = ComponentDisabling;
			foreach (TargetDisableData targetDisableData in componentDisabling)
			{
				if (targetDisableData.Event != forEvent)
				{
					continue;
				}
				MonoBehaviour[] targets3 = targetDisableData.Targets;
				foreach (MonoBehaviour monoBehaviour in targets3)
				{
					if ((bool)monoBehaviour)
					{
						monoBehaviour.enabled = (targetDisableData.Inverse ? (!isOn) : isOn);
					}
				}
			}
		}
		if (GameObjectDeactivation != null)
		{
			TargetDeactivateData[] gameObjectDeactivation = GameObjectDeactivation;
			foreach (TargetDeactivateData targetDeactivateData in gameObjectDeactivation)
			{
				if (targetDeactivateData.Event != forEvent)
				{
					continue;
				}
				GameObject[] targets4 = targetDeactivateData.Targets;
				foreach (GameObject gameObject in targets4)
				{
					if ((bool)gameObject)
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
		TargetTweenData[] tween = Tween;
		foreach (TargetTweenData targetTweenData in tween)
		{
			if (targetTweenData.Event == forEvent)
			{
				Transform[] targets5 = targetTweenData.Targets;
				foreach (Transform transform in targets5)
				{
					if ((bool)transform)
					{
						transform.DOKill();
						transform.DOLocalMove(isOn ? targetTweenData.ValueOn : targetTweenData.ValueOff, targetTweenData.Duration).SetEase(targetTweenData.Ease).SetUpdate(isIndependentUpdate: true);
					}
				}
			}
		}
	}
}
