/*
 * Drives the options screen. Its panels sit 700 units apart in a row that slides sideways as the
 * tab changes, and each control writes its change straight into user or game settings. Awake lays
 * out the panels and subscribes to input and device events. Init must then give the scrolling
 * selections their options before UpdateUserSettingsView sets their values from settings. Sliders
 * store values as fractions of their maxValue, so views multiply and setters divide.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Options : MiniBehaviour, IScreen
{
	[SerializeField] private RectTransform[] panels;
	[SerializeField] private RectTransform panelsScroller;
	[SerializeField] private CanvasGroup accessibilityCanvasGroup;
	[SerializeField] private CanvasGroup difficultyCanvasGroup;
	[SerializeField] private UIElement customizeControlPanel;
	[SerializeField] private SGToggle[] controllerButtons;
	[SerializeField] private SGToggle[] difficultyButtons;
	[SerializeField] private SGButton[] inputButtons;
	[SerializeField] private SGToggle fullscreen;
	[SerializeField] private SGToggle lensDistorsion;
	[SerializeField] private SGToggle vsync;
	[SerializeField] private SGToggle invincibility;
	[SerializeField] private SGToggle infiniteEnergy;
	[SerializeField] private SGSlider music;
	[SerializeField] private SGSlider master;
	[SerializeField] private SGSlider sfx;
	[SerializeField] private SGSlider screenflash;
	[SerializeField] private SGSlider screenshake;
	[SerializeField] private SGSlider rumble;
	[SerializeField] private SGSlider gameSpeed;
	[SerializeField] private SGSlider cursorSize;
	[SerializeField] private SGSlider fpsLimiter;
	[SerializeField] private ScrollingSelection languages;
	[SerializeField] private ScrollingSelection resolution;
	[SerializeField] private ScrollingSelection keyboardLayout;
	[SerializeField] private ScrollingSelection controlMode;
	[SerializeField] private SGButton customizeControls;
	[SerializeField] private SGButton unlockMissingAchievement;
	[SerializeField] private TMP_Text gameSettingsWarning1;
	[SerializeField] private TMP_Text gameSettingsWarning2;
	[SerializeField] private InfoBox infoBox;

	/// <summary>
	/// True only when the panel is active and its alpha is exactly 1, so a panel that is still
	/// fading does not count.
	/// </summary>
	public bool CustomControlsIsOpen => customizeControlPanel.gameObject.activeSelf && customizeControlPanel.CanvasGroup.alpha == 1;
	public bool IsOpen { get; private set; }
	private const int PanelInterval = 700;
	private int panelIndex;
	private SliderText[] sliderTexts;
	private SGButton previouslySelected;
	private SGButtonGroup buttonTabs;
	/// <summary>
	/// Panels 3 and 4 are locked whenever no game is running; UpdatePanel, SelectFirstPanelItem and
	/// UpdateUnlockMissingAchievement all check this.
	/// </summary>
	private bool panelInaccessible => !GameManager.InGame && (panelIndex == 3 || panelIndex == 4);

	protected override void Awake()
	{
		base.Awake();
		// Starts as true, so the guard in Close does not skip the first call.
		IsOpen = true;
		buttonTabs = GetComponentInChildren<SGButtonGroup>();
		sliderTexts = GetComponentsInChildren<SliderText>();

		// Tab inputs move one panel at a time; IncrementTabIndex drops them while the screen is
		// closed or at either end.
		PlayerInputs.RightPanel += () => IncrementTabIndex(1);
		PlayerInputs.LeftPanel += () => IncrementTabIndex(-1);
		DeviceManager.ChangedSettings += UpdateInfoBox;
		DeviceManager.SwitchedKeyboardAndGamepad += OnSwitchedKeyboardAndGamepad;

		panelIndex = 0;
		panelsScroller.SetLocalX(0);
		// Panel i sits at x = 700 * i, so panel 2 is at 1400. SetActivePanel later moves the
		// scroller to -700 * index to bring that panel into view.
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetLocalX(PanelInterval * i);
		}

		controlMode.ValueChanged += SetControlMode;
		languages.ValueChanged += SetLanguages;
		keyboardLayout.ValueChanged += SetKeyboardLayout;
		resolution.ValueChanged += SetResolution;
	}

	public void Init()
	{
		var opts = new System.Collections.Generic.List<string>();

		// Builds one key per ControlModeType value by appending the enum name to a fixed prefix.
		foreach (object o in EnumHelper.ToArray<ControlModeType>())
		{
			opts.Add("Menu/Options/ControlMode" + o);
		}

		var resolutions = new System.Collections.Generic.List<string>();

		foreach (var item in ScreenManager.Resolutions)
		{
			// Listed in the same order as ScreenManager.Resolutions, so SetResolution can pass the
			// selected index straight back.
			resolutions.Add(item.width + " x " + item.height);
		}

		customizeControlPanel.gameObject.SetActive(false);
		languages.SetOptions(false, Loc.LanguagesDisplay);
		controlMode.SetOptions(true, opts.ToArray());
		keyboardLayout.SetOptions(false, KeyboardLayoutType.QWERTY.Str(), KeyboardLayoutType.AZERTY.Str());
		resolution.SetOptions(false, resolutions.ToArray());
		// Runs after SetOptions, so each selection already has its options when its value is set.
		UpdateUserSettingsView();
	}

	public void CloseCustomControls()
	{
		UIAnimation.SmoothOut(customizeControlPanel);
		PlayerInputs.Controls.Gameplay.Enable();
		panels[panelIndex].gameObject.SetActive(true);
		UISelection.Set(customizeControls);
	}

	public void OpenCustomControls()
	{
		UIAnimation.SmoothIn(customizeControlPanel);
		panels[panelIndex].gameObject.SetActive(false);
		customizeControlPanel.gameObject.SetActive(true);
		UISelection.Set(inputButtons[0]);
	}

	public void Open()
	{
		IsOpen = true;
		// Outside a game, the accessibility and difficulty groups are dimmed to 0.2 alpha and made
		// non-interactive.
		accessibilityCanvasGroup.alpha = difficultyCanvasGroup.alpha = GameManager.InGame ? 1 : 0.2f;
		accessibilityCanvasGroup.interactable = difficultyCanvasGroup.interactable = GameManager.InGame;
		
		// Kept so that Close can give focus back to the button that was selected when Open ran.
		previouslySelected = UISelection.Get<SGButton>();
		UIAnimation.SmoothIn(this);
		UpdatePanel();
		UpdateUserSettingsView();
		UpdateGameSettingsView();
		SelectFirstPanelItem();
	}

	public void Close()
	{
		if (!IsOpen) return;
		IsOpen = false;
		// Also closes the customize-controls view, so the screen reopens on a regular panel.
		CloseCustomControls();

		if (GameManager.InGame)
		{
			// Clicks do not set the difficulty; it is read from the toggles here, written and
			// saved only while in a game.
			GameSettings.SetDifficulty(GetDifficultyFromButtonSelected());
			SaveManager.SaveSlot();
		}
		if (previouslySelected != null) UISelection.Set(previouslySelected);
		UIAnimation.SmoothOut(this);
	}

	private int GetDifficultyFromButtonSelected()
	{
		for (int i = 0; i < difficultyButtons.Length; i++)
		{
			// The index of the first toggle that is on is the difficulty; if none is on, the
			// result is 0.
			if (difficultyButtons[i].isOn) return i;
		}
		return 0;
	}

	private void OnSwitchedKeyboardAndGamepad()
	{
		if (IsOpen && DeviceManager.IsGamepad) SelectFirstPanelItem();
	}

	private void IncrementTabIndex(int value)
	{
		// Bounds check: on panel 0 a left input (-1) is dropped, not wrapped around to the last
		// panel.
		if (IsOpen && panelIndex + value <= panels.Length - 1 && panelIndex + value >= 0)
		{
			panelIndex += value;
			SetActivePanel();
		}
	}

	/// <summary>
	/// Unlike IncrementTabIndex, uses the index as given and does not check IsOpen.
	/// </summary>
	public void SetTabIndex(int index)
	{
		panelIndex = index;
		SetActivePanel();
	}

	private void SetActivePanel()
	{
		CloseCustomControls();
		buttonTabs.Select(panelIndex);
		// Kills any running scroll tween first so that quick tab presses do not stack moves. Each
		// move takes 0.35 s on unscaled time, and panel 2 ends at x = -1400.
		panelsScroller.DOKill();
		panelsScroller.DOLocalMoveX(-panelIndex * PanelInterval, 0.35f).SetEase(Ease.InOutSine).SetUpdate(true);
		
		// Focus only jumps to the new panel for gamepad users; otherwise the selection is left as
		// it is.
		if (DeviceManager.IsGamepad) SelectFirstPanelItem();

		UpdatePanel();
	}

	private void SelectFirstPanelItem()
	{
		// A locked panel gets no selection. Otherwise focus goes to the panel's first Selectable,
		// inactive ones included.
		if (panelInaccessible) UISelection.Unselect();
		else UISelection.Set(panels[panelIndex].GetComponentInChildren<Selectable>(true));
	}

	public void SetControllerType(string value)
	{
		DeviceManager.SetController(value);
	}

	public void SetControlMode(ScrollingSelection b)
	{
		DeviceManager.SetControlMode(b.Value);
		UpdateInfoBox();
	}

	public void SetCursorSize(float value)
	{
		// Stored as a fraction: a value of 10 on a slider with maxValue 20 stores 0.5.
		UserSettingsData.CursorSize = value / cursorSize.maxValue;
	}

	public void SetFullscreen(bool value)
	{
		ScreenManager.SetFullscreen(value);
	}

	public void SetKeyboardLayout(ScrollingSelection b)
	{
		DeviceManager.SetKeyboardLayout(b.Value);
	}

	public void SetLanguages(ScrollingSelection b)
	{
		// The selection index points into Loc.AllLanguages, the same list that
		// UpdateUserSettingsView searches with IndexOf.
		Loc.SetLanguage(Loc.AllLanguages[b.Value]);
		UpdateInfoBox();
		// After the language switch, the control mode selection is set again from the saved
		// setting.
		controlMode.SetValue(UserSettingsData.ControlMode);
	}

	public void SetLensDistorsion(bool value)
    {
		PostProcessManager.SetSettingLensDist(value);
	}

	public void SetMaster(float value)
	{
		MasterVolume.SetSettingVolume(value / master.maxValue);
	}

	public void SetMusic(float value)
	{
		Music.SetSettingVolume(value / music.maxValue);
	}

	public void SetResolution(ScrollingSelection b)
	{
		ScreenManager.SetResolution(b.Value);
	}

	public void SetRumble(float value)
	{
		UserSettingsData.Rumble = value / rumble.maxValue;
	}

	public void SetScreenFlash(float value)
	{
		UserSettingsData.ScreenFlash = value / screenflash.maxValue;
	}

	public void SetScreenShake(float value)
	{
		UserSettingsData.ScreenShake = value / screenshake.maxValue;
	}

	public void SetSfx(float value)
	{
		Sounds.SetSettingVolume(value / sfx.maxValue);
	}

	public void SetVSync(bool value)
	{
		ScreenManager.SetVSync(value);
	}

	public void SetFPSLimit(float value)
	{
		// Rounded to a whole number and passed on as is, unlike the other sliders, which are
		// divided by maxValue.
		ScreenManager.SetFPSLimit(Mathf.RoundToInt(value));
	}

	public void SetGameSpeed(float value)
	{
		// The same fraction goes to SGTime and is recorded in GameSettings.
		var scale = value / gameSpeed.maxValue;
		SGTime.GameSpeedScale = scale;
		GameSettings.SetGameSpeed(scale);
	}

	public void SetInvincibility(bool value)
	{
		GameSettings.SetInvincibility(value);
	}

	public void SetInfiniteEnergy(bool value)
	{
		GameSettings.SetInfiniteEnergy(value);
	}

	private void UpdatePanel()
    {
		UpdateInfoBox();
		
		// The warnings show exactly when the panel is locked; the game-setting controls below are
		// disabled in that same case.
		gameSettingsWarning1.enabled = gameSettingsWarning2.enabled = panelInaccessible;

		foreach (var b in difficultyButtons)
        {
			b.SetInteractable(!panelInaccessible);
		}
		invincibility.SetInteractable(!panelInaccessible);
		gameSpeed.SetInteractable(!panelInaccessible);
		infiniteEnergy.SetInteractable(!panelInaccessible);


		UpdateUnlockMissingAchievement();
	}

	private void UpdateInfoBox()
	{
		// Ignored while the screen is closed, since DeviceManager.ChangedSettings can also fire
		// then.
		if (IsOpen) infoBox.DisplayControlMode(controlMode, panelIndex);
	}

	public void UpdateGameSettingsView()
	{
		gameSettingsWarning1.enabled = gameSettingsWarning2.enabled = panelInaccessible;
		// Shown as GameSpeed * 20, which undoes SetGameSpeed when the slider's maxValue is 20: a
		// stored 0.5 becomes 10.
		gameSpeed.value = GameSettings.GameSpeed * 20f;
		invincibility.isOn = GameSettings.Invincibility;
		infiniteEnergy.isOn = GameSettings.InfiniteEnergy;
		int diff = GameSettings.Difficulty;
		for (int i = 0; i < difficultyButtons.Length; i++)
		{
			// Turns on only the toggle whose index equals the stored difficulty; a value outside
			// the range leaves all of them off.
			difficultyButtons[i].isOn = i == diff;
		}
	}

	public void UpdateUnlockMissingAchievement()
    {
		// Unlockable once the easy completion is recorded and either the hard or the normal
		// completion is not.
		bool unlockable = WorldState.Get(Achievements.CompleteGameEasy.Str()) && (!WorldState.Get(Achievements.CompleteGameHard.Str()) || !WorldState.Get(Achievements.CompleteGameNormal.Str()));
		// Clickable only when unlockable and the current panel is not locked; the alpha (1 or 0.5)
		// depends on unlockability alone.
		unlockMissingAchievement.SetInteractable(!panelInaccessible & unlockable);
		unlockMissingAchievement.GetComponent<CanvasGroup>().alpha = unlockable ? 1 : 0.5f;
	}

	public void UnlockMissingAchievement()
    {
		// Marks both remaining completions, sends the unlocked achievements on, then refreshes so
		// the button turns itself off.
		WorldState.Set(Achievements.CompleteGameNormal.Str(), true);
		WorldState.Set(Achievements.CompleteGameHard.Str(), true);
		SteamIntegration.SendUnlockedAchievementsToSteam();
		UpdateUnlockMissingAchievement();
	}

	public void UpdateUserSettingsView()
	{
		var c = UserSettingsData.ControllerType;
		foreach (var b in controllerButtons)
		{
			// Each controller toggle is matched by its GameObject name against the stored
			// controller type string.
			b.isOn = b.name == c;
		}

		controlMode.SetValue(UserSettingsData.ControlMode);
		cursorSize.value = UserSettingsData.CursorSize * cursorSize.maxValue;
		fpsLimiter.value = UserSettingsData.FPSLimit;
		fullscreen.isOn = UserSettingsData.Fullscreen;
		keyboardLayout.SetValue(UserSettingsData.KeyboardLayout);
		languages.SetValue(Loc.AllLanguages.IndexOf(UserSettingsData.Language));
		lensDistorsion.isOn = UserSettingsData.LensDistorsion;
		master.value = UserSettingsData.MasterVolume * master.maxValue;
		music.value = UserSettingsData.MusicVolume * music.maxValue;
		resolution.SetValue(UserSettingsData.Resolution);
		rumble.value = UserSettingsData.Rumble * rumble.maxValue;
		screenflash.value = UserSettingsData.ScreenFlash * screenflash.maxValue;
		screenshake.value = UserSettingsData.ScreenShake * screenshake.maxValue;
		sfx.value = UserSettingsData.SoundsVolume * sfx.maxValue;
		vsync.isOn = UserSettingsData.VSync;

		// Slider labels are refreshed last, after every slider value has been set.
		foreach (var s in sliderTexts) s.UpdateText();
	}
}
