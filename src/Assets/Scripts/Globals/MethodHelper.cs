using System;
using System.Reflection;
using UnityEngine;

public static class MethodHelper {

	/// <summary> string methodName </summary>
	public static object CallMethodNamed(object src, string methodName, object[] parameters = null)
	{
		var methodInfo = src.GetType().GetMethod(methodName);
		if (methodInfo == null) Debug.LogError("No methods " + methodName + " was found on " + src);

		return methodInfo.Invoke(src, parameters);
	}

    // Use string to name field
    public static object GetFieldValue(object src, string name)
	{
		var f = src.GetType().GetField(name);
		if (f == null) Debug.LogError("No field " + name + " was found on " + src);

		return f.GetValue(src);
	}

    // Use string to name "Property"
    public static object GetPropValue(object src, string name) {
		var p = src.GetType().GetProperty(name);
		if (p == null) Debug.LogError("No property " + name + " was found on " + src);
		return p.GetValue(src, null);
    }

    // Use string to name field, and provide the value to push to the object
    public static void SetFieldValue(object src, string name, object value)
	{
		var f = src.GetType().GetField(name);
		if (f == null) Debug.LogError("No field " + name + " was found on " + src);

		f.SetValue(src, value);
	}

    // Use string to name property, and provide the value to push to the object
    public static void SetPropValue(object src, string name, object value) {
		var p = src.GetType().GetProperty(name);
		if (p == null) Debug.LogError("No property " + name + " was found on " + src);
		p.SetValue(src, value);
    }

	/// <summary>
	/// Each action gets an equal 100 / n share of the roll; with 4 actions, slices are 25 wide and
	/// a roll of 60 runs actions[2].
	/// </summary>
	public static void RandomAction(params Action[] actions)
	{
		var percent = (100f / actions.Length);
		var currentPercent = Maths.Rand * 100f;
		var i = actions.Length - 1;

		while (i >= 0)
		{
			// Scanning from the top slice down means the first boundary the roll reaches picks the
			// action.
			if (currentPercent >= (percent * i))
			{
				actions[i].Invoke();
				return;
			}
			i--;
		}
		// The i = 0 check passes for any roll of zero or more, so this line runs only for a
		// negative roll.
		actions[0].Invoke();
	}
}
