/*
 * Extends the UI slider with the same event, sound and SGSelectableEffect forwarding as the
 * project's button, without a shine effect or submit event. It adds a tick sound while the value
 * is dragged or moved with horizontal navigation. Hovering with the keyboard-mouse device selects
 * the slider through UISelection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SGSlider : global::UnityEngine.UI.Slider
{
	public delegate void SGSliderEvent(SGSlider b);

	private SGSelectableEffect effects;

	public UIElement Element { get; private set; }

	private bool canPlayEffect => effects != null;

	public bool IsSelected => base.currentSelectionState == SelectionState.Selected;

	public event SGSliderEvent Used;

	public event SGSliderEvent Clicked;

	public event SGSliderEvent Deselected;

	public event SGSliderEvent Selected;

	public event SGSliderEvent Disabled;

	public event SGSliderEvent Enabled;

	public event SGSliderEvent SelectedTab;

	public event SGSliderEvent DeselectedTab;

	protected override void Awake()
	{
		base.Awake();
		effects = GetComponent<SGSelectableEffect>();
		Element = GetComponent<UIElement>();
	}

	/// <summary>
	/// Refreshes the effects, then forces their deselected look when the slider turns
	/// non-interactable.
	/// </summary>
	public void SetInteractable(bool value)
	{
		base.interactable = value;
		if (canPlayEffect)
		{
			effects.SetInteractable();
		}
		if (!base.interactable && canPlayEffect)
		{
			effects.Deselect();
		}
	}

	/// <summary>
	/// Any pointer button pressed on an interactable slider raises Clicked and Used and plays the
	/// submit sound; nothing is raised on release.
	/// </summary>
	public override void OnPointerDown(PointerEventData eventData)
	{
		if (base.interactable)
		{
			base.OnPointerDown(eventData);
			this.Clicked?.Invoke(this);
			this.Used?.Invoke(this);
			Sounds.Play(Sfx.MenuSubmit);
		}
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		if (base.interactable && DeviceManager.CurrentDevice == InputDeviceType.KeyboardMouse)
		{
			base.OnPointerEnter(eventData);
			UISelection.Set(this);
			OnSelect(null);
		}
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		if (base.interactable && DeviceManager.CurrentDevice == InputDeviceType.KeyboardMouse)
		{
			base.OnPointerExit(eventData);
			OnDeselect(null);
		}
	}

	/// <summary>
	/// The base drag runs even when the slider is non-interactable, but the tick sounds only when
	/// it is interactable, once per drag event.
	/// </summary>
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
		if (base.interactable) Sounds.Play(Sfx.UITick);
	}

	public override void OnMove(AxisEventData eventData)
	{
		if (base.interactable)
		{
			base.OnMove(eventData);
			// Only left and right moves tick, since those change the value; up and down still
			// reach the base call for navigation.
			if (eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right)
			{
				Sounds.Play(Sfx.UITick);
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		this.Enabled?.Invoke(this);
		if (canPlayEffect)
		{
			effects.Enable();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.Disabled?.Invoke(this);
		if (canPlayEffect)
		{
			effects.Disable();
		}
	}

	public override void OnSelect(BaseEventData eventData)
	{
		if (base.interactable)
		{
			base.OnSelect(eventData);
			this.Selected?.Invoke(this);
			if (canPlayEffect)
			{
				effects.Select();
			}
			Sounds.Play(Sfx.MenuNavigation);
		}
	}

	/// <summary>
	/// Deselection is not gated on interactable, so effects can return to their off state after the
	/// slider is disabled.
	/// </summary>
	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		this.Deselected?.Invoke(this);
		if (canPlayEffect)
		{
			effects.Deselect();
		}
	}

	public void SelectTab()
	{
		this.SelectedTab?.Invoke(this);
		if (canPlayEffect)
		{
			effects.SelectTab();
		}
	}

	public void DeselectTab()
	{
		this.DeselectedTab?.Invoke(this);
		if (canPlayEffect)
		{
			effects.DeselectTab();
		}
	}
}
