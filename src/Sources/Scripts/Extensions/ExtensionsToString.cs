using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary> Set of utils and extension methods related to strings </summary>
public static class ExtensionsToString
{
    #region Public static methods (Simple Read-Only)

    /// <summary> The last characters of a string. </summary>
    ///
    /// <param name="str">		The string. </param>
    /// <param name="count">	(optional) How many characters. </param>
    public static string GetLastChars(this string str, int count = 1)
    {
        // A count at or above the length gives the whole string. A negative count makes Substring
        // throw.
        return count >= str.Length ? str : str.Substring(str.Length - count);
    }

    /// <summary> The camel case words spaced (e.g. "FollowRandom" gives "Follow Random"). </summary>
    public static string CamelSpace(this string str)
    {
        // Splits only where a capital follows a lowercase letter or digit: "Level2Boss" gives
        // "Level2 Boss", "HTTPServer" stays whole.
        return Regex.Replace(str, "(?<=[a-z0-9])([A-Z])", " $1");
    }

    public static string FirstToUpper(this string str)
    {
        return TextHelper.FirstToUpper(str);
    }

    /// <summary> The value of the enum T with this name (case ignored), or its default value (logging an error) if there is none. </summary>
    public static T ToEnum<T>(this string str)
    {
        // Enum.TryParse also accepts numeric strings, including values the enum does not define.
        if (Enum.TryParse(typeof(T), str, true, out object value))
            return (T)value;
        Debug.LogError("Enum " + typeof(T).Name + " has no value " + str);
        return default(T);
    }

    /// <summary> The localized text of this key in the given category. </summary>
    public static string Loc(this string key, string category)
    {
        // Key "Sword" in category "Items" looks up "Items/Sword".
        return global::Loc.Get(category + "/" + key);
    }

    #endregion
}
