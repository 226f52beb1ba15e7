/// <summary>
/// Formats seconds as whole hours and minutes, e.g. 3725 gives "1h 2m".
/// </summary>
public static class TimeHelper
{
	public static string HMFromSec(float sec)
	{
		var hour = (int)(sec / 3600f);
		var min = (int)(sec / 60f % 60f);
		return hour.ToString() + "h " + min.ToString() + "m";
	}
}
