/*
 * Awake finds the menus, pop-ups and backgrounds under this object, publishes them as static
 * properties and wires input events to open, close or toggle screens. OpenScreen can pause the
 * game, then closes everything, shows the matching background and records CurrentScreen. Input
 * handlers check BlockingScreenIsOpen and Map.IsLockingInput so pop-ups keep focus, and closing a
 * pause screen resumes the game, music and post-processing together.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MiniBehaviour
{
	public static UIManager Instance { get; private set; }
	public static PopUpScreen PopUpController { get; private set; }
	public static PopUpScreen PopUpControlMode { get; private set; }
	public static PopUpScreen PopUpDifficulty { get; private set; }
	public static UIBackground Background { get; private set; }
	public static UIBackground BackgroundTitle { get; private set; }
	public static CanvasGroup BackgroundTheEnd { get; private set; }
	public static Inventory Inventory { get; private set; }
	public static Map Map { get; private set; }
	public static TitleMenu TitleMenu { get; private set; }
	public static PauseMenu PauseMenu { get; private set; }
	public static TextMessage TextMessage { get; private set; }
	public static Options Options { get; private set; }
	public static HUD HUD { get; private set; }
	public static CutsceneIntro CutsceneIntro { get; private set; }
	public static StarterScreen StarterScreen { get; private set; }

	/// <summary>
	/// Screen last opened with pause set; TryCloseOption reopens it after Options closes, and
	/// OpenOption leaves it unchanged.
	/// </summary>
	private static IScreen pauseScreenRef;
	public static IScreen CurrentScreen;

	/// <summary>
	/// True while any pop-up or the text message is shown; the input handlers refuse to open or
	/// close pause screens then.
	/// </summary>
	public static bool BlockingScreenIsOpen => TextMessage.IsOpen || PopUpController.IsOpen || PopUpControlMode.IsOpen || PopUpDifficulty.IsOpen;

	protected override void Awake()
	{
		base.Awake();

		// The static methods below read these static references, so they depend on Awake having
		// run.
		Instance = this;

		PopUpController = gameObject.GetComponentNamed<PopUpScreen>("PopUpController", true);
		PopUpControlMode = gameObject.GetComponentNamed<PopUpScreen>("PopUpControlMode", true);
		PopUpDifficulty = gameObject.GetComponentNamed<PopUpScreen>("PopUpDifficulty", true);
		StarterScreen = gameObject.GetComponentNamed<StarterScreen>("StarterScreen", true);
		TextMessage = gameObject.GetComponentNamed<global::TextMessage>("TextMessage", true);

		Background = gameObject.GetComponentNamed<UIBackground>("Background", true);
		BackgroundTitle = gameObject.GetComponentNamed<UIBackground>("BackgroundTitle", true);
		BackgroundTheEnd = gameObject.GetComponentNamed<CanvasGroup>("BackgroundTheEnd", true);
		Inventory = this.GetComponentInChildren<Inventory>(true);
		TitleMenu = this.GetComponentInChildren<TitleMenu>(true);
		PauseMenu = this.GetComponentInChildren<PauseMenu>(true);
		CutsceneIntro = this.GetComponentInChildren<CutsceneIntro>(true);
		CutsceneIntro.gameObject.SetActive(false);
		Map = this.GetComponentInChildren<Map>(true);
		Options = this.GetComponentInChildren<Options>(true);
		HUD = this.GetComponentInChildren<HUD>(true);

		// Pop-ups, the starter screen and the text message start inactive; the remaining screens
		// are activated here.
		PopUpController.gameObject.SetActive(false);
		PopUpControlMode.gameObject.SetActive(false);
		PopUpDifficulty.gameObject.SetActive(false);
		StarterScreen.gameObject.SetActive(false);

		Background.gameObject.SetActive(true);
		BackgroundTitle.gameObject.SetActive(true);
		BackgroundTheEnd.gameObject.SetActive(true);
		Inventory.gameObject.SetActive(true);
		TitleMenu.gameObject.SetActive(true);
		PauseMenu.gameObject.SetActive(true);
		Map.gameObject.SetActive(true);
		Options.gameObject.SetActive(true);
		TextMessage.gameObject.SetActive(false);
		HUD.gameObject.SetActive(true);

		// Inventory and Pause go through CheckPauseScreen, so the same key both opens and closes
		// its screen.
		PlayerInputs.Escape += CheckEscape;
		PlayerInputs.Cancel += CheckScreenToClose;
		PlayerInputs.Inventory += () => CheckPauseScreen(Inventory);
		PlayerInputs.Map += TryOpenMap;
		PlayerInputs.Pause += () => CheckPauseScreen(PauseMenu);
	}

	protected override void OnGlobalObjectLoaded()
	{
		CloseAll();
	}

	/// <summary>
	/// TextMessage, HUD, StarterScreen and CutsceneIntro are not touched; the end background is
	/// hidden through its alpha rather than Close.
	/// </summary>
	public static void CloseAll()
	{
		UnityEngine.Debug.Log($"UIManager::CloseAll");

		PopUpController.Close();
		PopUpControlMode.Close();
		PopUpDifficulty.Close();
		Background.Close();
		BackgroundTitle.Close();
		BackgroundTheEnd.alpha = 0;
		TitleMenu.Close();
		PauseMenu.Close();
		Inventory.Close();
		Options.Close();
		Map.Close();
	}

	
	public static void CloseTitle()
	{
		Debug.Log("[Freeze] - CloseTitle");
		BackgroundTitle.Close();
		PauseManager.Resume();
		TitleMenu.Close();
		PostProcessManager.Enable();
	}

	public static void OpenOption()
	{
		Debug.Log("[Freeze] - OpenOption");
		OpenScreen(Options);
	}

	public static void OpenTitle()
	{
		Debug.Log("[Freeze] - OpenTitle");

		// When a game is running, the current slot is saved and stored before the title opens
		// paused.
		if (GameManager.InGame)
		{
			SaveManager.SaveSlot(false);
			SaveManager.StoreSaveFile(true);
		}

		OpenScreen(TitleMenu, true);
	}

	public static void OpenScreen(IScreen screen, bool pause = false)
	{
		Debug.Log($"[Freeze] - OpenScreen {screen} - {pause}");
		// Pausing also disables post-processing and lowers the music; TryClosingPauseScreen and
		// CloseTitle undo these.
		if (pause)
		{
			pauseScreenRef = screen;
			PostProcessManager.Disable();
			PauseManager.Pause(); //freeze
			Music.LowerMusicForPause();
		}

		CloseAll();

		// Reference comparison: only the title menu gets its own background, every other screen
		// the shared one.
		if ((object)screen == TitleMenu)
		{
			BackgroundTitle.Open();
		}
		else
		{
			Background.Open();
		}

		CurrentScreen = screen;
		screen.Open();
	}

	private void CheckEscape()
	{
		Debug.Log("[Freeze] - CheckEscape");
		// Priority: Options or its custom controls first, then any open inventory, pause menu or
		// map is closed, and only with none open does Escape open the pause menu.
		if (!TryCloseOption())
		{
			if (Inventory.IsOpen || PauseMenu.IsOpen || Map.IsOpen)
			{
				TryClosingPauseScreen();
			}
			else
			{
				CheckPauseScreen(PauseMenu);
			}
		}
	}

	private void CheckPauseScreen(IScreen screen)
	{
		Debug.Log($"[Freeze] - CheckPauseScreen {screen}");

		bool debugName = screen.gameObject.name == "Inventory";

		bool lockCondition = !Map.IsLockingInput && !BlockingScreenIsOpen;

		if (debugName) Debug.Log($"TRY OPEN INVENTORY >>");

		if (debugName) Debug.Log($"Map.IsLockingInput = {Map.IsLockingInput}, IsPopUpScreenOpen = {BlockingScreenIsOpen}");

		if (lockCondition)
		{
			if (debugName) Debug.Log($"screen.IsOpen = {screen.IsOpen}");

			if (!screen.IsOpen)
			{
				// Opening also needs a running game, and either an existing pause or a nonzero
				// freeze scale with an active player who is not leveling up.
				bool canFrezzeWhenLevelUp = SGTime.GameFreezeScale != 0 && Player.Instance.Active && !XpViewHUD.LevelingUp;
				
				if (debugName) UnityEngine.Debug.Log($"GameManager.InGame = {GameManager.InGame}, PauseManager.IsPaused = {PauseManager.IsPaused}, SGTime.GameFreezeScale = {SGTime.GameFreezeScale}, Player.Instance.Active = {Player.Instance.Active}, XpViewHUD.LevelingUp = {XpViewHUD.LevelingUp}");

				if (GameManager.InGame && (PauseManager.IsPaused || canFrezzeWhenLevelUp))
				{
					OpenScreen(screen, true);
				}
			}
			else
			{
				TryClosingPauseScreen();
			}
		}
	}

	public void CheckScreenToClose()
	{
		Debug.Log("[Freeze] - CheckScreenToClose");

		// Unlike CheckEscape, Cancel never opens a screen and is ignored while a blocking screen
		// is open or the map locks input.
		if (!BlockingScreenIsOpen && !Map.IsLockingInput)
		{
			if (!TryCloseOption())
			{
				TryClosingPauseScreen();
			}
		}
	}

	public void ForceOpenMap()
	{
		Debug.Log("[Freeze] - ForceOpenMap");

		// Skips the HasAMap check that TryOpenMap makes; the conditions inside CheckPauseScreen
		// still apply.
		CheckPauseScreen(Map);
	}

	public void TryOpenMap()
	{
		Debug.Log("[Freeze] - TryOpenMap");

		if (!BlockingScreenIsOpen && PlayerHelper.HasAMap)
		{
			CheckPauseScreen(Map);
		}
	}

	private bool TryCloseOption()
	{
		Debug.Log("[Freeze] - TryCloseOption");

		if (Options.IsOpen)
		{
			// Returns true whenever Options was open, so the caller stops there; one press closes
			// custom controls, the next closes Options and reopens pauseScreenRef without pausing
			// again.
			if (Options.CustomControlsIsOpen)
			{
				Options.CloseCustomControls();
			}
			else
			{
				Options.Close();
				OpenScreen(pauseScreenRef);
			}
			return true;
		}
		return false;
	}

	public void TryClosingPauseScreen()
	{
		Debug.Log("[Freeze] - TryClosingPauseScreen");

		// Nothing is restored or closed unless Resume reports success, so a failed resume leaves
		// the screens open.
		if (GameManager.InGame && PauseManager.Resume())
		{
			Music.ResumeMusicVolumeAfterPause();

			PostProcessManager.Enable();
			CloseAll();
		}
	}

	public void QuitGame()
	{
		GameManager.Instance.QuitGame();
	}
}
