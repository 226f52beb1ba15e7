using System;
using UnityEngine;
using UnityEngine.UI;

// Unique keys owned: one icon per key, named after its KeyUse
public class KeysUI : MonoBehaviour
{
    private Image[] icons;

    private void Awake()
    {
        icons = GetComponentsInChildren<Image>(true);
    }

    public void UpdateView()
    {
        foreach (var icon in icons)
        {
            // Images whose name isn't a KeyUse, such as a background, are left untouched.
            if (Enum.TryParse(icon.name, out KeyUse key))
                icon.enabled = PlayerState.UniqueKeys[key];
        }
    }
}
