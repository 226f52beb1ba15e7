using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	#region Global Objects
	public static GameManager Instance { get; private set; }
	#endregion

	#region Events
	public static event Action GameStateLoaded;
	public static event Action GlobalObjectLoaded;
	public static event Action GameLocationLoaded;
	public static event Action GamePostLoaded;
	public static event Action IntroMsgEnded;
	public static event Action GameReset;
	#endregion

	#region Inspector settings
	public bool detachGameObject = false;
	public bool SkipTitle = true;
	public bool skipIntro = false;

	public bool preloadScenes = true;
	public bool saveGame = true;
	public bool saveEncounters = true;

	[SerializeField]
	private GameBuilder gameBuilder = null;
	[SerializeField]
	private Preloader preloader = null;
	[SerializeField]
	private CanvasGroup locationLoader = null;
	[SerializeField]
	private Texture2D cursor = null;

	private string[] baseScenesToLoad = new string[]
		{
			SRScenes.Cave.name,
			SRScenes.Overworld.name
		};

	private float loadGlobalObjectPercent = 0.3f;
	#endregion

	#region Fields
	private List<SceneAsyncActivationGO> scenesToActivate = null;
	private float currentLoadPercent = 0f;
	private bool gameFullyLoaded = false;
	#endregion

	#region Properties
	public static GameState State { get; set; }
	public static bool InGame { get { return State == GameState.Game; } }
	public static bool SaveGame { get { return Instance.saveGame; } }
	public static bool SaveEncounters { get { return Instance.saveEncounters; } }
	public static BuildSettings BuildSettings { get { return Instance.gameBuilder.BuildSettings; } }
	#endregion

	#region Properties
	public static string OverworldCheckpoint0 = "OverworldCheckpoint0";
	#endregion


	#region Init
	private void Awake()
	{
		Instance = this;
		scenesToActivate = new List<SceneAsyncActivationGO>();
	}
	private void Start()
	{
		StartCoroutine(InitializeGame());
	}
	private IEnumerator InitializeGame()
	{
		Debug.Log("GameManger::InitializeGame");
		if (locationLoader != null)
		{
			Debug.Log("locationLoader.alpha = 0");
			// Screen always black in intro
			locationLoader.alpha = 0f;
		}
		// Init preloader
		if (preloader != null)
		{
			preloader.StartLoading(true);
		}
		UpdateLoadPercent(0f, true);

		// Room for 10000 tweeners and 200 sequences.
		DOTween.SetTweensCapacity(10000, 200);

		// Reset to intro state
		State = GameState.Loading;

		// Update preloader view
		yield return null;
		// Each yield gives the preloader a frame to draw before heavy loading begins.
		UpdateLoadPercent(0.05f, true);
		yield return null;
		// Load global objects and wait
		yield return LoadGlobalObjects();
		// Preload base scenes
		if (preloadScenes)
		{
			// Base scenes split whatever is left, so 1 - 0.35 = 0.65 becomes 0.325 for each of the
			// two scenes.
			yield return LoadScenes(1f - currentLoadPercent, baseScenesToLoad);
		}
		// Init all global objects
		yield return null;
		InitializeGlobalObjects();

		bool skipStarter = UserSettingsData.StarterScreenSeen && UserSettingsData.ControllerType != "";
		if (SkipTitle)
		{
			// if this (test) build has no title or new screen, we init game with autosave
			CheckSaveFile(0);
		}
		else
		{
			// Open starter screen if seen and controller type set, open title
			if (!skipStarter)
			{
				UIManager.OpenScreen(UIManager.StarterScreen, true);
			}
			else
			{
				UIManager.OpenTitle();
			}

			yield return null;
			// Stop loading
			if (preloader != null)
			{
				preloader.EndLoading();
			}
		}
	}
	private void InitializeGlobalObjects()
	{
		PlayerInputs.Init();
		if (BuildSettings.GameStore == GameStore.Steam)
		{
			SteamAPI.Instance.Init();
		}
		InputIconList.Init();
		DebugTool.Instance.Init();

		// Player
		Player.Restored += SetPlayerOnRespawn;

		// Settings
		UserSettingsData.InitDefaultValue();
		Loc.Init();
		ScreenManager.Init();
		PostProcessManager.UpdateLensDistorsion();
		Music.UpdateVolume();
		Sounds.UpdateVolume();
		UIManager.Options.Init();

		
		Debug.Log("GlobalObjectLoaded");
		GlobalObjectLoaded?.Invoke();
	}
	private IEnumerator LoadGlobalObjects()
	{
		// Init only one time when the game load.
		if (!FindObjectOfType<GlobalObjects>())
		{
			// Async load globla objects
			AsyncOperation async = SceneManager.LoadSceneAsync(
				(int)SRScenes.GlobalObjects, LoadSceneMode.Additive);
			async.allowSceneActivation = false;
			// Wait 90% progression
			while (async.progress < .9f)
			{
				// Wait a frame
				yield return null;
				// While activation is held back, Unity stops progress at 0.9. This step only
				// covers half of the 0.3 share, so from 0.05 the bar tops out at 0.05 + 0.3 * 0.5
				// * 0.9 = 0.185. The stored base is left unchanged.
				UpdateLoadPercent(currentLoadPercent + loadGlobalObjectPercent * 0.5f * async.progress, false);
			}
			// Activate scene
			async.allowSceneActivation = true;
			// Wait until the async operation fully completes
			while (!async.isDone)
			{
				// Wait a frame
				yield return null;
			}
			yield return null;
			// Commits the whole 0.3 share, so 0.05 becomes 0.35.
			UpdateLoadPercent(currentLoadPercent + loadGlobalObjectPercent, true);

			yield return null;
		}
	}
	private IEnumerator LoadScenes(float preloaderTotalPercent, params string[] sceneNames)
	{
		// Init update action
		float scenePercent = preloaderTotalPercent / sceneNames.Length;
		// Asynchronously load scenes
		for (int i = 0; i < sceneNames.Length; i++)
		{
			// Get location asynchronously
			Scene scene = SceneManager.GetSceneByName(sceneNames[i]);
			// Scenes that are already loaded are skipped. They are not queued for activation and
			// do not move the bar.
			if (!scene.isLoaded)
			{
				// Wait for scene to load
				yield return SceneManager.LoadSceneAsync(
					sceneNames[i], LoadSceneMode.Additive);
				// Add scene to wait activation
				scenesToActivate.Add(
					SceneManager.GetSceneByName(sceneNames[i]).GetRootGameObjects()[0].
						GetComponent<SceneAsyncActivationGO>());
				// Update progress
				UpdateLoadPercent(currentLoadPercent + scenePercent, true);
				// Wait a frame
				yield return null;
			}
		}
	}
	private IEnumerator ActivateScenes(float preloaderTotalPercent)
	{
		// Update scenes progress
		float scenePercent = preloaderTotalPercent / scenesToActivate.Count;
		// Activation of scene
		foreach (var item in scenesToActivate)
		{
			if (item != null)
			{
				item.StartActivation();
				while (item.Progress < 1f)
				{
					UpdateLoadPercent(currentLoadPercent + scenePercent * item.Progress, false);
					yield return null;
				}
			}
			// The full share is committed even for null entries, so the total always reaches
			// preloaderTotalPercent.
			UpdateLoadPercent(currentLoadPercent + scenePercent, true);
		}
		// Clear the list
		scenesToActivate.Clear();
	}
	public IEnumerator LoadLocation(string location)
	{
		// Start black screen
		if (locationLoader != null)
		{
			locationLoader.DOFade(1, 0.25f).SetUpdate(true);
		}
		// Load location scene
		yield return LoadScenes(0.5f, location);
		
		Debug.Log("LoadLocation "+ location);
		Debug.Log("scenesToActivate "+ scenesToActivate);ExtensionsToCollection.Log(scenesToActivate, " scenesToActivate ");

		// Activation and the load events run only if some queued scene is still below full
		// progress. Otherwise the screen is simply faded back.
		if (scenesToActivate.Exists(elem => elem.Progress < 1f))
		{
			// Lil pause before activating the scene
			yield return new WaitForSecondsRealtime(0.1f);
			// Activate scenes
			yield return ActivateScenes(0.5f);
			yield return null;
			// Invoke location loading
			GameLocationLoaded?.Invoke();
			yield return null;
			GamePostLoaded?.Invoke();
			yield return null;
			// Invoke game ready
			GameStateLoaded?.Invoke();
			// Fade to scene
			if (locationLoader != null)
			{
				locationLoader.DOFade(0, 0.25f).SetUpdate(true);
			}
			yield return null;
		}
		// reveal back the location
		if (locationLoader != null)
		{
			locationLoader.DOFade(0, 0.25f).SetUpdate(true);
		}
	}
	#endregion

	#region Start-stop game session
	// Continue, new game or load game
	public void CheckSaveFile(int saveSlotIndex)
	{
		Debug.Log(" > CheckSaveFile");
		// Chek if save file exists
		bool saveFileExist = ES3.FileExists(SaveManager.GetFileName(saveSlotIndex));
		// Load slot
		SaveManager.LoadSlot();
		// Continue game
		UIManager.TitleMenu.ButtonSaveSlots[saveSlotIndex].SetRestoredView(false);
		UISelection.Unselect();

		Fx.ScreenBlack(1f, 0.5f, Ease.Linear).OnComplete(() =>
		{
			// In case we dezoom
			Fx.ScreenBlack(0f, 0.50f, Ease.Linear);

			State = GameState.Intro;

			// Close menus
			UIManager.TitleMenu.Close();
			UIManager.BackgroundTitle.Close();

			// If save file found
			if (saveFileExist || skipIntro)
			{
				// Start game
				StartCoroutine(LaunchGame());
			}
			// Else create a new save file
			else
			{
				// Open difficulty pop up
				UIManager.OpenScreen(UIManager.PopUpDifficulty);

				// Init toggles
				UIManager.PopUpDifficulty.SetToggleAndSelectionState(1);

				// Set callbacks
				UIManager.PopUpDifficulty.OnClosed = LaunchNewGame;
			}
		});
	}
	private void LaunchNewGame()
	{
		Debug.Log(" > LaunchNewGame");
		// The chosen difficulty is applied before the slot is saved and the game is launched.
		GameSettings.SetDifficulty(UIManager.PopUpDifficulty.GetSelectionIndex());
		SaveManager.SaveSlot(true);

		StartCoroutine(LaunchGame());
	}
	private IEnumerator LaunchGame()
	{
		Debug.Log(" > LaunchGame");
		// Start loading
		if (preloader != null)
		{
			preloader.StartLoading(false);
		}
		UpdateLoadPercent(0f, true);

		PauseManager.Resume();
		PostProcessManager.Enable();
		UIManager.Background.Close();

		SteamIntegration.DoubleCheckGameCompleted();

		// Preload current location
		if (preloadScenes)
		{
			// The current location gets 10% of the bar while loading and 90% while activating.
			yield return LoadScenes(0.1f, PlayerState.CurrLocation);
			if (scenesToActivate.Exists(elem => elem.Progress < 1f))
			{
				// Lil pause before activating the scene
				yield return new WaitForSecondsRealtime(0.1f);
				// Activate scenes
				yield return ActivateScenes(0.9f);
				yield return null;
			}
		}
		// Invoke only on first load slot
		if (!gameFullyLoaded)
		{
			// Invoke location loading
			GameLocationLoaded?.Invoke();
			yield return null;
			GamePostLoaded?.Invoke();
			yield return null;
			gameFullyLoaded = true;
		}
		// Check if the cave is newly unlocked because its all locations not loaded yet, by default its loaded since its in base scene to load
		bool caveLoaded = LocationManager.AllLocationsLoaded.ContainsKey(SRScenes.Cave.name);
		// The crystal state is kept only when the current location is the Cave, the Cave is loaded
		// and skipIntro is off. That one case plays the intro cutscene below.
		if (PlayerState.Crystalized)
		{
			if (PlayerState.CurrLocation != SRScenes.Cave.name ||
				!caveLoaded || skipIntro)
			{
				PlayerState.SetCrystalized(false);
				// Remove intro state when we recover back from intro state
			}
			
		}

		if (preloader != null)
		{
			preloader.EndLoading();
		}

		Fx.OnLoadSaveSlot();
		EmissionPools.RecycleAll();

		// Invoke game ready
		GameStateLoaded?.Invoke();

		// Start time
		SGTime.Init();
		// Update settings
		GameSettings.OnGameStateLoaded();

		if (PlayerState.Crystalized)
		{
			PlayIntroCutscene();
		}
		// Restart from checkpoint
		else
		{
			// Launch game
			State = GameState.Game;
			// State must be Game before Unfreeze, which does nothing outside the Game state.
			Unfreeze();
			Player.Instance.Restore(true, true);

		}
	}

	private void PlayIntroCutscene()
	{
		
		Fx.ScreenBlack(0f, 0.3f, Ease.Linear); // only to smooth exit of StarterScreen 
		UIManager.CutsceneIntro.Begin(PlayIntroMessage);
	}
	private void PlayIntroMessage()
	{
		Fx.SetAudioFxForIntro();
		// Launch game
		State = GameState.Game;
		// State must be Game before Unfreeze, which does nothing outside the Game state.
		Unfreeze();
		// Start from cristal
		Player.Instance.Restore(false, true);
		Player.Instance.SetActive(false, false);
		// Put camera on player
		CameraManager.Camera.orthographicSize = 2f;
		Music.Play(Clips.TowerSpirit);
		// Wait a bit and show texts
		DOVirtual.DelayedCall(3f, delegate ()
		{
			UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.Intro1, PlayIntroMessage2, false, 0.7f);
		});
	}
	private void PlayIntroMessage2()
	{
		UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.Intro2, EndIntro, false, 0.7f);
	}
	private void EndIntro()
	{
		IntroMsgEnded?.Invoke();
	}
	#endregion

	#region Update
	private void Update()
	{
		// Playtime accumulates unscaled time, and only while in game.
		if (InGame)
		{
			// Update playtime
			PlayerState.SetGameStats(GameStatsId.Playtime, SGTime.UnscaledDeltaTime);
		}
	}
	private void LateUpdate()
	{
		// Control game time
		if (InGame)
		{
			// Save file in backup if needed after random delay
			SaveManager.BackupRegularly();
			// Save game slot 
			SaveManager.StoreSaveFile(false);
		}
	}
	#endregion

	#region Respawn
	private void SetPlayerOnRespawn()
	{
		Debug.Log("SetPlayerOnRespawn");
		// Get checkpoint to respawn
		Checkpoint.Current = GetCheckpointForLocation(PlayerState.CurrLocation);
		Player.Instance.SetPos(Checkpoint.Current.transform.position, Vector2.up, true);

		// Update location, set to crystal if not first init
		LocationManager.SetLocation(Checkpoint.Current.Location.Id, !PlayerState.Crystalized, Biome.None);
	}
	#endregion

	#region Checkpoint
	public Checkpoint GetCheckpointForLocation(string locationId)
	{
		Debug.Log("Get Checkpoint For Location "+ locationId);
		// Replace location cave by overworld once overworld is reached
		if (locationId == SRScenes.Cave.name && WorldState.Get("OverworldReached"))
		{
			Debug.Log("Overworld replaced Cave location");
			locationId = SRScenes.Overworld.name;
		}
		// Check is given location is loaded
		if (LocationManager.AllLocationsLoaded.ContainsKey(locationId))
		{
			Debug.Log(" > Location is loaded");
			Location location = LocationManager.AllLocationsLoaded[locationId];
			if (location.Checkpoints.Length == 0)
			{
				Debug.Log(" > No checkpoint in location, go back to overworld");
				return LocationManager.AllLocationsLoaded[SRScenes.Overworld.name].Checkpoints[0];
			}
			// One checkpoint there, it's not a city so return this even if current checkpoint isn't in current location
			bool currentCheckpointNotInLocation = !PlayerState.CurrCheckpoint.StartsWith(locationId);
			bool currentCheckpointisOverworld0 = PlayerState.CurrCheckpoint == OverworldCheckpoint0;
			// A location with one checkpoint always returns that checkpoint. A foreign current
			// checkpoint also returns the first checkpoint, unless it is OverworldCheckpoint0,
			// which goes on to the name search and then falls back to Overworld checkpoint 0.
			if (location.Checkpoints.Length == 1 || (currentCheckpointNotInLocation && !currentCheckpointisOverworld0))
			{
				Debug.Log(" > Location has a single checkpoint:"+ location.Checkpoints[0]);
				return location.Checkpoints[0];
			}
			
			Debug.Log(" > Location has multiple checkpoints");
			// Return checkpoint matching with name, or 0 if not found
			foreach (Checkpoint checkpoint in location.Checkpoints)
			{
				if (checkpoint.name == PlayerState.CurrCheckpoint)
				{
					Debug.Log(" > Checkpoint found : " + checkpoint.name);
					return checkpoint;
				}
			}
			// Checkpoint is in another location, back to overworld
			Debug.Log(" > Current checkpoint (" + PlayerState.CurrCheckpoint + ") is not in current location, so we go back to Overworld");
			// The fallback requires the Overworld to be loaded and to have at least one
			// checkpoint.
			return LocationManager.AllLocationsLoaded[SRScenes.Overworld.name].Checkpoints[0];
		}
		// if not get the firts checkpoint of location cave like for post intro location
		Debug.Log("Location not loaded so we take first location checkpoint available.");
		if (LocationManager.AllLocationsLoaded.Count == 0)
		{
			Debug.LogError("No locations loaded");
		}
		
		// Takes the first Checkpoint under the first loaded location, including inactive ones.
		// First() throws when the dictionary is empty, even after the error log.
		Checkpoint locationCheckpoint = LocationManager.AllLocationsLoaded.Values.First().
			GetComponentInChildren<Checkpoint>(true);
		return locationCheckpoint;
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Freeze and Unfreeze have no effect unless the game is in the Game state.
	/// </summary>
	public static void Freeze()
	{
		if (InGame)
		{
			SGTime.GameFreezeScale = 0f;
		}
	}
	public static void Unfreeze()
	{
		if (InGame)
		{
			SGTime.GameFreezeScale = 1f; 
		}
	}
	public void BackToMainMenu()
	{
		GameReset?.Invoke();
	}
	public void QuitGame()
	{
		SteamAPI.Instance.Shutdown();
		Application.Quit();
	}
	#endregion

	/// <summary>
	/// Pass false for progress inside a step, so the next step still adds its share to the value at
	/// the start of this step.
	/// </summary>
	private void UpdateLoadPercent(float displayPercent, bool updateCurrent)
	{
		if (updateCurrent)
		{
			currentLoadPercent = displayPercent;
		}
		if (preloader != null)
		{
			preloader.UpdateView(displayPercent);
		}
	}
}
