// Stand-in for Facepunch.Steamworks' Steamworks.Data.Achievement: one achievement of the local stats file.
namespace Steamworks.Data
{
	public struct Achievement
	{
		readonly string name;

		public Achievement(string name) => this.name = name;

		public bool State => SteamClient.Achievements.Contains(name);

		public bool Trigger(bool apply = true)
		{
			if (!SteamClient.IsLoggedOn) return false;
			SteamClient.Achievements.Add(name);
			return !apply || SteamUserStats.StoreStats();
		}
	}
}
