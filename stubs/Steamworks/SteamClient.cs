// Stand-in for Facepunch.Steamworks' SteamClient (the Steam sign-in service): signs in locally, no Steam needed.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Steamworks
{
	public static class SteamClient
	{
		public static bool IsLoggedOn { get; private set; }

		internal static HashSet<string> Achievements = new HashSet<string>();
		internal static string StatsFile => Path.Combine(Application.persistentDataPath, "steam_stats.json");

		/// <summary>
		/// Ignores appid and always succeeds; the real Init throws when Steam is not running.
		/// </summary>
		public static void Init(uint appid, bool asyncCallbacks = true)
		{
			IsLoggedOn = true;
			LoadStats();
		}

		public static void RunCallbacks() { }

		public static void Shutdown() => IsLoggedOn = false;

		internal static void LoadStats()
		{
			Achievements = File.Exists(StatsFile) ? JsonConvert.DeserializeObject<HashSet<string>>(File.ReadAllText(StatsFile)) : new HashSet<string>();
		}

		internal static void SaveStats()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(StatsFile));
			File.WriteAllText(StatsFile, JsonConvert.SerializeObject(Achievements));
		}
	}
}
