// Stand-in for Facepunch.Steamworks' SteamUserStats: achievements kept in a local JSON file instead of Steam's servers.
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool StoreStats()
		{
			if (!SteamClient.IsLoggedOn) return false;
			SteamClient.SaveStats();
			return true;
		}

		public static bool ResetAll(bool includeAchievements)
		{
			if (!SteamClient.IsLoggedOn) return false;
			if (includeAchievements) SteamClient.Achievements.Clear();
			return true;
		}

		public static bool RequestCurrentStats()
		{
			if (!SteamClient.IsLoggedOn) return false;
			SteamClient.LoadStats();
			return true;
		}
	}
}
