using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using static Scene;

public class AudioTests : GameTest
{
	/// <summary>
	/// Counts exact log entries, written as "Method:argument".
	/// </summary>
	static int Count(string entry) => MasterAudio.Log.Count(e => e == entry);

	[Fact]
	public void GameSoundsAndMusicReachMasterAudioAtTheSettingsVolume()
	{
		var playlist = Scenes.Audio();

		// entering a biome starts its music after a short delay, then another clip replaces it
		Music.PlayBiome(Biome.Forest);
		// Twenty frames cover the delay before the biome's playlist starts.
		Frames(20);
		Assert.Equal(1, Count("StartPlaylist:" + Music.PlaylistId));
		Assert.Equal("Forest", playlist.CurrentPlaylistClip);
		Music.Play(Clips.TitleScreen);
		Assert.Equal("TitleScreen", playlist.CurrentPlaylistSource.clip.name);
		Music.Play(Clips.TitleScreen);
		// Asking again for the clip already playing triggers nothing new.
		Assert.Equal(1, Count("TriggerPlaylistClip:TitleScreen"));
		// a battle has its music, then the level's comes back
		Set(typeof(BiomeManager), "currentBiome", Biome.Forest);
		Music.PlayBattle(null);
		Assert.Equal("Boss1", playlist.CurrentPlaylistClip);
		Music.ResumeAfterBattle();
		Assert.Equal("TitleScreen", playlist.CurrentPlaylistClip);

		// a level's emitter plays its sound every 1 to 2 s
		var emitter = On(Add<SoundPlayer>(Go(null, "SoundPlayer"), "sound", "AmbientForest", "playAtRandomInterval", true, "interval", new Couple(1, 2)));
		// 130 frames at 60 per second is about 2.17 s, past the 2 s upper bound, so at least one
		// play.
		Frames(130);
		Assert.True(Count("PlaySound3DAtTransformAndForget:AmbientForest") >= 1);
		emitter.SetActive(false);
		Assert.Contains("StopAllOfSound:AmbientForest", MasterAudio.Log);
		// an emitter destroyed with its level plays no more
		emitter.SetActive(true);
		UnityEngine.Object.Destroy(emitter.gameObject);
		Frames();
		// The emitter's tween dies with its object, so no timer calls it after destruction.
		Assert.False(DG.Tweening.DOTween.IsTweening(Get<string>(emitter, "TweenId")));

		// volumes of the options, also for the scene's own audio sources
		var source = new GameObject("Waterfall").AddComponent<AudioSource>();
		source.volume = 0.5f;
		source.gameObject.AddComponent<AudioSourceVolumeUpdater>();
		UserSettingsData.MusicVolume = 0.5f;
		UserSettingsData.SoundsVolume = 0.8f;
		MasterVolume.SetSettingVolume(0.5f);
		// Music 0.5 times master 0.5 gives 0.25.
		Assert.Equal(0.25f, MasterAudio.PlaylistMasterVolume, 3);
		// Sounds 0.8 times master 0.5 gives 0.4.
		Assert.Equal(0.4f, MasterAudio.MasterVolumeLevel, 3);
		// The source's own 0.5 times sounds 0.8 times master 0.5 gives 0.2.
		Assert.Equal(0.2f, source.volume, 3);
		// a destroyed source is left alone
		UnityEngine.Object.Destroy(source.gameObject);
		Frames();
		Sounds.SetSettingVolume(1);
		// The destroyed source keeps its last volume and the update throws nothing.
		Assert.Equal(0.2f, source.volume, 3);
		Music.SetSettingVolume(1);
		// Music 1 times master 0.5 gives 0.5.
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume, 3);
	}

	[Fact]
	public void AmbientLoopsOfTheBiomePlayOnceAndStop()
	{
		Scenes.Audio();
		AmbientSfx.Init();
		AmbientSfx.Play(Biome.Snow);
		AmbientSfx.Play(Biome.Snow);
		// A second Play of the same biome starts nothing again.
		Assert.Equal(1, Count("PlaySound:AmbientSnowA"));
		Assert.True(MasterAudio.IsSoundGroupPlaying("AmbientSnowB"));
		Assert.False(MasterAudio.IsSoundGroupPlaying("AmbientCave"));
		AmbientSfx.StopAll();
		Assert.False(MasterAudio.IsSoundGroupPlaying("AmbientSnowA"));

		// the junkyard is silent once the final boss is beaten
		WorldState.State["FinalBossBeaten"] = true;
		AmbientSfx.Play(Biome.Junkyard);
		Assert.False(MasterAudio.IsSoundGroupPlaying("AmbientJunkyard"));
	}

	[Fact]
	public void TownMusicFollowsTheNpcsFreed()
	{
		var playlist = Scenes.Audio();
		// Playing another clip in between makes Town a new request, so its variant is picked
		// again.
		Music.Play(Clips.Overworld);
		Music.Play(Clips.Town);
		Assert.Equal("TownA", playlist.CurrentPlaylistClip);
		foreach (NpcIds npc in WorldState.ListNpcToFree) WorldState.State[npc.Str()] = true;
		for (int i = 1; i <= 8; i++) WorldState.State[WorldState.NpcTiny + i] = true;
		Music.Play(Clips.Overworld);
		Music.Play(Clips.Town);
		// With every NPC and eight tiny spirits freed, the last town variant plays.
		Assert.Equal("TownD", playlist.CurrentPlaylistClip);
	}
}
