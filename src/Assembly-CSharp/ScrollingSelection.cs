using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Left/right selector between options (languages, resolutions...), scrolled with Menu Left/Right or its arrows
public class ScrollingSelection : Selectable
{
	public delegate void ScrollingSelectionEvent(ScrollingSelection s);

	[SerializeField] private TMP_Text label;
	[SerializeField] private SGButton arrowLeft;
	[SerializeField] private SGButton arrowRight;

	private string[] options = new string[0];
	private bool localized;

	public int Value { get; private set; }

	private bool isSelected => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;

	public event ScrollingSelectionEvent ValueChanged;

	protected override void Awake()
	{
		base.Awake();
		PlayerInputs.MenuRight += OnMenuRight;
		PlayerInputs.MenuLeft += OnMenuLeft;
		if (arrowLeft != null) arrowLeft.Used += b => Scroll(-1);
		if (arrowRight != null) arrowRight.Used += b => Scroll(1);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		PlayerInputs.MenuRight -= OnMenuRight;
		PlayerInputs.MenuLeft -= OnMenuLeft;
	}

	/// <summary>
	/// Every instance listens to the global menu input, so only the selected one reacts.
	/// </summary>
	private void OnMenuRight() { if (isSelected) Scroll(1); }
	private void OnMenuLeft() { if (isSelected) Scroll(-1); }

	/// <param name="localized">options are localisation terms</param>
	public void SetOptions(bool localized, params string[] options)
	{
		this.localized = localized;
		this.options = options ?? new string[0];
		// Reapplying the current value clamps it into the new option range.
		SetValue(Value);
	}

	public void SetValue(int value)
	{
		// With no options Value stays 0 and the label shows empty text. Otherwise out-of-range
		// values are clamped, not wrapped.
		Value = options.Length == 0 ? 0 : Mathf.Clamp(value, 0, options.Length - 1);
		UpdateText();
	}

	private void Scroll(int direction)
	{
		// With fewer than two options there is nothing to scroll to, so no sound plays and no
		// event fires.
		if (!interactable || options.Length < 2)
			return;
		// Adding options.Length keeps the sum non-negative before the modulo, because C# % keeps
		// the dividend's sign. For example, Value 0, direction -1 and 3 options give (0 - 1 + 3) %
		// 3 = 2.
		Value = (Value + direction + options.Length) % options.Length;
		UpdateText();
		Sounds.Play(Sfx.UITick);
		ValueChanged?.Invoke(this);
	}

	private void UpdateText()
	{
		if (label != null)
			label.text = options.Length == 0 ? "" : localized ? Loc.Get(options[Value]) : options[Value];
	}
}
