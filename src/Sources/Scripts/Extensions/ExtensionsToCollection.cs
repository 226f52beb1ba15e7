using System.Collections.Generic;
using UnityEngine;

/// <summary> Set of utils and extension methods related to Collections such as Arrays, Lists and Dictionnaries </summary>
public static class ExtensionsToCollection
{
    private static System.Random rng = new System.Random();

    #region Public static methods (Complex Read-Only)

    /// <summary> Safe Dictionary access, logging an error when the key is missing. </summary>
    ///
    /// <param name="dic">	The dictionnary checked. </param>
    /// <param name="id">	String Key. </param>
    ///
    /// <returns> The element from Dictionnnary Access, or the default value if the key is missing. </returns>
    public static U CheckAndGet<T, U>(this Dictionary<T, U> dic, T id)
    {
        // Two lookups, the check then the indexer; a missing key returns default(U) after logging.
        if (!dic.ContainsKey(id))
        {
            Debug.LogError("Dictionary " + dic + " do not have a key " + id);
            return default(U);
        }

        return dic[id];
    }

    /// <summary>	Find the element of an array whose name starts with the given name. Used with instantiated objects. </summary>
    ///
    /// <param name="name"> 	The name to look for. </param>
    /// <param name="array">	The array concerned. </param>
    ///
    /// <returns>	The first matching element, or the default value if none matches. </returns>
    public static T GetNamed<T>(this T[] array, string name)
    {
        foreach(T e in array)
        {
            // Prefix match on Str(), so "Enemy" matches both "Enemy(Clone)" and "EnemyBoss"; the
            // first element in array order wins.
            if(e.Str().StartsWith(name)) return e;
        }
        return default(T);
    }

    #endregion

    #region Public static methods (Simple Read-Only)

    /// <summary>	An Array[] extension method that concatenates the two arrays. </summary>
    ///
    /// <exception cref="ArgumentNullException">	Thrown when one or more required arguments are null. </exception>
    ///
    /// <param name="x">	The Array[] to process. </param>
    /// <param name="y">	The Array[] to append. </param>
    ///
    /// <returns>	An Array[]. </returns>
    public static T[] Concat<T>(this T[] x, T[] y)
    {
        if (x == null)
            throw new System.ArgumentNullException("x");
        if (y == null)
            throw new System.ArgumentNullException("y");
        int oldLen = x.Length;
        // Array.Resize copies x into a new array, and the result is returned; the caller's array
        // keeps its length. With an empty y the size doesn't change and x itself comes back.
        System.Array.Resize<T>(ref x, x.Length + y.Length);
        System.Array.Copy(y, 0, x, oldLen, y.Length);
        return x;
    }

    /// <summary>	A List<T extension method that adds the many described by elements. </summary>
    ///
    /// <param name="list">		   	 The list to act on. </param>
    /// <param name="elements">	 A variable-length parameters list containing elements. </param>
    public static void AddMany<T>(this List<T> list, params T[] elements)
    {
        list.AddRange(elements);
    }

    public static T GetRandom<T>(this IList<T> list)
    {
        // The upper bound is exclusive, giving 0..Count−1; an empty list ends up indexing 0 and
        // throws.
        return list[Random.Range(0, list.Count)];
    }

    public static void SetAllEnable(this MonoBehaviour[] array, bool enable)
    {
        // A null array is ignored, but a null element throws.
        if (array == null) return;
        for (int i = 0; i < array.Length; i++)
        {
            array[i].enabled = enable;
        }
    }
    public static void SetAllEnable(this SpriteRenderer[] array, bool enable)
    {
        if (array == null) return;
        for (int i = 0; i < array.Length; i++)
        {
            array[i].enabled = enable;
        }
    }

    #endregion
    #region Public static methods (Complex)

    /// <summary>	Randomizes the given list. </summary>
    ///
    /// <param name="list">	 The list. </param>
    public static void Randomize<T>(this IList<T> list)
    {
        // Fisher–Yates: each position from the end swaps with a random index at or before it, so
        // all orders are equally likely. Lists of 0 or 1 element are unchanged.
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>	Gets the doublon. </summary>
    ///
    /// <param name="list">	The list. </param>
    ///
    /// <returns>	The doublon. </returns>
    public static List<T> GetDoublon<T>(this IList<T> list)
    {
        List<T> listDoublon = new List<T>();
        // Compares every ordered pair, so an element is added once per other equal element:
        // [a,b,a] gives [a,a], and three equal entries give six. Cost grows with Count².
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (i != j && list[i].Str() == list[j].Str())
                {
                    listDoublon.Add(list[i]);
                }
            }
        }
        return listDoublon;
    }

    /// <summary> Log The Array content in the console. </summary>
    ///
    /// <param name="array">	  	The collection to log. </param>
    /// <param name="title">	  	(optional) The title. </param>
    /// <param name="logInConsole">	(optional) Enable Logging. </param>
    public static string Log<T>(this T[] array, string title = "", bool logInConsole = true)
    {
        string text = "";
        for (int i = 0; i < array.Length; i++)
        {
            // Inserting at text.Length appends.
            text = text.Insert(text.Length, "[" + array[i].Str() + "] ");
        }
        if (logInConsole)
            Debug.Log(title + " contains " + text);
        return title + " contains " + text;
    }

    /// <summary> Log The Dictionnary content in the console. </summary>
    ///
    /// <param name="dic">	  	The dic concerned. </param>
    /// <param name="title">	  	(optional) The title. </param>
    /// <param name="logInConsole">	(optional) Enable Logging. </param>
    /// <param name="multiline">	(optional) One line per entry. </param>

    public static string Log<K, V>(this Dictionary<K, V> dic, string title = "Dictionary", bool logInConsole = true, bool multiline = false)
    {
        string text = "";
        foreach (KeyValuePair<K, V> e in dic)
        {
            text += e.Key.Str() + " = ";
            // Values may be null and print as "Null"; Dictionary keys can't be null.
            text += e.Value != null ? e.Value.Str() : "Null";
            text += multiline ? "\n" : ", ";
        }
        text = title + (multiline ? "\n" : " contains: ") + text;
        if (logInConsole)
            Debug.Log(text);
        return text;
    }

    /// <summary> Log The List content in the console. </summary>
    ///
    /// <param name="list">	   		The list concerned. </param>
    /// <param name="title">	   	(optional) The title. </param>
    /// <param name="logInSGConsole">	(optional) Log in the in-game console instead of the Unity console. </param>
    public static string Log<T>(this List<T> list, string title = "", bool logInSGConsole = false)
    {
        string text = "";
        foreach (T t in list)
        {
            // Uses plain concatenation, not Str(); a null element prints as "[] ".
            text = text.Insert(text.Length, "[" + t + "] ");
        }
        if (logInSGConsole)
            SGDebug.LogInConsole(title + " contains " + text, false);
        else Debug.Log(title + " contains " + text);
            return title + " contains " + text;
    }

    /// <summary> Check if the given key is contained in a dictionnary, logging an error if not. </summary>
    ///
    /// <param name="dic">	The dictionnary checked. </param>
    /// <param name="id">	Key. </param>
    ///
    /// <returns>	True if the dictionnary contains the given key, false if not. </returns>
    public static bool DebugCheckKey<T,U>(this Dictionary<T,U> dic, T id)
    {
        if (!dic.ContainsKey(id))
        {
            Debug.LogError("Dictionary " + dic + " do not have a key " + id);
            return false;
        }
        return true;
    }

    #endregion
}
