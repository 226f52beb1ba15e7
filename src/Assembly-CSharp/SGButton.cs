/*
 * Extends the UI button so it raises its own events for click, submit, selection, enabling and tab
 * state, plays menu sounds, and forwards each state change to an optional SGSelectableEffect and
 * ShineEffectUI found in Awake. Hovering with the keyboard-mouse device turns into a real
 * selection, so pointer and gamepad navigation share one selected button. Used is raised for both
 * a left click and a submit. A button with OnlyForDevice set shows itself only while that input
 * device is current.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SGButton : global::UnityEngine.UI.Button
{
	public delegate void SGButtonEvent(SGButton b);

	private ShineEffectUI shineEffect;

	private SGButtonData data;

	private SGSelectableEffect effects;

	public UIElement Element { get; private set; }

	private bool canPlayEffect => effects != null;

	private bool canPlayShineEffect => shineEffect != null;

	public bool IsSelected => base.currentSelectionState == SelectionState.Selected;

	public event SGButtonEvent Used;

	public event SGButtonEvent Clicked;

	public event SGButtonEvent Deselected;

	public event SGButtonEvent Selected;

	public event SGButtonEvent Submited;

	public event SGButtonEvent Disabled;

	public event SGButtonEvent Enabled;

	public event SGButtonEvent SelectedTab;

	public event SGButtonEvent DeselectedTab;

	protected override void Awake()
	{
		base.Awake();
		data = GetComponent<SGButtonData>();
		effects = GetComponent<SGSelectableEffect>();
		shineEffect = GetComponentInChildren<ShineEffectUI>();
		Element = GetComponent<UIElement>();
		// The device listener is added only when OnlyForDevice is nonzero; OnDestroy removes it
		// unconditionally, which is harmless in C# when no handler was added.
		if (data != null && data.OnlyForDevice != 0)
			DeviceManager.SwitchedKeyboardAndGamepad += OnSwitchedInputDevice;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		DeviceManager.SwitchedKeyboardAndGamepad -= OnSwitchedInputDevice;
	}

	private void OnSwitchedInputDevice()
	{
		// The button stays active only while the current input device equals the configured one.
		gameObject.SetActive(DeviceManager.CurrentDevice == data.OnlyForDevice);
	}

	/// <summary>
	/// The effects are refreshed for the new state first; when the button turns non-interactable
	/// they are then forced to their deselected look so no highlight remains.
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
	/// Base handling runs for any pointer button, but only the left button raises Clicked and Used
	/// and plays the submit sound.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (base.interactable)
		{
			base.OnPointerClick(eventData);
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				this.Clicked?.Invoke(this);
				this.Used?.Invoke(this);
				Sounds.Play(Sfx.MenuSubmit);
			}
		}
	}

	/// <summary>
	/// Hover counts only for the keyboard-mouse device, so a stray pointer cannot steal the gamepad
	/// selection; OnSelect(null) then runs the selection events, effects and sound.
	/// </summary>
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

	/// <summary>
	/// Selection is ignored while non-interactable, but OnDeselect below has no such check, so
	/// deselect visuals can still be cleared.
	/// </summary>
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
			if (canPlayShineEffect)
			{
				shineEffect.Shine();
			}
			Sounds.Play(Sfx.MenuNavigation);
		}
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		this.Deselected?.Invoke(this);
		if (canPlayEffect)
		{
			effects.Deselect();
		}
	}

	/// <summary>
	/// Tab state is separate from the event system's selection: it only raises the event and drives
	/// the effects, with no base call.
	/// </summary>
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

	/// <summary>
	/// Submit raises Submited and then Used, matching the Clicked-then-Used order of a left click.
	/// </summary>
	public override void OnSubmit(BaseEventData eventData)
	{
		if (base.interactable)
		{
			base.OnSubmit(eventData);
			this.Submited?.Invoke(this);
			this.Used?.Invoke(this);
			Sounds.Play(Sfx.MenuSubmit);
		}
	}
}
