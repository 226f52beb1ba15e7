using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Steamworks.Data;
using UnityEngine;
using Xunit;
using static Scene;

public class AchievementTests : GameTest
{
	// The Steam objects of the global objects, started as GameManager does for the Steam store.
	static void Steam()
	{
		// SteamAPI and SteamIntegration share one object, and the game id field is set before Init
		// reads it.
		var steam = Add<SteamAPI>(Go(null, "SteamAPI", typeof(SteamIntegration)), "gameId", 1234u);
		On(steam).Init();
	}

	// The sleeping tree of the overworld, the mouth it opens, and the camera that shakes.
	static NpcTree Tree()
	{
		Cam();
		var mouth = On(Add<Transition>(Go(null, "NpcTreeMouth"), "dontPlaySmokePoof", true));
		return On(Add<NpcTree>(Go(null, "NpcTree", typeof(Animator)), "mouthTransition", mouth, "particleWakeUp", new GameObject("WakeUp").AddComponent<ParticleSystem>()));
	}

	/// <summary>
	/// Reads the state Steam holds, apart from the world state, so a test can check each store on
	/// its own.
	/// </summary>
	static bool OnSteam(Achievements a) => new Achievement(a.Str()).State;

	[Fact]
	public void WakingTheTreeUnlocksItsAchievementOnSteam()
	{
		Steam();
		var tree = Tree();
		// A frame first lets the tree and the Steam objects finish starting before the unlock.
		Frames();
		tree.Unlock();
		// The unlock reaches Steam and its stats file only after a frame.
		Frames();
		Assert.True(OnSteam(Achievements.WakeUpTree));
		Assert.True(WorldState.Get(Achievements.WakeUpTree.Str()));
		// The data folder is new for each test, so this file holds only what this test wrote.
		Assert.Contains("WakeUpTree", File.ReadAllText(Path.Combine(Application.persistentDataPath, "steam_stats.json")));
	}

	[Fact]
	public void SevenHouseJarsBrokenInOneLifeUnlockTheirAchievement()
	{
		Steam();
		// what each destroyed jar (a Destroyable with this achievement linked) reports; a respawn starts the count again
		var restored = typeof(SteamIntegration).GetMethod("OnPlayerRestored", BindingFlags.Instance | BindingFlags.NonPublic);
		System.Action respawn = () => restored.Invoke(SteamIntegration.Instance, null); // what Player.Restored calls on it
		respawn();
		// Six, then the respawn clears the count.
		for (int i = 0; i < 6; i++) SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		respawn();
		SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		// Seven jars broken in all, but only one since the last respawn.
		Assert.False(OnSteam(Achievements.DestroyHouseJars));
		for (int i = 0; i < 6; i++) SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		// One plus six makes seven in the same life.
		Assert.True(OnSteam(Achievements.DestroyHouseJars));
	}

	[Fact]
	public void AchievementsOfTheSaveReachSteamWhenItIsLoaded()
	{
		Steam();
		// unlocked while Steam was away: kept in the save's world state only
		ES3.Save(SaveManager.Id.WorldState, new Dictionary<string, bool> { [Achievements.WakeUpTree.Str()] = true }, SaveManager.GetFileName(0));
		SaveManager.CurrentSlot = 0;
		SaveManager.LoadSlot();
		Assert.True(OnSteam(Achievements.WakeUpTree));
		// Only achievements in the loaded world state reach Steam.
		Assert.False(OnSteam(Achievements.TheEnd));
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	public void FinishingTheGameUnlocksUpToTheEasiestDifficultyPlayed(int easiest, bool hard)
	{
		Steam();
		// Starts above both values set below, so the lowest chosen ends as the smaller of easiest
		// and 2.
		GameSettings.DifficultyLowestChosen = 3;
		GameSettings.SetDifficulty(easiest);
		// The game ends on 2 in both cases, so the result follows the lowest chosen, not the
		// current difficulty.
		GameSettings.SetDifficulty(2);
		SteamIntegration.CheckGameCompleted();
		// Easy unlocks either way; Normal and Hard unlock only when nothing below 2 was chosen.
		Assert.True(OnSteam(Achievements.CompleteGameEasy));
		Assert.Equal(hard, OnSteam(Achievements.CompleteGameNormal));
		Assert.Equal(hard, OnSteam(Achievements.CompleteGameHard));
	}
}
