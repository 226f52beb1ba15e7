/*
 * Tracks whether the player is using a gamepad or keyboard and mouse, switching each frame on the
 * first input from the other device, and stores controller and layout choices in UserSettingsData.
 * Every switch or setting change raises the static ChangedSettings event, and device switches also
 * raise SwitchedKeyboardAndGamepad, so listeners can refresh what they show.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class DeviceManager : MonoBehaviour
{
	public static event Action SwitchedKeyboardAndGamepad;
	public static event Action ChangedSettings;

	/// <summary>
	/// Last mouse position, used as the baseline for detecting mouse movement.
	/// </summary>
	private Vector3 mousePosTemp;

	public static InputDeviceType CurrentDevice { get; private set; }
	public static bool IsGamepad => CurrentDevice == InputDeviceType.Gamepad;
	public static bool IsKeyboard => CurrentDevice == InputDeviceType.KeyboardMouse;
	/// <summary>
	/// An empty ControllerType or "Keyboard" falls back to XboxOne; any other value is parsed into
	/// the enum.
	/// </summary>
	public static GamepadType GamepadType =>
		UserSettingsData.ControllerType == "Keyboard" || UserSettingsData.ControllerType == "" ? GamepadType.XboxOne : UserSettingsData.ControllerType.ToEnum<GamepadType>();
	public static KeyboardType KeyboardType { get; private set; }

	void Awake()
	{
		mousePosTemp = MouseHelper.Position;
		KeyboardType = KeyboardType.Windows;
	}

	public static void SetControlMode(int enumIndex)
	{
		UserSettingsData.ControlMode = enumIndex;
		ChangedSettings?.Invoke();
	}

	public static void SetController(string controller)
	{
		UserSettingsData.ControllerType = controller.Str();
		ChangedSettings?.Invoke();
	}

	public static void SetKeyboardLayout(int layoutEnumIndex)
	{
		UserSettingsData.KeyboardLayout = layoutEnumIndex;
		ChangedSettings?.Invoke();
	}

	public static void InputRebinded() => ChangedSettings?.Invoke();

	void Update()
	{
		// Checked only while not already on gamepad; a button press or a stick pushed past 0.8 of
		// its range switches the device.
		if (CurrentDevice != InputDeviceType.Gamepad)
		{
			foreach (var gamepad in Gamepad.all)
			{
				if (gamepad != null)
				{
					if (gamepad.buttonEast.wasPressedThisFrame || gamepad.buttonNorth.wasPressedThisFrame || gamepad.buttonSouth.wasPressedThisFrame || gamepad.buttonWest.wasPressedThisFrame ||
						gamepad.selectButton.wasPressedThisFrame || gamepad.startButton.wasPressedThisFrame || gamepad.leftTrigger.wasPressedThisFrame ||
						gamepad.rightTrigger.wasPressedThisFrame || gamepad.leftShoulder.wasPressedThisFrame || gamepad.rightShoulder.wasPressedThisFrame ||
						gamepad.leftStick.ReadValueFromPreviousFrame().magnitude > 0.8f || gamepad.rightStick.ReadValueFromPreviousFrame().magnitude > 0.8f)
					{
						CurrentDevice = InputDeviceType.Gamepad;
						// Resets the baseline so the cursor's position at the moment of switching
						// does not later count as movement.
						mousePosTemp = MouseHelper.Position;
						ChangedSettings?.Invoke();
						SwitchedKeyboardAndGamepad?.Invoke();
					}
				}
			}
		}

		if (CurrentDevice != InputDeviceType.KeyboardMouse && Keyboard.current != null && Mouse.current != null)
		{
			var currentMousePos = MouseHelper.Position;
			var mouseMove = false;

			// Movement must exceed 0.25 units from the baseline, so small jitter does not switch
			// back to keyboard and mouse.
			if (mousePosTemp != currentMousePos && Vector2.Distance(mousePosTemp, currentMousePos) > 0.25f)
			{
				mouseMove = true;
				mousePosTemp = currentMousePos;
			}

			if (mouseMove || Keyboard.current.anyKey.wasPressedThisFrame || Mouse.current.rightButton.wasPressedThisFrame || Mouse.current.leftButton.wasPressedThisFrame)
			{
				CurrentDevice = InputDeviceType.KeyboardMouse;
				ChangedSettings?.Invoke();
				SwitchedKeyboardAndGamepad?.Invoke();
			}
		}
	}
}
