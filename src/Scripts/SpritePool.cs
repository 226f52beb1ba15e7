/*
 * Caches sprites loaded from Resources in a dictionary keyed by bare file name, and uses the first
 * name given to the constructor as the default. Loads normally prepend the pool's base path.
 * Lookups by name log a message and return null when no entry exists. Lookups by index go through
 * the key enumeration order. An entry whose load failed stays in the pool as a null value, and
 * CheckNull reports it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UIElements;


public class SpritePool
{
    public Sprite Default
    {
	    // Throws if the constructor got no names, because the default name then stays null and is
	    // used as the key.
	    get => Icons[m_DefaultSpriteName];
    }
    public Dictionary<string, Sprite> Icons { get; private set; }

    private string m_DefaultSpriteName;
    private string m_FilePath;
    /// <summary>
    /// Builds a new list of keys on every access, so each indexed lookup copies all the keys.
    /// </summary>
    List<string> m_IdsInOrder
    {
        get
        {
            List<string> ids = new List<string>();
	        foreach (var t in Icons.Keys)
            {
                ids.Add(t);
            }
            return ids;
        }
    }

    public SpritePool(string path, params string[] fileNames)
	{
		m_FilePath = path;
		Icons = new Dictionary<string, Sprite>();
		Add(fileNames);
		if (fileNames != null && fileNames.Length != 0) m_DefaultSpriteName = fileNames[0];
	}
    public void Add(params string[] fileNames)
    {
        foreach (var fileName in fileNames)
        {
            // Assigning by key replaces an existing entry with the same name instead of throwing,
            // as Dictionary.Add would.
            Icons[fileName] = Resources.Load<Sprite>(m_FilePath + fileName);
        }
    }
    /// <summary>
    /// Add Sprite from wherever in the Resources directory
    /// </summary>
    /// <param name="overrideFilePath">toggle on to be able to load sprite from anywhere in the Resources directory</param>
    /// <param name="path"></param>
    /// <param name="fileNames"></param>
    public void Add(bool overrideFilePath, string path, params string[] fileNames)
    {
        foreach (var fileName in fileNames)
        {
            // Loads from the given path instead of the base path for these names only, and still
            // keys each entry on the bare file name.
            Icons[fileName] = Resources.Load<Sprite>(path + fileName);
        }
    }
    public void CheckNull()
    {
        foreach(KeyValuePair<string, Sprite> keyValuePair in Icons)
	    {
            if (keyValuePair.Value == null) Debug.Log($"Sprite {keyValuePair.Key} is missing (null) at {this.m_FilePath}");
	    }
    }
    public Sprite Get(string id)
    {
	    if(Icons.ContainsKey(id)) return Icons[id];
	    Debug.Log($"Sprite pool doesn't contains entry for id {id}");
	    return null;
    }
    /// <summary>
    /// Maps the index onto the current key enumeration order, and an index outside 0..Count-1
    /// throws from the list indexer.
    /// </summary>
    public Sprite Get(int index)
    {
	    return Get(m_IdsInOrder[index]);
    }
    public override string ToString()
    {
        var str = "Icons dictionnary is null";
        if (Icons != null)
        {
            str = "SpritePool:Icons contains:";
	        foreach (KeyValuePair<string, Sprite> t in Icons)
            {
                str += "\n" + t.Key + " = " + t.Value;
            }
            
        }
	    return str;
    }
}
