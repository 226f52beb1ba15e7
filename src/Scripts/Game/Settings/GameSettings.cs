/*
 * Holds difficulty and accessibility options as static properties and turns the difficulty level
 * into enemy speed multipliers. The setters push each change into the player's Destroyable and the
 * SteamAPI flag. OnGameStateLoaded repeats that push, so it must run after the properties are
 * assigned and once Player.Instance exists.
 */
using UnityEngine;

public static class GameSettings
{
	public const int DifficultyDefault = 1;
	public const int DifficultyLowestChosenDefault = 3;
	public const float GameSpeedDefault = 1f;
	public const bool InvincibilityDefault = false;
	public const bool InfiniteEnergyDefault = false;
	public const bool AccessibilityChangedDefault = false;

	public static int Difficulty { get; set; }
	public static float GameSpeed { get; set; }
	public static bool Invincibility { get; set; }
	public static bool InfiniteEnergy { get; set; }
	
	public static int DifficultyLowestChosen { get; set; }
	public static bool AccessibilityChanged { get; set; }
	
	/// <summary>
	/// Copies the stored flags into SteamAPI and the player without marking anything as changed,
	/// unlike the setters.
	/// </summary>
	public static void OnGameStateLoaded ()
	{
		SteamAPI.AccessibilityChanged = AccessibilityChanged;
		Player.Instance.Destroyable.Invincible = Invincibility;
	}

	public static void SetDifficulty(int difficulty)
	{
		// Min only ever lowers the tracked value: choosing 2, then 0, then 1 leaves
		// DifficultyLowestChosen at 0.
		Difficulty = difficulty;
		// Save minimum hardest difficulty chosen for achievement
		DifficultyLowestChosen = Mathf.Min(DifficultyLowestChosen, Difficulty);
		Debug.Log("Difficulty = " + Difficulty + ", DifficultyLowestChosen = " + DifficultyLowestChosen);
	}
	public static void SetGameSpeed(float value)
	{
		GameSpeed = value;	
		// Any accessibility change latches the flag to true; no setter here clears it, even when a
		// value goes back to its default.
		AccessibilityChanged = true;
		SteamAPI.AccessibilityChanged = AccessibilityChanged;
	}
	public static void SetInvincibility(bool value)
	{
		Invincibility = value;
		Player.Instance.Destroyable.Invincible = Invincibility;
		AccessibilityChanged = true;
		SteamAPI.AccessibilityChanged = AccessibilityChanged;
	}

	public static void SetInfiniteEnergy(bool value)
	{
		InfiniteEnergy = value;
		AccessibilityChanged = true;
		SteamAPI.AccessibilityChanged = AccessibilityChanged;
	}
	
	//---- Difficulty progression
	public static float EnemyBulletSpeedMod
	{
		get
		{
			switch (GameSettings.Difficulty)
			{
				case 0: return 0.7f;
				case 1: return 1f;
				case 2: return 1.4f;
				// Any level other than 0, 1 or 2 falls back to the normal 1x multiplier.
				default: return 1f;
			}
		}
	}
	public static float EnemyPatternSpeedMod
	{
		get
		{
			switch (GameSettings.Difficulty)
			{
				case 0: return 0.7f;
				case 1: return 1f;
				case 2: return 1.2f;
				default: return 1f;
			}
		}
	}
	public static float EnemyMovingSpeedMod
	{
		get
		{
			switch (GameSettings.Difficulty)
			{
				case 0: return 0.8f;
				case 1: return 1f;
				case 2: return 1.2f;
				default: return 1f;
			}
		}
	}
}
