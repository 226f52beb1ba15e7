using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary> Rumbles the current gamepad, scaled by the rumble of the user settings. </summary>
public class InputRumble : MonoBehaviour
{
	private static InputRumble instance;
	private Coroutine stopRoutine;

	public static InputRumble Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("InputRumble").AddComponent<InputRumble>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public void Rumble(RumbleDataStru data)
	{
		if (data != null) Rumble(data.LowFreq, data.HighFreq, data.Duration);
	}

	/// <summary> Sets the motor speeds (0 to 1) of the current gamepad for the duration (real time). </summary>
	public void Rumble(float lowFrequency, float highFrequency, float duration)
	{
		var gamepad = Gamepad.current;
		if (gamepad == null || UserSettingsData.Rumble <= 0f) return;

		gamepad.SetMotorSpeeds(Mathf.Clamp01(lowFrequency * UserSettingsData.Rumble), Mathf.Clamp01(highFrequency * UserSettingsData.Rumble));

		if (stopRoutine != null) StopCoroutine(stopRoutine);
		stopRoutine = StartCoroutine(StopAfter(gamepad, duration));
	}

	private IEnumerator StopAfter(Gamepad gamepad, float duration)
	{
		yield return new WaitForSecondsRealtime(duration);
		gamepad.SetMotorSpeeds(0f, 0f);
		stopRoutine = null;
	}
}
