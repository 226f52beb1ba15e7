using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh stand-in world and its own data folder.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new Guid for each test instance, so no test sees another's saves or settings.
	/// </summary>
	protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(DataFolder);
		Application.persistentDataPath = DataFolder;
		Engine.Reset();
		// The game's clock is static: a test starts unpaused at normal speed
		PauseManager.Resume();
		GameSettings.GameSpeed = GameSettings.GameSpeedDefault;
		SGTime.Init();
		// A copy, so a test's writes never change the defaults.
		WorldState.State = new(WorldState.Default);
		PlayerState.Crystalized = PlayerState.CrystalizedDefault; // no save slot in play
		LocationManager.AllLocationsLoaded.Clear();
		LocationManager.TransitionsLoaded.Clear();
		DarkTonic.MasterAudio.MasterAudio.Log.Clear();
		Sounds.PlayedThisFrame.Clear();
		// A new launch: input actions not created yet, nothing held
		PlayerInputs.Controls = null;
		PruneDeadHandlers();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		PruneDeadHandlers();
		Directory.Delete(DataFolder, true);
	}

	static FieldInfo[] staticEvents;

	// Static events outlive the world: drop the handlers of destroyed objects (of this test or an earlier one).
	static void PruneDeadHandlers()
	{
		// Built once. Open generic types are skipped because their static fields cannot be read,
		// and consts and readonly fields cannot be reassigned.
		staticEvents ??= Array.FindAll(typeof(Player).Assembly.GetTypes(), t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly).ToArray();
		foreach (FieldInfo f in staticEvents)
			if (f.GetValue(null) is Delegate d)
				f.SetValue(null, Delegate.Combine(Array.FindAll(d.GetInvocationList(), h => !(h.Target is UnityEngine.Object o) || o != null)));
	}

	// Runs frames and fails on any exception a script threw meanwhile.
	protected static void Frames(int count = 1, float dt = 1f / 60f)
	{
		Engine.Run(count, dt);
		// Scripts' exceptions are collected rather than thrown, so they surface here.
		Assert.Empty(Engine.Exceptions);
	}

	// The player's launch through the start's scenes, up to the title (starter screen passed before).
	protected static void Boot(bool debug = false)
	{
		UserSettingsData.StarterScreenSeen = true;
		UserSettingsData.ControllerType = "XboxOne";
		Scene.Launch();
		while (UnityEngine.Object.FindObjectOfType<GameManager>() == null) Frames();
		Scene.Set(GameManager.BuildSettings, "debugMode", debug);
		Frames(28);
	}

	// Slots 1 and 2 hold games already out of the intro
	protected static void SaveUsedSlots()
	{
		for (SaveManager.CurrentSlot = 1; SaveManager.CurrentSlot < 3; SaveManager.CurrentSlot++)
		{
			SaveManager.LoadSlot();
			// Not crystalized means the game in the slot is past the intro.
			PlayerState.Crystalized = false;
			SaveManager.SaveSlot(true);
			SaveManager.StoreSaveFile(true);
		}
	}

	// Boots and continues the game of slot 1: the ship in play in the start's Cave
	protected static void InGame(bool debug = false)
	{
		Boot(debug);
		SaveUsedSlots();
		EventSystem.current.Submit();
		EventSystem.current.SetSelectedGameObject(UIManager.TitleMenu.ButtonSaveSlots[1].gameObject);
		EventSystem.current.Submit();
		Frames(120);
		Assert.Equal(GameState.Game, GameManager.State);
	}

	// Fails unless the handlers of the destroyed object left the static event.
	protected static void AssertLeft(Type owner, string staticEvent, object handler) =>
		Assert.DoesNotContain(Scene.Get<Delegate>(owner, staticEvent)?.GetInvocationList() ?? new Delegate[0], h => h.Target == handler);

	// A press of an input action, held for a frame.
	protected static void Press(UnityEngine.InputSystem.InputAction action)
	{
		action.Press();
		Frames();
		action.Release();
		Frames();
	}
}
