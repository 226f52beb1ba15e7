using SY;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	// The GameManager of the first scene, with the build settings of its GameBuilder asset.
	static void Game(float version = 1.1f)
	{
		var go = new GameObject("GameManager");
		go.SetActive(false);
		var gm = go.AddComponent<GameManager>();
		var builder = ScriptableObject.CreateInstance<GameBuilder>();
		Set(builder, "buildSettings", new BuildSettings { Version = version, OldestCompatibleVersion = 0.5f });
		Set(gm, "gameBuilder", builder);
		gm.enabled = false; // awake, without starting the boot
		go.SetActive(true);
	}

	static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

	// A title screen save slot, as SaveManager.CheckSaveState sees it (its "restored" label).
	static SaveSlot Slot(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var slot = go.AddComponent<SaveSlot>();
		var restored = new GameObject("Restored").AddComponent<TextMeshProUGUI>();
		restored.alpha = 0;
		Set(slot, "restored", restored);
		return slot;
	}

	string FilePath(int slot) => Path.Combine(DataFolder, SaveManager.GetFileName(slot));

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
		Assert.DoesNotContain("XpTotal", File.ReadAllText(FilePath(1)));
		SaveManager.StoreSaveFile(true);

		PlayerState.XpTotal = 0;
		PlayerState.CurrLocation = "Cave";
		PlayerState.Modules[Modules.IdolSlow] = false;
		PlayerState.UniqueKeys[KeyUse.Boss] = false;
		GameSettings.Difficulty = 1;
		WorldState.State = new(WorldState.Default);
		PlayerState.Map = PlayerState.MapDefault;
		PlayerState.Currency = PlayerState.CurrencyDefault;
		PlayerState.StatsLevel = PlayerState.StatsLevelDefault;
		PlayerState.GameStats = PlayerState.GameStatsDefault;
		SaveManager.LoadSlot();

		Assert.False(PlayerState.Crystalized);
		Assert.Equal(120, PlayerState.XpTotal);
		Assert.Equal("Overworld", PlayerState.CurrLocation);
		Assert.True(PlayerState.Modules[Modules.IdolSlow]);
		Assert.True(PlayerState.UniqueKeys[KeyUse.Boss]);
		Assert.Equal(2, GameSettings.Difficulty);
		Assert.Equal(MapRegionState.Scanned, PlayerState.Map[MapRegion.Beach]);
		Assert.Equal(3, PlayerState.Currency[Currency.Scarab]);
		Assert.Equal(2, PlayerState.StatsLevel[Stats.BoostSpeed]);
		Assert.Equal(42, PlayerState.GameStats[GameStatsId.Playtime]);
		Assert.True(WorldState.Get("OverworldStrongDoor3"));
		// loading updates old saves: the door opened means the second dungeon was reached
		Assert.True(WorldState.Get("Dungeon2Reached"));
		// loading also makes the backup
		Assert.True(File.Exists(FilePath(1) + ".bac"));

		// a new game in another slot starts from defaults, nothing carried over
		SaveManager.CurrentSlot = 2;
		SaveManager.LoadSlot();
		Assert.Equal(0, PlayerState.XpTotal);
		Assert.False(PlayerState.UniqueKeys[KeyUse.Boss]);
		Assert.False(WorldState.Get("OverworldStrongDoor3"));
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
		Assert.Equal(10, ES3.Load(SaveManager.Id.XpTotal, SaveManager.GetFileName(0), 0));

		// what GameManager does each frame in game: store at most every 5 s
		PlayerState.SetXpTotal(5);
		Frames(60);
		SaveManager.StoreSaveFile(false);
		Assert.Equal(10, ES3.Load(SaveManager.Id.XpTotal, SaveManager.GetFileName(0), 0));
		Frames(300);
		SaveManager.StoreSaveFile(false);
		Assert.Equal(15, ES3.Load(SaveManager.Id.XpTotal, SaveManager.GetFileName(0), 0));
	}

	[Theory]
	[InlineData(1.0f, 0)] // saves older than 1.021 had no lowest difficulty: the current one is taken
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
	public void NothingIsSavedWhileCrystalizedOrWithSavingOff()
	{
		Game();
		SaveManager.CurrentSlot = 0;
		SaveManager.LoadSlot();
		PlayerState.Crystalized = true;
		PlayerState.SetXpTotal(5);
		SaveManager.StoreSaveFile(true);
		Assert.DoesNotContain("XpTotal", File.ReadAllText(FilePath(0)));

		PlayerState.Crystalized = false;
		GameManager.Instance.saveGame = false;
		PlayerState.SetXpTotal(5);
		SaveManager.StoreSaveFile(true);
		Assert.DoesNotContain("XpTotal", File.ReadAllText(FilePath(0)));
	}

	[Fact]
	public void TitleRestoresBackupOfUnreadableSlotAndDeletesIncompatibleOne()
	{
		Game();
		var slots = new[] { Slot("SaveSlot0"), Slot("SaveSlot1"), Slot("SaveSlot2") };
		// slot 0 unreadable, with a backup; slot 1 from a too old version; slot 2 unreadable, no backup
		ES3.Save(SaveManager.Id.XpTotal, 7, SaveManager.GetFileName(0));
		ES3.CreateBackup(SaveManager.GetFileName(0));
		File.WriteAllText(FilePath(0), "{ broken");
		ES3.Save(SaveManager.Id.Version, 0.4f, SaveManager.GetFileName(1));
		ES3.CreateBackup(SaveManager.GetFileName(1));
		File.WriteAllText(FilePath(2), "{ broken");

		SaveManager.CheckSaveState(slots);

		Assert.Equal(7, ES3.Load(SaveManager.Id.XpTotal, SaveManager.GetFileName(0), 0));
		Assert.Equal(1, GetRestored(slots[0]));
		Assert.False(File.Exists(FilePath(1)));
		Assert.False(File.Exists(FilePath(1) + ".bac"));
		Assert.False(File.Exists(FilePath(2)));
		Assert.Equal(0, GetRestored(slots[2]));
	}

	static float GetRestored(SaveSlot slot) =>
		((TMP_Text)typeof(SaveSlot).GetField("restored", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slot)).alpha;
}
