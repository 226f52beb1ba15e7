/*
 * Generic helpers for an enum type T that read its values through Enum.GetValues, which returns
 * them in ascending order of underlying value; GetAt and Rand both index into that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class EnumHelper
{
	public static T[] ToArray<T>() =>
	(T[])Enum.GetValues(typeof(T));

	public static List<string> ToStringList<T>(bool sortAtoZ = false, bool addEmptySlot = false)
	{

		var list = new List<string>();
		if (addEmptySlot) list.Add("");

		foreach (var value in Enum.GetValues(typeof(T))) list.Add(value.ToString());

		if (sortAtoZ) return list.OrderBy(s => s).ToList();
		else return list;
	}

	public static T GetAt<T>(int index) => (T)Enum.GetValues(typeof(T)).GetValue(index);

	public static T Rand<T>()
	{
		var values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(new Random().Next(values.Length));
	}
}
