/*
 * Reads the binding of an input action for the active device and turns its path into an enum
 * value, plus helpers that name a device-specific input and a key's size class.
 */
using System.Linq;

public static class InputHelper
{
    static readonly KeyboardInputId[]
		BigKeys = new KeyboardInputId [] { KeyboardInputId.AltGr, KeyboardInputId.Backspace, KeyboardInputId.CapsLock,
			KeyboardInputId.Escape, KeyboardInputId.LeftAlt, KeyboardInputId.LeftCommand, KeyboardInputId.LeftWindows,
			KeyboardInputId.LeftControl, KeyboardInputId.LeftShift, KeyboardInputId.Enter, KeyboardInputId.RightAlt,
			KeyboardInputId.RightCommand, KeyboardInputId.RightCommand, KeyboardInputId.RightControl, KeyboardInputId.RightShift,
			KeyboardInputId.RightWindows, KeyboardInputId.Space, KeyboardInputId.Tab };

	static readonly KeyboardInputId[] MouseInput = new KeyboardInputId[] { KeyboardInputId.LeftButton, KeyboardInputId.MiddleButton, KeyboardInputId.RightButton, KeyboardInputId.Scroll };

	/// <summary>
	/// Gives the device type name followed directly by the input name, with no separator.
	/// </summary>
	public static string GetInputIdPlusDevice(string actionId) => DeviceManager.IsGamepad ? DeviceManager.GamepadType + GetInputFromAction<GamepadInputId>(actionId).Str() :
		DeviceManager.KeyboardType + GetInputFromAction<KeyboardInputId>(actionId).Str();

	/// <summary>
	/// Mouse ids become the KeyboardInputType of the same name, the listed big keys become KeyBig,
	/// and every other key becomes KeySmall.
	/// </summary>
	public static KeyboardInputType GetKeyType(KeyboardInputId inputId) =>
		MouseInput.Contains(inputId) ? inputId.Str().ToEnum<KeyboardInputType>() : BigKeys.Contains(inputId) ? KeyboardInputType.KeyBig : KeyboardInputType.KeySmall;

	public static T GetInputFromAction<T>(string actionId)
	{
		var binding = "None";

		var controls = PlayerInputs.Controls;
		if (controls == null) return "None".Str().ToEnum<T>();

		// The last matching binding for the current device wins, and its override path takes
		// precedence over its default path.
		foreach (var bind in controls.FindAction(actionId).bindings)
		{
			if (DeviceManager.IsGamepad) { if (bind.Str().Contains("<Gamepad>")) binding = bind.hasOverrides ? bind.overridePath : bind.path; }
			else if (DeviceManager.IsKeyboard) { if (bind.Str().Contains("<Keyboard>") || bind.Str().Contains("<Mouse>")) binding = bind.hasOverrides ? bind.overridePath : bind.path; }
		}

		if (binding != "None")
		{
			// Drops the device prefix up to the first slash, capitalises, and removes further
			// slashes, e.g. <Keyboard>/space becomes Space.
			binding = binding.Substring(binding.IndexOf('/') + 1).FirstToUpper();
			binding = binding.Replace("/", "");
		}

		return binding.ToEnum<T>();
	}
}
