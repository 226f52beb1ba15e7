// Stand-in for DarkTonic MasterAudio's MasterAudio (audio device): records what plays, stops and fades, and holds the volumes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		static MasterAudio instance;

		// Stand-in only: the sound groups that exist (the host registers the game's Sfx names), what was done, what plays.
		public static readonly HashSet<string> SoundGroups = new HashSet<string>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<SoundGroupVariation> Playing = new List<SoundGroupVariation>();
		public static readonly Dictionary<string, float> GroupVolumes = new Dictionary<string, float>();
		public static readonly Dictionary<string, float> BusVolumes = new Dictionary<string, float>();

		public static void RegisterGroups(IEnumerable<string> names) => SoundGroups.UnionWith(names);

		public static MasterAudio Instance => instance;
		public static bool SoundsReady => instance != null;
		public static float MasterVolumeLevel { get; set; } = 1;
		public static float PlaylistMasterVolume { get; set; } = 1;

		// a new device starts with nothing playing
		void Awake()
		{
			instance = this;
			Playing.Clear();
		}

		public static bool SoundGroupExists(string soundGroupName) => SoundGroups.Contains(soundGroupName);

		public static bool IsSoundGroupPlaying(string sType) => Playing.Exists(v => v.GroupName == sType);

		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null)
		{
			// Only records the call and adds a playing entry here; volume, pitch, delay and
			// variation are ignored and no audio plays.
			return Play(sType, "PlaySound");
		}

		public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1)
		{
			return Play(sType, "PlaySound3DFollowTransform");
		}

		public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null)
		{
			if (!SoundGroupExists(sType)) return false;
			Log.Add("PlaySound3DAtTransformAndForget:" + sType);
			return true;
		}

		static PlaySoundResult Play(string sType, string how)
		{
			if (!SoundGroupExists(sType)) return null;
			Log.Add(how + ":" + sType);
			var variation = new SoundGroupVariation(sType);
			Playing.Add(variation);
			return new PlaySoundResult(variation);
		}

		public static void StopAllOfSound(string sType)
		{
			Log.Add("StopAllOfSound:" + sType);
			Playing.RemoveAll(v => v.GroupName == sType);
		}

		public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime, Action completionCallback = null, bool willStopAfterFade = false)
		{
			// Unlike MasterAudio, which fades over fadeTime, this stub sets the new volume at once
			// and calls completionCallback right away.
			Log.Add("FadeSoundGroupToVolume:" + sType + ":" + newVolume);
			GroupVolumes[sType] = newVolume;
			completionCallback?.Invoke();
			if (willStopAfterFade) Playing.RemoveAll(v => v.GroupName == sType);
		}

		public static void SetGroupVolume(string sType, float volumeLevel) => GroupVolumes[sType] = volumeLevel;

		/// <summary>
		/// Only logged in this stub; no pitch changes.
		/// </summary>
		public static void GlideSoundGroupByPitch(string sType, float pitchAddition, float glideTime) => Log.Add("GlideSoundGroupByPitch:" + sType + ":" + pitchAddition);

		public static void ChangeVariationPitch(string sType, bool changeAllVariations, string variationName, float pitch) => Log.Add("ChangeVariationPitch:" + sType + ":" + pitch);

		public static void SetBusVolumeByName(string busName, float newVolume) => BusVolumes[busName] = newVolume;

		public static void ChangeBusPitch(string busName, float pitch) => Log.Add("ChangeBusPitch:" + busName + ":" + pitch);

		public static void StartPlaylist(string playlistControllerName, string playlistName) => PlaylistController.InstanceByName(playlistControllerName)?.StartPlaylist(playlistName);

		public static void TriggerPlaylistClip(string playlistControllerName, string clipName) => PlaylistController.InstanceByName(playlistControllerName)?.TriggerPlaylistClip(clipName);

		public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime) => PlaylistController.InstanceByName(playlistControllerName)?.FadeToVolume(targetVolume, fadeTime);
	}
}
