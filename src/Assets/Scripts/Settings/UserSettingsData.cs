/*
 * Keeps every user setting in Unity PlayerPrefs under fixed string keys, with no fields or
 * caching, so each property get or set goes straight to PlayerPrefs. InitDefaultValue must run
 * before the properties are read, because an absent key makes PlayerPrefs return its own fallback
 * (0, 0f or an empty string); for example MasterVolume would read 0 instead of the default 1.
 * Booleans are stored as the ints 1 and 0. ShootAimAssist and ShootAutoFire are derived from the
 * stored ControlMode.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UserSettingsData
{
    /// <summary>
    /// These strings are the stored identifiers, so changing any of them, including the spelling of
    /// LensDistorsionId, leaves values saved under the old key unreadable and the setting falls
    /// back to its default.
    /// </summary>
    private const string ControlModeId = "ControlMode";
    private const string ControllerTypeId = "Controller Type";
    private const string CursorSizeId = "Cursor Size";
    private const string FPSLimitId = "FPSLimit";
    private const string FullscreenId = "Fullscreen";
    private const string KeyboardLayoutId = "Keyboard Layout";
    private const string LanguageId = "Language";
    private const string LensDistorsionId = "LensDistorsion";
    private const string MasterVolumeId = "Master Volume";
    private const string MusicVolumeId = "Music Volume";
    private const string ResolutionId = "Resolution";
    private const string RumbleId = "Rumble";
    private const string ScreenFlashId = "Screen Flash";
    private const string ScreenShakeId = "Screen Shake";
    private const string SoundsVolumeId = "Sounds Volume";
    private const string StarterScreenSeenId = "StarterScreen Seen";
    private const string VSyncId = "VSync";
    private const string CustomControlsId = "CustomControls";
    
    /// <summary>
    /// Each block writes only when HasKey is false, so repeated calls never overwrite a value the
    /// user already chose, and the blocks can run in any order because no key depends on another.
    /// </summary>
    public static void InitDefaultValue()
    {
        if (!PlayerPrefs.HasKey(ControlModeId))
        {
            PlayerPrefs.SetInt(ControlModeId, 0);
        }

        if (!PlayerPrefs.HasKey(ControllerTypeId))
        {
            PlayerPrefs.SetString(ControllerTypeId, "");
        }

        if (!PlayerPrefs.HasKey(CursorSizeId))
        {
            PlayerPrefs.SetFloat(CursorSizeId, 0.65f);
        }

        if (!PlayerPrefs.HasKey(CustomControlsId))
        {
            PlayerPrefs.SetString(CustomControlsId, "");
        }

        if (!PlayerPrefs.HasKey(FullscreenId))
        {
            PlayerPrefs.SetInt(FullscreenId, 1);
        }

        if (!PlayerPrefs.HasKey(FPSLimitId))
        {
            PlayerPrefs.SetInt(FPSLimitId, 60);
        }

        if (!PlayerPrefs.HasKey(KeyboardLayoutId))
        {
            // The default layout is 1 only when the system language is French at first
            // initialization, otherwise 0; later changes to the system language do not update the
            // stored value.
            PlayerPrefs.SetInt(KeyboardLayoutId, Application.systemLanguage == SystemLanguage.French ? 1 : 0);
        }

        if (!PlayerPrefs.HasKey(LanguageId))
        {
            // Whatever string Loc.TryUseDeviceLanguage returns is stored once as the language and
            // is not recomputed on later runs.
            PlayerPrefs.SetString(LanguageId, Loc.TryUseDeviceLanguage());
        }

        if (!PlayerPrefs.HasKey(LensDistorsionId))
        {
            PlayerPrefs.SetInt(LensDistorsionId, 1);
        }

        if (!PlayerPrefs.HasKey(MasterVolumeId))
        {
            PlayerPrefs.SetFloat(MasterVolumeId, 1);
        }

        if (!PlayerPrefs.HasKey(MusicVolumeId))
        {
            PlayerPrefs.SetFloat(MusicVolumeId, 1);
        }

        if (!PlayerPrefs.HasKey(ResolutionId))
        {
            PlayerPrefs.SetInt(ResolutionId, -1);
        }

        if (!PlayerPrefs.HasKey(RumbleId))
        {
            PlayerPrefs.SetFloat(RumbleId, 1);
        }

        if (!PlayerPrefs.HasKey(ScreenFlashId))
        {
            PlayerPrefs.SetFloat(ScreenFlashId, 1);
        }

        if (!PlayerPrefs.HasKey(ScreenShakeId))
        {
            PlayerPrefs.SetFloat(ScreenShakeId, 1);
        }

        if (!PlayerPrefs.HasKey(SoundsVolumeId))
        {
            PlayerPrefs.SetFloat(SoundsVolumeId, 1);
        }
        
        if (!PlayerPrefs.HasKey(StarterScreenSeenId))
        {
            PlayerPrefs.SetInt(StarterScreenSeenId, 0);
        }

        if (!PlayerPrefs.HasKey(VSyncId))
        {
            PlayerPrefs.SetInt(VSyncId, 0);
        }
    }

    public static int ControlMode
    {
        // The raw int is returned without a range check; callers decide what each value means, as
        // the two derived flags at the end do for 1 and 2.
        get => PlayerPrefs.GetInt(ControlModeId);
        set => PlayerPrefs.SetInt(ControlModeId, value);
    }
    public static string CustomControls
    {
        get => PlayerPrefs.GetString(CustomControlsId);
        set => PlayerPrefs.SetString(CustomControlsId, value);
    }
    public static string ControllerType
    {
        get => PlayerPrefs.GetString(ControllerTypeId);
        set => PlayerPrefs.SetString(ControllerTypeId, value);
    }
    public static float CursorSize
    {
        get => PlayerPrefs.GetFloat(CursorSizeId);
        set => PlayerPrefs.SetFloat(CursorSizeId, value);
    }
    public static bool Fullscreen
    {
        // Only exactly 1 reads as true, so any other stored int, such as 2 or -1, reads as false;
        // the setter only ever writes 1 or 0.
        get => PlayerPrefs.GetInt(FullscreenId) == 1;
        set => PlayerPrefs.SetInt(FullscreenId, value ? 1 : 0);
    }
    public static int FPSLimit
    {
        get => PlayerPrefs.GetInt(FPSLimitId);
        set => PlayerPrefs.SetInt(FPSLimitId, value);
    }
    public static int KeyboardLayout
    {
        get => PlayerPrefs.GetInt(KeyboardLayoutId);
        set => PlayerPrefs.SetInt(KeyboardLayoutId, value);
    }
    public static string Language
    {
        get => PlayerPrefs.GetString(LanguageId);
        set => PlayerPrefs.SetString(LanguageId, value);
    }
    public static bool LensDistorsion
    {
        get => PlayerPrefs.GetInt(LensDistorsionId) == 1;
        set => PlayerPrefs.SetInt(LensDistorsionId, value ? 1 : 0);
    }
    public static float MasterVolume
    {
        // Float settings are neither clamped nor validated here, so a setter stores any value
        // given, such as 1.5 or a negative number, and the getter returns it unchanged.
        get => PlayerPrefs.GetFloat(MasterVolumeId);
        set => PlayerPrefs.SetFloat(MasterVolumeId, value);
    }
    public static float MusicVolume
    {
        get => PlayerPrefs.GetFloat(MusicVolumeId);
        set => PlayerPrefs.SetFloat(MusicVolumeId, value);
    }
    public static int Resolution
    {
        get => PlayerPrefs.GetInt(ResolutionId);
        set => PlayerPrefs.SetInt(ResolutionId, value);
    }
    public static float Rumble
    {
        get => PlayerPrefs.GetFloat(RumbleId);
        set => PlayerPrefs.SetFloat(RumbleId, value);
    }
    public static float SoundsVolume
    {
        get => PlayerPrefs.GetFloat(SoundsVolumeId);
        set => PlayerPrefs.SetFloat(SoundsVolumeId, value);
    }
    public static float ScreenFlash
    {
        get => PlayerPrefs.GetFloat(ScreenFlashId);
        set => PlayerPrefs.SetFloat(ScreenFlashId, value);
    }
    public static float ScreenShake
    {
        get => PlayerPrefs.GetFloat(ScreenShakeId);
        set => PlayerPrefs.SetFloat(ScreenShakeId, value);
    }
    public static bool StarterScreenSeen
    {
        get => PlayerPrefs.GetInt(StarterScreenSeenId) == 1;
        set => PlayerPrefs.SetInt(StarterScreenSeenId, value ? 1 : 0);
    }
    public static bool VSync
    {
        get => PlayerPrefs.GetInt(VSyncId) == 1;
        set => PlayerPrefs.SetInt(VSyncId, value ? 1 : 0);
    }

    /// <summary>
    /// Both flags come from the one ControlMode int, so they cannot both be true: 1 gives aim
    /// assist only, 2 gives auto fire only, and 0 or any other value turns both off.
    /// </summary>
    public static bool ShootAimAssist => UserSettingsData.ControlMode == 1;
    public static bool ShootAutoFire => UserSettingsData.ControlMode == 2;
}
