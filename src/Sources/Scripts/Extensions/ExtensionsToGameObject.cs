using System.Collections.Generic;
using UnityEngine;

/// <summary> Set of utils and extension methods related to GameObjects </summary>
public static class ExtensionsToGameObject
{
    #region Public static methods (Complex Read-Only)

    /// <summary> Get the first component of type T in the object or its children whose GameObject has the given name. </summary>
    ///
    /// <param name="go">		   	The root of the search. </param>
    /// <param name="name">		   	The exact name of the GameObject holding the component. </param>
    /// <param name="includeInactive">	(optional) Also look in inactive children. </param>
    ///
    /// <returns> The component, or null if none matches. </returns>
    public static T GetComponentNamed<T>(this GameObject go, string name, bool includeInactive = false) where T : Component
    {
        // GetComponentsInChildren also checks the object itself, so it can be the match. The
        // comparison is exact and case sensitive.
        foreach (T c in go.GetComponentsInChildren<T>(includeInactive))
        {
            if (c.gameObject.name == name) return c;
        }
        return null;
    }

    /// <summary> Get all the components of type T in the object or its children whose GameObject has the given name. </summary>
    public static List<T> GetComponentsNamed<T>(this GameObject go, string name, bool includeInactive = false) where T : Component
    {
        return go.GetComponentsWhere<T>(n => n == name, includeInactive);
    }

    /// <summary> Get the first component of type T in the object or its children whose GameObject name starts with the given name. </summary>
    public static T GetComponentNameStartWith<T>(this GameObject go, string name, bool includeInactive = false) where T : Component
    {
        foreach (T c in go.GetComponentsInChildren<T>(includeInactive))
        {
            // An empty name matches every object, so the first component found is returned.
            if (c.gameObject.name.StartsWith(name)) return c;
        }
        return null;
    }

    /// <summary> Get all the components of type T in the object or its children whose GameObject name starts with the given name. </summary>
    public static List<T> GetComponentsNameStartWith<T>(this GameObject go, string name, bool includeInactive = false) where T : Component
    {
        return go.GetComponentsWhere<T>(n => n.StartsWith(name), includeInactive);
    }

    /// <summary> Get all the components of type T in the object or its children whose GameObject name contains the given string. </summary>
    public static List<T> GetComponentsNameContain<T>(this GameObject go, string name, bool includeInactive = false) where T : Component
    {
        // An empty string is contained in every name, so every component found is returned.
        return go.GetComponentsWhere<T>(n => n.Contains(name), includeInactive);
    }

    #endregion
    #region Public static methods (Simple)

    /// <summary> Sets the layer of a GameObject, and of all its children if asked. </summary>
    ///
    /// <param name="go">	  		The GameObject. </param>
    /// <param name="layer">		The layer. </param>
    /// <param name="withChildren">	(optional) Also set the layer of every child. </param>
    public static void SetLayer(this GameObject go, TypeSafe.Layer layer, bool withChildren = false)
    {
        if (!withChildren)
        {
            go.layer = (int)layer;
            return;
        }
        // true includes inactive children, so the object itself and every descendant get the
        // layer.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = (int)layer;
        }
    }

    /// <summary> Sets the tag of a GameObject. </summary>
    public static void SetTag(this GameObject go, string tag)
    {
        // Unity throws if the tag is not defined in the tag manager.
        go.tag = tag;
    }

    #endregion
    #region Private static methods

    /// <summary>
    /// Shared by the list getters. When nothing matches it returns an empty list, never null.
    /// </summary>
    private static List<T> GetComponentsWhere<T>(this GameObject go, System.Func<string, bool> nameMatch, bool includeInactive) where T : Component
    {
        List<T> list = new List<T>();
        foreach (T c in go.GetComponentsInChildren<T>(includeInactive))
        {
            if (nameMatch(c.gameObject.name)) list.Add(c);
        }
        return list;
    }

    #endregion
}
