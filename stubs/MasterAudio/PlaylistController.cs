// Stand-in for DarkTonic MasterAudio's PlaylistController (music player object): holds its playlist, current clip, volume and pause state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		public static readonly List<PlaylistController> Instances = new List<PlaylistController>();

		AudioSource source;

		public static PlaylistController InstanceByName(string playlistControllerName)
		{
			Instances.RemoveAll(p => p == null);
			return Instances.Find(p => p.name == playlistControllerName);
		}

		public bool HasPlaylist => PlaylistName != null;
		public string PlaylistName { get; private set; }
		public string CurrentPlaylistClip { get; private set; }

		public AudioSource CurrentPlaylistSource
		{
			get
			{
				if (source == null) source = gameObject.AddComponent<AudioSource>();
				return source;
			}
		}

		void Awake() => Instances.Add(this);

		void OnDestroy() => Instances.Remove(this);

		public void StartPlaylist(string playlistName)
		{
			MasterAudio.Log.Add("StartPlaylist:" + playlistName);
			PlaylistName = playlistName;
		}

		public void TriggerPlaylistClip(string clipName)
		{
			MasterAudio.Log.Add("TriggerPlaylistClip:" + clipName);
			CurrentPlaylistClip = clipName;
			CurrentPlaylistSource.clip = new AudioClip { name = clipName };
			CurrentPlaylistSource.Play();
		}

		/// <summary>
		/// Only logs and calls back at once, leaving the volume unchanged; MasterAudio fades over
		/// fadeTime first.
		/// </summary>
		public void FadeToVolume(float targetVolume, float fadeTime, Action callback = null)
		{
			MasterAudio.Log.Add("FadePlaylistToVolume:" + targetVolume);
			callback?.Invoke();
		}

		/// <summary>
		/// Only logs, unlike MasterAudio, which pauses the playing clip.
		/// </summary>
		public void PausePlaylist()
		{
			MasterAudio.Log.Add("PausePlaylist");
		}

		public void UnpausePlaylist()
		{
			MasterAudio.Log.Add("UnpausePlaylist");
		}

		public void StopPlaylist()
		{
			MasterAudio.Log.Add("StopPlaylist");
			CurrentPlaylistClip = null;
			CurrentPlaylistSource.clip = null;
		}
	}
}
