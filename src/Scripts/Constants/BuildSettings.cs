/*
 * Serializable build configuration holding version numbers, a demo flag, the target store and a
 * debug flag that the editor always forces on.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildSettings
{
    public bool DebugMode
    {
        get
        {
            // Force debug mode in editor
            if (Application.isEditor)
                return true;
            else
                return debugMode;
        }
    }
    public float Version, OldestCompatibleVersion = 0.5f;
    [SerializeField]
    bool debugMode;
    public bool IsDemoVersion;
    public GameStore GameStore;
}
