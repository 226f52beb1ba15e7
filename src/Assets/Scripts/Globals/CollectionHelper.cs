/*
 * Builds dictionaries whose values all start at default(U), keyed by a given array, by every value
 * of an enum, or by running indices with or without a string prefix; two checks report whether a
 * type is a closed Dictionary or List.
 */
using System.Collections.Generic;

public static class CollectionHelper
{
	public static bool IsDictionary<T>()
	{
		var t = typeof(T);
		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);
	}

	public static bool IsList<T>()
	{
		var t = typeof(T);
		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
	}

	public static Dictionary<T, U> Default<T, U>(T[] keysId)
	{
		var dic = new Dictionary<T, U>();

		// The indexer is used, so a repeated key overwrites instead of throwing.
		foreach (var key in keysId) dic[key] = default(U);

		return dic;
	}

	public static Dictionary<T, U> DefaultEnum<T, U>()
	{
		var dic = new Dictionary<T, U>();
		var values = EnumHelper.ToArray<T>();

		foreach (T value in values) dic[value] = default(U);

		return dic;
	}

	public static Dictionary<string, U> Default<T, U>(string idPrefix, int length)
	{
		var dic = new Dictionary<string, U>();

		for (int i = 0; i < length; i++) dic.Add(idPrefix + i, default(U));

		return dic;
	}

	public static Dictionary<int, U> Default<T, U>(int length)
	{
		var dic = new Dictionary<int, U>();

		for (int i = 0; i < length; i++) dic.Add(i, default(U));

		return dic;
	}
}
