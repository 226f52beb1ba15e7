/*
 * String helpers for display text: capitalising, vowel checks and stretching, hour-minute
 * durations, English day ordinals and thousands-separated numbers.
 */
using UnityEngine;

public static class TextHelper
{
	static char[] vowelList = new char[]{ 'a', 'e', 'i', 'o', 'u', 'y'};

	public static string FirstToUpper(string str) =>
		str == null ? null :
		str.Length > 1 ? char.ToUpper(str[0]) + str.Substring(1) :
		str.ToUpper();


	public static char GetHead(string str) => str.Substring(0, 1).ToCharArray()[0];

	/// <summary>
	/// Gives whole hours plus the leftover whole minutes, e.g. 3725 seconds gives 1h 2m.
	/// </summary>
	public static string HMFromSec(float sec)
	{
		var hour = (int)(sec / 3600f);
		var min = (int)(sec / 60f % 60f);
		return hour.ToString() + "h " + min.ToString() + "m";
	}

	public static bool IsVowel(char c)
	{
		var lower = char.ToLower(c);
		foreach (var v in vowelList) { if (v == lower) return true; }

		return false;
	}

	/// <summary>
	/// Each vowel is kept once and then repeated a count drawn from Random.Range(min, max), which
	/// excludes max for ints; with randomizeCase each repeat gets its own coin-flipped case.
	/// </summary>
	public static string StretchVowels(string word, int min, int max, bool randomizeCase)
	{
		string cWord = "";
		var array = word;

		for (int i = 0; i < array.Length; i++)
		{
			var c = array[i];
			cWord += c.ToString();

			if (IsVowel(c))
			{
				for (int j = 0, count = Random.Range(min, max); j < count; j++)
				{
					cWord += randomizeCase ? Maths.FlipCoin ? c.Str().ToUpper() : c.Str().ToLower() : c.Str();
				}
			}
		}

		return cWord;
	}

	public static bool StartWithVowel(string word) => IsVowel(GetHead(word));

	/// <summary>
	/// Days 11 to 20 always take th; otherwise the last digit picks st, nd or rd, e.g. 22 gives
	/// 22nd and 12 gives 12th.
	/// </summary>
	public static string USDayDate(int day)
	{
		if (day < 10 || day > 20)
		{
			if (day.Str().EndsWith("1")) return day + "st";
			else if (day.Str().EndsWith("2")) return day + "nd";
			else if (day.Str().EndsWith("3")) return day + "rd";
		}

		return day + "th";
	}

	public static string USNumber(float value) =>
		value.ToString("n0");
}
