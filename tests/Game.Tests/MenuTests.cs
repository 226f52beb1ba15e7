using System;
using System.IO;
using System.Linq;
using SY;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scene;

// Jobs 2, 4, 6, 23, 24: title and save slots, options, pause/inventory/map/HUD, cutscenes and credits, debug tool.
public class MenuTests : GameTest
{
	/// <summary>
	/// Reads a slot's named button field, such as confirmDeletion or confirmCreation.
	/// </summary>
	static SGButton Button(SaveSlot slot, string name) => Get<SGButton>(slot, name);

	static void Select(Component c) => EventSystem.current.SetSelectedGameObject(c.gameObject);

	[Fact]
	public void UsedSlotContinuesAndDeletingASlotRemovesItsFile()
	{
		Boot();
		SaveUsedSlots();
		// Slot 1's file holds game speed 0.75, which must come back as Time.timeScale when the
		// slot continues.
		ES3.Save(SaveManager.Id.GameSpeed, .75f, SaveManager.GetFileName(1)); // slot 1 is played at game speed 0.75
		// Play, as in the empty-slot test.
		EventSystem.current.Submit();
		SaveSlot[] slots = UIManager.TitleMenu.ButtonSaveSlots;
		// Delete slot 2: the action opens the confirmation, cancel keeps the file, confirm removes it
		Select(slots[2]);
		Press(PlayerInputs.Controls.Menu.DeleteSave);
		Assert.True(SaveSlot.SlotDeletionOpen);
		EventSystem.current.Submit(); // cancel is selected
		Assert.False(SaveSlot.SlotDeletionOpen);
		Assert.True(File.Exists(Path.Combine(DataFolder, "Slot2.es3")));
		// The confirmation is reopened, and this time confirm is selected in place of the default
		// cancel.
		Press(PlayerInputs.Controls.Menu.DeleteSave);
		Select(Button(slots[2], "confirmDeletion"));
		EventSystem.current.Submit();
		Assert.False(File.Exists(Path.Combine(DataFolder, "Slot2.es3")));
		// An empty slot has nothing to delete
		Press(PlayerInputs.Controls.Menu.DeleteSave);
		Assert.False(SaveSlot.SlotDeletionOpen);
		// Slot 1 continues the game at once, without the difficulty pop-up or the intro
		Select(slots[1]);
		EventSystem.current.Submit();
		Frames(120);
		Assert.False(UIManager.PopUpDifficulty.IsOpen);
		Assert.False(CutsceneIntro.IsRunning);
		Assert.Equal(GameState.Game, GameManager.State);
		Assert.Equal(1, SaveManager.CurrentSlot);
		Assert.Equal(.75f, Time.timeScale);
	}

	[Fact]
	public void EmptySlotAsksTheDifficultyThenCreatesTheSaveAndPlaysTheIntro()
	{
		Boot();
		Assert.Same(UIManager.TitleMenu, UIManager.CurrentScreen);
		EventSystem.current.Submit(); // Play
		EventSystem.current.Submit(); // slot 0 is empty: creation asked
		Assert.True(SaveSlot.SlotCreationOpen);
		Select(Button(UIManager.TitleMenu.ButtonSaveSlots[0], "confirmCreation"));
		EventSystem.current.Submit();
		Frames(60);
		Assert.True(UIManager.PopUpDifficulty.IsOpen);
		Select(UIManager.PopUpDifficulty.Selectables[2]);
		EventSystem.current.Submit();
		Frames(120);
		Assert.Equal(2, GameSettings.Difficulty);
		Assert.True(CutsceneIntro.IsRunning);
		Assert.Equal(GameState.Intro, GameManager.State);
		Frames(80, 0.5f);
		// The intro hands over to the game, which stores the new save
		Assert.False(CutsceneIntro.IsRunning);
		Assert.Equal(GameState.Game, GameManager.State);
		Assert.Equal(2, ES3.Load("Difficulty", "Slot0.es3", -1));
		// Its two messages read, the ship breaks its crystal in the cave by tilting it with Move, and is in play
		ReadMessages(2);
		Frames(60);
		Assert.False(Player.Instance.Active);
		// Eight alternating left/right tilts of 10 frames each break the crystal.
		for (int i = 0; i < 8; i++)
		{
			PlayerInputs.Controls.Gameplay.Move.SetValue(i % 2 == 0 ? Vector2.left : Vector2.right);
			Frames(10);
		}
		PlayerInputs.Controls.Gameplay.Move.SetValue(Vector2.zero);
		Assert.False(PlayerState.Crystalized);
		Assert.Contains(DarkTonic.MasterAudio.MasterAudio.Log, l => l.EndsWith("ImpactCrystal")); // the crystal's damage fx, found by its tag
		Assert.True(Player.Instance.Active);
		Assert.Equal("Cave", LocationManager.Current.Id);
	}

	[Fact]
	public void PauseInventoryAndMapScreensPauseTheGame()
	{
		InGame();
		Press(PlayerInputs.Controls.Menu.Pause);
		Assert.True(UIManager.PauseMenu.IsOpen);
		Assert.True(PauseManager.IsPaused);
		// Pausing stops game time; closing the menu must bring the scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UIManager.HUD.gameObject.activeSelf);
		Press(PlayerInputs.Controls.Menu.Escape);
		Assert.False(UIManager.PauseMenu.IsOpen);
		Assert.False(PauseManager.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(UIManager.HUD.gameObject.activeSelf);
		// The map only opens once the player has one
		Press(PlayerInputs.Controls.Gameplay.Map);
		Assert.False(UIManager.Map.IsOpen);
		PlayerState.Map[MapRegion.Green] = MapRegionState.Unlocked;
		Press(PlayerInputs.Controls.Gameplay.Map);
		Assert.True(UIManager.Map.IsOpen);
		// A scan (the explorer's) scans the unlocked regions, the map's images only show it
		UIManager.Map.ScanMap();
		Assert.Equal(MapRegionState.Scanned, PlayerState.Map[MapRegion.Green]);
		Assert.True(UIManager.Map.IsLockingInput); // while its region is revealed
		Frames(100);
		Press(PlayerInputs.Controls.Menu.Cancel);
		Assert.False(UIManager.Map.IsOpen);
		Assert.False(PauseManager.IsPaused);
		// The inventory shows the stats levels and energy of the player
		PlayerState.StatsLevel[Stats.FireRate] = 2;
		PlayerState.StatsLevel[Stats.Energy] = 3;
		Press(PlayerInputs.Controls.Gameplay.Inventory);
		Assert.True(PauseManager.IsPaused);
		Assert.True(PauseManager.IsPaused);
		StatsView fireRate = UIManager.Inventory.GetComponentsInChildren<StatsView>().First(v => v.Id == Stats.FireRate);
		// Fire rate level 2 lights exactly the first two crystals of its line.
		Assert.Equal(new[] { true, true, false }, fireRate.StatsCrystal.Take(3).Select(c => c.Crystal.enabled));
		// Energy 3 shows as three images named "Energy".
		Assert.Equal(3, UIManager.Inventory.GetComponentInChildren<ItemUI>().GetComponentsInChildren<Image>().Count(i => i.name == "Energy"));
		Press(PlayerInputs.Controls.Gameplay.Inventory);
		Assert.False(UIManager.Inventory.IsOpen);
		Assert.False(PauseManager.IsPaused);
		// The HUD follows the currency and the ship's hp
		PlayerState.SetCurrency(Currency.Scarab, 3);
		Assert.Equal("3", UIManager.HUD.ItemViewHud.CurrenciesView[Currency.Scarab].GetComponentInChildren<TMPro.TMP_Text>().text);
		PlayerState.SetStatsPoint(2);
		Assert.Equal("2", UIManager.HUD.XpViewHud.transform.Find("StatsPointsText").GetComponent<TMPro.TMP_Text>().text);
		// After one point of damage and a frame, the HUD shows HpMax crystals, and HpCurr of them
		// are fully opaque.
		Player.Instance.Destroyable.GetDamaged(1, "", default, true);
		Frames();
		Image[] crystals = UIManager.HUD.HpView.GetComponentsInChildren<Image>(true);
		Assert.Equal(Player.Instance.Destroyable.HpMax, crystals.Count(c => c.gameObject.activeSelf));
		Assert.Equal(Player.Instance.Destroyable.HpCurr, crystals.Count(c => c.color.a == 1f));
	}

	[Theory, InlineData(true), InlineData(false)]
	public void DebugActionsWorkOnlyInADebugBuild(bool debug)
	{
		InGame(debug);
		var actions = PlayerInputs.Controls.Debug;
		bool god = DebugTool.GodModOn;
		Press(actions.GodMode);
		// God mode toggles only in a debug build. The second press brings it back to where it
		// started.
		Assert.Equal(god != debug, DebugTool.GodModOn);
		Press(actions.GodMode);
		Assert.Equal(god, DebugTool.GodModOn);
		int points = PlayerState.StatsPoints, scarabs = PlayerState.Currency[Currency.Scarab];
		Press(actions.IncreaseXp);
		Assert.Equal(points + (debug ? 1 : 0), PlayerState.StatsPoints);
		Assert.Equal(scarabs + (debug ? 1 : 0), PlayerState.Currency[Currency.Scarab]);
		Press(actions.CheckpointNext);
		// In a debug build the ship jumps to the next checkpoint at (5, 7); otherwise it stays at
		// the origin.
		Assert.Equal(debug ? new Vector3(5, 7) : Vector3.zero, Player.Position);
		// Paused, the debug actions wait
		Press(PlayerInputs.Controls.Menu.Pause);
		Press(actions.IncreaseXp);
		Assert.Equal(points + (debug ? 1 : 0), PlayerState.StatsPoints);
	}

	static T Option<T>(string name) where T : Component => UIManager.Options.transform.Find(name).GetComponent<T>();

	[Fact]
	public void OptionsControlsApplyAndStoreTheSettings()
	{
		Boot();
		Select(UIManager.TitleMenu.GetComponentsInChildren<SGButton>()[1]);
		EventSystem.current.Submit();
		Assert.True(UIManager.Options.IsOpen);
		// Tabs: RightPanel scrolls the panels to the next one
		Press(PlayerInputs.Controls.Menu.RightPanel);
		Frames(30);
		// One RightPanel press scrolls the panels to x = -700 within 30 frames.
		Assert.Equal(-700f, Get<Transform>(UIManager.Options, "panelsScroller").localPosition.x);
		// Sliders: master and music reach the playlist's volume
		Select(Option<SGSlider>("master"));
		// One step left takes master from 1 to 0.95. Ten steps take music to 0.5. The playlist
		// volume is their product: 0.95 × 0.5 = 0.475.
		EventSystem.current.Move(MoveDirection.Left);
		Select(Option<SGSlider>("music"));
		for (int i = 0; i < 10; i++) EventSystem.current.Move(MoveDirection.Left);
		Assert.Equal(0.95f, UserSettingsData.MasterVolume, 3);
		Assert.Equal(0.5f, UserSettingsData.MusicVolume, 3);
		Assert.Equal(0.475f, DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume, 3);
		// Toggle: fullscreen
		Select(Option<SGToggle>("fullscreen"));
		EventSystem.current.Submit();
		Assert.False(Screen.fullScreen);
		Assert.False(UserSettingsData.Fullscreen);
		// Scrolling selections with Menu Right/Left: resolution and language
		Select(Option<ScrollingSelection>("resolution"));
		int resolution = UserSettingsData.Resolution;
		Press(PlayerInputs.Controls.Menu.Left);
		// Left wraps over the three resolutions, so index r goes to (r + 2) % 3; for example, 0
		// becomes 2.
		Assert.Equal((resolution + 2) % 3, UserSettingsData.Resolution);
		Assert.Equal(ScreenManager.Resolutions[UserSettingsData.Resolution].width, Screen.width);
		Select(Option<ScrollingSelection>("languages"));
		string language = UserSettingsData.Language;
		Press(PlayerInputs.Controls.Menu.Right);
		Assert.NotEqual(language, UserSettingsData.Language);
		Assert.Equal(UserSettingsData.Language, I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Equal(Loc.LanguagesDisplay[Option<ScrollingSelection>("languages").Value], Option<ScrollingSelection>("languages").GetComponentInChildren<TMPro.TMP_Text>().text);
		// Closing goes back to the title; the settings are kept for the next launch
		Press(PlayerInputs.Controls.Menu.Cancel);
		Assert.False(UIManager.Options.IsOpen);
		Assert.True(UIManager.TitleMenu.IsOpen);
		// Written out before the reset so that the next Boot reads the settings back.
		PlayerPrefs.Save();
		Engine.Reset();
		Boot();
		Assert.Equal(0.95f, UserSettingsData.MasterVolume, 3);
		Assert.False(Screen.fullScreen);
		// The language is set back so later tests start from the one they expect.
		Loc.SetLanguage(language);
	}

	[Fact]
	public void InGameOptionsSetDifficultyAndAccessibility()
	{
		InGame();
		// Invincibility is forced off so that the toggle below turns it on.
		GameSettings.SetInvincibility(false);
		Press(PlayerInputs.Controls.Menu.Pause);
		Select(UIManager.PauseMenu.GetComponentsInChildren<SGButton>()[1]);
		EventSystem.current.Submit();
		Assert.True(UIManager.Options.IsOpen);
		Select(Option<SGToggle>("Hard"));
		EventSystem.current.Submit();
		Select(Option<SGToggle>("invincibility"));
		EventSystem.current.Submit();
		Assert.True(GameSettings.Invincibility);
		Press(PlayerInputs.Controls.Menu.Cancel);
		// Hard gives difficulty 2, checked once the options have closed back to the pause menu.
		Assert.Equal(2, GameSettings.Difficulty);
		Assert.True(UIManager.PauseMenu.IsOpen);
	}

	// Reads the text messages out, as the player does
	static void ReadMessages(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Frames(60, 0.5f);
			Assert.True(UIManager.TextMessage.IsOpen);
			Press(PlayerInputs.Controls.Menu.Submit);
		}
	}

	[Fact]
	public void EndingRollsTheCreditsAndTrueEndingErasesTheSave()
	{
		// Static handlers are cleared so that earlier tests' subscribers do not run here.
		EndingCutscene.Ended = null;
		Credits.Ended = null;
		InGame();
		// The ending's place and the credits, as the town scene holds them
		GameObject ending = Go(null, "Ending", typeof(EndingCutscene), typeof(TrueEndingCutscene));
		// A radius of 3 around (50, 0); placing the ship on that point puts it inside.
		Set(ending.GetComponent<EndingCutscene>(), "radius", 3f);
		ending.transform.position = new Vector3(50, 0);
		Scenes.Wire(ending.GetComponent<TrueEndingCutscene>());
		GameObject credits = Go(null, "Credits", typeof(RectTransform), typeof(CanvasGroup));
		// The credits scroll from 0 to 100 at a speed of 10.
		Set(Scenes.Wire(credits.AddComponent<Credits>()), "positions", new Couple(0, 100), "scrollingSpeed", 10f);
		ending.SetActive(true);
		credits.SetActive(true);
		// The dungeon flag is set, but the ending must still wait until the ship comes within the
		// radius.
		WorldState.Set(Ids.Dungeon5Destroyed, true);
		Frames();
		Assert.False(EndingCutscene.IsRunning);
		// The player comes close: the ending plays its steps, then the credits roll and end on two messages
		Player.Instance.transform.position = ending.transform.position;
		Frames();
		Assert.True(EndingCutscene.IsRunning);
		Assert.False(Player.Instance.Active);
		Frames(90, 0.5f);
		Assert.True(credits.activeSelf);
		Assert.False(WorldState.Get(Ids.CreditSeen));
		ReadMessages(2);
		Frames(10, 0.5f);
		Assert.True(WorldState.Get(Ids.CreditSeen));
		Assert.False(EndingCutscene.IsRunning);
		Assert.False(credits.activeSelf);
		Assert.True(Player.Instance.Active);
		// The true ending: three lines, to white, then the save is erased and the game quits
		Assert.True(File.Exists(Path.Combine(DataFolder, SaveManager.CurrentFile)));
		TrueEndingCutscene.Instance.Begin();
		ReadMessages(3);
		Frames(80, 0.5f);
		Assert.False(File.Exists(Path.Combine(DataFolder, SaveManager.CurrentFile)));
		Assert.True(Application.QuitRequested);
	}
}
