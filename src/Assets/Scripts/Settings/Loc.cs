/*
 * Wraps the I2 Localization manager: it lists languages by their own names for display, translates
 * terms, and picks the startup language from the saved setting, then the device language, then
 * English.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public static class Loc
{
    private const string DefaultLanguage = "English";

    // Language names as each language writes its own
    private static readonly Dictionary<string, string> NativeNames = new Dictionary<string, string>
    {
        { "English", "English" },
        { "French", "Français" },
    };

    public static List<string> AllLanguages => LocalizationManager.GetAllLanguages();

    public static string[] LanguagesDisplay
    {
        get
        {
            var languages = AllLanguages;
            var display = new string[languages.Count];
            for (int i = 0; i < languages.Count; i++)
                display[i] = NativeNames.TryGetValue(languages[i], out var name) ? name : languages[i];
            return display;
        }
    }

    public static void Init()
    {
        var language = UserSettingsData.Language;
        // A saved language that is not in the game's list falls back to the device language.
        if (!AllLanguages.Contains(language))
            language = TryUseDeviceLanguage();
        SetLanguage(language);
    }

    public static string Get(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0) =>
        LocalizationManager.GetTranslation(term, fixForRTL, maxLineLengthForRTL);

    public static void SetLanguage(string language)
    {
        // Updates the library and the saved setting together.
        LocalizationManager.CurrentLanguage = language;
        UserSettingsData.Language = language;
    }

    // Device language if the game has it, English otherwise
    public static string TryUseDeviceLanguage()
    {
        var device = Application.systemLanguage.ToString();
        foreach (var language in AllLanguages)
        {
            // The prefix rule lets a device language match a game language that has the same name
            // followed by a space and a variant.
            if (language == device || language.StartsWith(device + " "))
                return language;
        }
        return DefaultLanguage;
    }
}
