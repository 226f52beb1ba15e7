using System.IO;
using SY;
using TMPro;
using UnityEngine;
using Xunit;
using static Scene;

public class SaveTests : GameTest
{
	// The GameManager of the first scene (awake, its boot not started) with its GameBuilder's build settings.
	static void Game()
	{
		// Version 1.1. Saves below 0.5 count as incompatible, as slot 1's 0.4 does below.
		Manager(true, new BuildSettings { Version = 1.1f, OldestCompatibleVersion = 0.5f });
	}

	// A title screen save slot as SaveManager.CheckSaveState sees it: its "restored" label.
	static SaveSlot Slot(int i)
	{
		var restored = new GameObject("Restored").AddComponent<TextMeshProUGUI>();
		// CheckSaveState raises this to 1 for a slot it restores.
		restored.alpha = 0;
		return Add<SaveSlot>(Go(null, "SaveSlot" + i), "restored", restored);
	}

	string FilePath(int slot) => Path.Combine(DataFolder, SaveManager.GetFileName(slot));
	/// <summary>
	/// Returns 0 when the file holds no value.
	/// </summary>
	static int SavedXp(int slot) => ES3.Load(SaveManager.Id.XpTotal, SaveManager.GetFileName(slot), 0);

	[Fact]
	public void SavedSlotLoadsBackPlayerWorldAndSettings()
	{
		Game();
		SaveManager.CurrentSlot = 1;
		SaveManager.LoadSlot();
		PlayerState.SetCrystalized(false);
		GameSettings.SetDifficulty(2);
		PlayerState.SetXpTotal(120);
		PlayerState.SetCurrentLocation("Overworld");
		PlayerState.SetModule(Modules.IdolSlow, true);
		PlayerState.SetUniqueKey(KeyUse.Boss, true);
		PlayerState.SetMap(MapRegion.Beach, MapRegionState.Scanned);
		PlayerState.SetCurrency(Currency.Scarab, 3);
		PlayerState.SetStatsLevel(Stats.BoostSpeed, 2);
		PlayerState.SetGameStats(GameStatsId.Playtime, 42);
		WorldState.Set("OverworldStrongDoor3", true);
		// kept in the cache until stored
		Assert.Equal(0, SavedXp(1));
		// Passing true stores the file now, with no delay.
		SaveManager.StoreSaveFile(true);

		// a new game in another slot starts from defaults, nothing carried over
		SaveManager.CurrentSlot = 2;
		SaveManager.LoadSlot();
		Assert.Equal(0, PlayerState.XpTotal);
		Assert.False(PlayerState.UniqueKeys[KeyUse.Boss]);
		Assert.False(WorldState.Get("OverworldStrongDoor3"));

		SaveManager.CurrentSlot = 1;
		SaveManager.LoadSlot();
		Assert.False(PlayerState.Crystalized);
		Assert.Equal(120, PlayerState.XpTotal);
		Assert.Equal("Overworld", PlayerState.CurrLocation);
		Assert.True(PlayerState.Modules[Modules.IdolSlow]);
		Assert.True(PlayerState.UniqueKeys[KeyUse.Boss]);
		Assert.Equal(MapRegionState.Scanned, PlayerState.Map[MapRegion.Beach]);
		Assert.Equal(3, PlayerState.Currency[Currency.Scarab]);
		Assert.Equal(2, PlayerState.StatsLevel[Stats.BoostSpeed]);
		Assert.Equal(42, PlayerState.GameStats[GameStatsId.Playtime]);
		Assert.Equal(2, GameSettings.Difficulty);
		Assert.True(WorldState.Get("OverworldStrongDoor3"));
		// loading updates old saves (this door opened: second dungeon reached) and makes the backup
		Assert.True(WorldState.Get("Dungeon2Reached"));
		Assert.True(File.Exists(FilePath(1) + ".bac"));
	}

	[Fact]
	public void ChangeMadeSoonAfterAStoreIsStoredWhenTheDelayIsOver()
	{
		Game();
		SaveManager.CurrentSlot = 0;
		SaveManager.LoadSlot();
		PlayerState.Crystalized = false;
		PlayerState.SetXpTotal(10);
		SaveManager.StoreSaveFile(true);
		Assert.Equal(10, SavedXp(0));

		// what GameManager does each frame in game: store at most every 5 s
		PlayerState.SetXpTotal(5);
		// 60 frames after the forced store is still within the 5 s delay, so nothing is written.
		// The 300 frames after that pass the delay. The XP adds up: 10 + 5 = 15.
		Frames(60);
		SaveManager.StoreSaveFile(false);
		Assert.Equal(10, SavedXp(0));
		Frames(300);
		SaveManager.StoreSaveFile(false);
		Assert.Equal(15, SavedXp(0));
	}

	[Fact]
	public void NothingIsSavedWhileCrystalizedOrWithSavingOff()
	{
		Game();
		SaveManager.CurrentSlot = 0;
		SaveManager.LoadSlot();
		PlayerState.SetXpTotal(5);
		// A newly loaded slot starts crystalized, so this store writes nothing.
		SaveManager.StoreSaveFile(true);
		PlayerState.Crystalized = false;
		GameManager.Instance.saveGame = false;
		PlayerState.SetXpTotal(5);
		SaveManager.StoreSaveFile(true);
		Assert.Equal(0, SavedXp(0));
	}

	[Theory]
	[InlineData(1.0f, 0)] // saves older than 1.021 had no lowest difficulty: their difficulty is taken
	[InlineData(1.1f, 3)]
	public void LowestDifficultyOfOldSavesIsTheirDifficulty(float version, int lowest)
	{
		ES3.Save(SaveManager.Id.Version, version, SaveManager.GetFileName(0));
		ES3.Save(SaveManager.Id.Difficulty, 0, SaveManager.GetFileName(0));
		SaveManager.CurrentSlot = 0;
		SaveManager.LoadSlot();
		Assert.Equal(lowest, GameSettings.DifficultyLowestChosen);
	}

	[Fact]
	public void TitleRestoresBackupOfUnreadableSlotAndDeletesIncompatibleOne()
	{
		Game();
		var slots = new[] { Slot(0), Slot(1), Slot(2) };
		// slot 0 unreadable with a backup; slot 1 from a too old version; slot 2 unreadable, no backup
		ES3.Save(SaveManager.Id.XpTotal, 7, SaveManager.GetFileName(0));
		ES3.CreateBackup(SaveManager.GetFileName(0));
		// Broken text replaces the file, leaving only its backup with XP 7.
		File.WriteAllText(FilePath(0), "{ broken");
		ES3.Save(SaveManager.Id.Version, 0.4f, SaveManager.GetFileName(1));
		ES3.CreateBackup(SaveManager.GetFileName(1));
		File.WriteAllText(FilePath(2), "{ broken");

		SaveManager.CheckSaveState(slots);

		Assert.Equal(7, SavedXp(0));
		Assert.Equal(1, Get<TMP_Text>(slots[0], "restored").alpha);
		// Slot 1's file and its backup are removed. Slot 2 has no backup, so its file is deleted
		// and its label stays at 0.
		Assert.False(File.Exists(FilePath(1)) || File.Exists(FilePath(1) + ".bac") || File.Exists(FilePath(2)));
		Assert.Equal(0, Get<TMP_Text>(slots[2], "restored").alpha);
	}
}
