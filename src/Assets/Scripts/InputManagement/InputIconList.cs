/*
 * Holds a table of input icons that Init loads from Resources. Get turns an action name into a
 * gamepad id or a keyboard key-type id and looks the icon up under that id.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

// Input icon prefabs: gamepad ones by pad and button (XboxOneButtonSouth...), keyboard ones by key shape (KeyBig, LeftButton...)
[CreateAssetMenu(fileName = "InputIconList", menuName = "ScriptableObjects/InputIconList")]
public class InputIconList : SerializedScriptableObject
{
	public static InputIconList Instance { get; private set; }

	[SerializeField] private Dictionary<string, InputIcon> icons = new Dictionary<string, InputIcon>();

	public static void Init() => Instance = Resources.Load<InputIconList>("InputIconList");

	public static InputIcon Get(string action, out string id)
	{
		id = null;
		// Gives a null icon and a null id before Init, when there are no controls, and for an
		// empty or unknown action.
		if (Instance == null || PlayerInputs.Controls == null || string.IsNullOrEmpty(action) || PlayerInputs.Controls.FindAction(action) == null)
			return null;

		id = DeviceManager.IsGamepad ? InputHelper.GetInputIdPlusDevice(action) :
			InputHelper.GetKeyType(InputHelper.GetInputFromAction<KeyboardInputId>(action)).Str();

		return Instance.icons.TryGetValue(id, out var icon) ? icon : null;
	}
}
