using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Steamworks;
using Steamworks.Data;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

	// The Steam object of the global objects, started as GameManager does for the Steam store.
	static void Steam()
	{
		WorldState.State = new(WorldState.Default);
		PlayerState.GameStats = PlayerState.GameStatsDefault;
		var go = new GameObject("SteamAPI");
		go.SetActive(false);
		Set(go.AddComponent<SteamAPI>(), "gameId", 1234u);
		go.AddComponent<SteamIntegration>();
		go.SetActive(true);
		SteamAPI.Instance.Init();
	}

	// The sleeping tree of the overworld and the mouth it opens.
	static NpcTree Tree()
	{
		var cam = new GameObject("CameraManager");
		cam.SetActive(false);
		new GameObject("Camera").AddComponent<Camera>().transform.SetParent(cam.transform);
		cam.AddComponent<CameraManager>();
		cam.SetActive(true);
		var go = new GameObject("NpcTree");
		go.SetActive(false);
		go.AddComponent<Animator>();
		var tree = go.AddComponent<NpcTree>();
		var mouth = new GameObject("NpcTreeMouth");
		mouth.SetActive(false);
		var transition = mouth.AddComponent<Transition>();
		transition.sfxUnlock = "";
		Set(transition, "dontPlaySmokePoof", true);
		mouth.SetActive(true);
		Set(tree, "mouthTransition", transition);
		Set(tree, "particlesSleep", new ParticleSystem[0]);
		Set(tree, "particleWakeUp", new GameObject("WakeUp").AddComponent<ParticleSystem>());
		go.SetActive(true);
		return tree;
	}

	[Fact]
	public void WakingTheTreeUnlocksItsAchievementOnSteam()
	{
		Steam();
		var tree = Tree();
		Frames();
		tree.Unlock();
		Frames();
		Assert.True(OnSteam(Achievements.WakeUpTree));
		Assert.True(WorldState.Get(Achievements.WakeUpTree.Str()));
		Assert.Contains("WakeUpTree", File.ReadAllText(Path.Combine(Application.persistentDataPath, "steam_stats.json")));
	}

	static bool OnSteam(Achievements a) => new Achievement(a.Str()).State;

	[Fact]
	public void SevenHouseJarsBrokenInOneLifeUnlockTheirAchievement()
	{
		Steam();
		// what each destroyed jar (Destroyable with its achievement linked) reports; a respawn starts the count again
		var respawn = (System.Action)typeof(Player).GetField("Restored", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		respawn();
		for (int i = 0; i < 6; i++) SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		respawn();
		SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		Assert.False(OnSteam(Achievements.DestroyHouseJars));
		for (int i = 0; i < 6; i++) SteamIntegration.CheckDestroyableDestroyed(Achievements.DestroyHouseJars.Str());
		Assert.True(OnSteam(Achievements.DestroyHouseJars));
		Assert.True(WorldState.Get(Achievements.DestroyHouseJars.Str()));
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
		Assert.False(OnSteam(Achievements.TheEnd));
	}

	[Theory]
	[InlineData(0, new[] { Achievements.CompleteGameEasy })]
	[InlineData(2, new[] { Achievements.CompleteGameEasy, Achievements.CompleteGameNormal, Achievements.CompleteGameHard })]
	public void FinishingTheGameUnlocksUpToTheEasiestDifficultyPlayed(int lowest, Achievements[] expected)
	{
		Steam();
		GameSettings.DifficultyLowestChosen = 3;
		GameSettings.SetDifficulty(2);
		GameSettings.SetDifficulty(lowest);
		GameSettings.SetDifficulty(2);
		SteamIntegration.CheckGameCompleted();
		foreach (Achievements a in new[] { Achievements.CompleteGameEasy, Achievements.CompleteGameNormal, Achievements.CompleteGameHard })
			Assert.Equal(System.Array.IndexOf(expected, a) >= 0, OnSteam(a));
	}
}
