/*
 * Applies and saves display settings and lists the screen's resolutions once per size; Init
 * restores the saved ones and falls back to the current screen resolution.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ScreenManager
{
    private static Resolution[] resolutions;

    // Every resolution of the screen once (refresh rates left aside), smallest first
    public static Resolution[] Resolutions
    {
        get
        {
            // Built on first access and kept for the session.
            if (resolutions == null)
            {
                var list = new List<Resolution>();
                foreach (var r in Screen.resolutions)
                {
                    // Only the first entry of each width and height is kept, whatever its refresh
                    // rate.
                    if (!list.Exists(o => o.width == r.width && o.height == r.height))
                        list.Add(r);
                }
                resolutions = list.ToArray();
            }
            return resolutions;
        }
    }

    public static void Init()
    {
        var index = UserSettingsData.Resolution;
        // A saved index outside the list falls back to the screen's current size.
        if (index < 0 || index >= Resolutions.Length)
            index = CurrentResolutionIndex();

        SetVSync(UserSettingsData.VSync);
        SetFPSLimit(UserSettingsData.FPSLimit);
        SetResolution(index);
    }

    public static void SetResolution(int index)
    {
        // Out-of-range indexes are ignored and not saved; with an empty list, Init's fallback
        // index of -1 also ends here.
        if (index < 0 || index >= Resolutions.Length)
            return;
        UserSettingsData.Resolution = index;
        // Uses the saved fullscreen flag, so a SetFullscreen call made earlier decides the mode
        // used here.
        Screen.SetResolution(Resolutions[index].width, Resolutions[index].height, UserSettingsData.Fullscreen);
    }

    public static void SetFullscreen(bool value)
    {
        UserSettingsData.Fullscreen = value;
        Screen.fullScreen = value;
    }

    public static void SetVSync(bool value)
    {
        UserSettingsData.VSync = value;
        QualitySettings.vSyncCount = value ? 1 : 0;
    }

    public static void SetFPSLimit(int value)
    {
        UserSettingsData.FPSLimit = value;
        Application.targetFrameRate = value;
    }

    // The screen's own resolution, or the biggest one
    private static int CurrentResolutionIndex()
    {
        var current = Screen.currentResolution;
        for (int i = 0; i < Resolutions.Length; i++)
        {
            if (Resolutions[i].width == current.width && Resolutions[i].height == current.height)
                return i;
        }
        return Resolutions.Length - 1;
    }
}
