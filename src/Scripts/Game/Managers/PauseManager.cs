using System;

/// <summary> Pauses and resumes the game through the pause scale of the game's clock. </summary>
public static class PauseManager
{
	public static event Action Paused;
	public static event Action Resumed;

	public static bool IsPaused { get; private set; }

	#region Public methods
	/// <summary> Pauses the game (does nothing if already paused). </summary>
	public static void Pause()
	{
		if (IsPaused) return;

		IsPaused = true;
		SGTime.PauseScale = 0f;
		Paused?.Invoke();
	}

	/// <summary> Resumes the game. </summary>
	/// <returns> True if the game was paused. </returns>
	public static bool Resume()
	{
		if (!IsPaused) return false;

		IsPaused = false;
		SGTime.PauseScale = 1f;
		Resumed?.Invoke();
		return true;
	}
	#endregion
}
