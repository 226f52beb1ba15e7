// Stand-in for UnityEngine.InputSystem devices, controls, composites and the InputSystem class, written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
	public abstract class InputControl { }

	// Values change through the stand-in-only SetValue; "this frame" is the frame that follows the change, as Unity reads input at the start of a frame.
	public abstract class InputControl<TValue> : InputControl where TValue : struct
	{
		TValue current, previous;
		internal int changedFrame = -1;

		public TValue ReadValue() => current;
		public TValue ReadValueFromPreviousFrame() => Time.frameCount == changedFrame ? previous : current;

		public void SetValue(TValue value)
		{
			if (changedFrame != Time.frameCount + 1) previous = current;
			current = value;
			changedFrame = Time.frameCount + 1;
		}
	}

	public class InputDevice : InputControl { }

	public class Gamepad : InputDevice
	{
		internal static readonly List<Gamepad> list = new List<Gamepad>();
		public static Gamepad current { get; internal set; }
		public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(list.ToArray());

		public ButtonControl buttonEast { get; } = new ButtonControl();
		public ButtonControl buttonNorth { get; } = new ButtonControl();
		public ButtonControl buttonSouth { get; } = new ButtonControl();
		public ButtonControl buttonWest { get; } = new ButtonControl();
		public ButtonControl selectButton { get; } = new ButtonControl();
		public ButtonControl startButton { get; } = new ButtonControl();
		public ButtonControl leftTrigger { get; } = new ButtonControl();
		public ButtonControl rightTrigger { get; } = new ButtonControl();
		public ButtonControl leftShoulder { get; } = new ButtonControl();
		public ButtonControl rightShoulder { get; } = new ButtonControl();
		public StickControl leftStick { get; } = new StickControl();
		public StickControl rightStick { get; } = new StickControl();

		/// <summary>
		/// The body is empty in this stub, so no rumble happens, unlike Unity, where the two speeds
		/// are sent to the gamepad's motors.
		/// </summary>
		public void SetMotorSpeeds(float lowFrequency, float highFrequency) { }
	}

	public class Keyboard : InputDevice
	{
		public static Keyboard current { get; internal set; } = new Keyboard();
		public AnyKeyControl anyKey { get; } = new AnyKeyControl();
	}

	public class Mouse : InputDevice
	{
		public static Mouse current { get; internal set; } = new Mouse();
		public Vector2Control position { get; } = new Vector2Control();
		public ButtonControl leftButton { get; } = new ButtonControl();
		public ButtonControl rightButton { get; } = new ButtonControl();
		public ButtonControl middleButton { get; } = new ButtonControl();
	}

	public static class InputSystem
	{
		internal static void ResetDevices()
		{
			Gamepad.list.Clear();
			Gamepad.current = null;
			Keyboard.current = new Keyboard();
			Mouse.current = new Mouse();
		}

		// The stand-in does not evaluate bindings (a host sets action values directly), so registering a composite changes nothing.
		public static void RegisterBindingComposite<T>(string name = null) { }

		// Stand-in only (Unity's name): plugs a device in; a gamepad becomes Gamepad.current and joins Gamepad.all.
		public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
		{
			var device = new TDevice();
			if (device is Gamepad g) { Gamepad.list.Add(g); Gamepad.current = g; }
			if (device is Keyboard k) Keyboard.current = k;
			if (device is Mouse m) Mouse.current = m;
			return device;
		}
	}

	public abstract class InputBindingComposite { }

	public abstract class InputBindingComposite<TValue> : InputBindingComposite where TValue : struct
	{
		public abstract TValue ReadValue(ref InputBindingCompositeContext context);
	}

	public struct InputBindingCompositeContext
	{
		readonly Func<int, object> readPart;

		// Stand-in only: the composite's parts read through this function (part number -> current value).
		public InputBindingCompositeContext(Func<int, object> readPart) { this.readPart = readPart; }

		public TValue ReadValue<TValue>(int partNumber) where TValue : struct, IComparable<TValue> => readPart?.Invoke(partNumber) is TValue v ? v : default;
		public TValue ReadValue<TValue, TComparer>(int partNumber, TComparer comparer = default) where TValue : struct where TComparer : IComparer<TValue> => readPart?.Invoke(partNumber) is TValue v ? v : default;
	}
}

namespace UnityEngine.InputSystem.Controls
{
	public class ButtonControl : InputControl<float>
	{
		public bool isPressed => ReadValue() >= 0.5f;
		public bool wasPressedThisFrame => isPressed && Time.frameCount == changedFrame && ReadValueFromPreviousFrame() < 0.5f;

		// Stand-in only.
		public void Press() => SetValue(1);
	}

	public class AnyKeyControl : ButtonControl { }
	public class Vector2Control : InputControl<Vector2> { }
	public class StickControl : Vector2Control { }
}

namespace UnityEngine.InputSystem.Utilities
{
	public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
	{
		readonly TValue[] array;
		public ReadOnlyArray(TValue[] array) { this.array = array; }
		public int Count => array?.Length ?? 0;
		public TValue this[int index] => array[index];
		public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public struct Vector2MagnitudeComparer : IComparer<Vector2>
	{
		public int Compare(Vector2 x, Vector2 y) => x.sqrMagnitude.CompareTo(y.sqrMagnitude);
	}
}

namespace UnityEngine.InputSystem.Layouts
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
	public sealed class InputControlAttribute : Attribute { public string layout { get; set; } }

	/// <summary>
	/// The format string is dropped in this stub, unlike Unity, where the attribute keeps it in its
	/// formatString property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisplayStringFormatAttribute : Attribute { public DisplayStringFormatAttribute(string formatString) { } }
}

namespace UnityEngine.InputSystem.LowLevel
{
	// Only imported by the scripts; keeps the namespace.
	public static class InputState { }
}
