/*
 * Checks that the language picked in the options translates the menu's texts at once and is kept
 * for a relaunch. It also checks that a first start takes the device's language when the game has
 * it, else English.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using Xunit;
using static Scene;

public class LocTests : GameTest
{
	static string Label(ScrollingSelection s) => Get<TMP_Text>(s, "label").text;

	[Fact]
	public void LanguageChosenInOptionsTranslatesTextsAndIsKept()
	{
		UserSettingsData.Language = "English";
		Boot();
		Assert.Equal("Control mode", ScriptLocalization.Menu_Options.ControlMode);

		// the options screen's language and control mode lists
		Options options = UIManager.Options;
		var languages = options.transform.Find("languages").GetComponent<ScrollingSelection>();
		var controlMode = options.transform.Find("controlMode").GetComponent<ScrollingSelection>();
		Assert.Equal("Manual", Label(controlMode));

		// Index 1 of the language list shows Français.
		languages.SetValue(1);
		options.SetLanguages(languages);

		Assert.Equal("Français", Label(languages));
		Assert.Equal("Mode de contrôle", ScriptLocalization.Menu_Options.ControlMode);
		Assert.Equal("Manuel", Label(controlMode));
		Assert.Equal("French", UserSettingsData.Language);

		// kept for the next start of the game: its loading message already reads in French
		Engine.Reset();
		// With the terms cleared, the relaunch loads the language table again from the stored
		// setting, so the preloader's message shows the kept choice.
		Set(typeof(LocalizationManager), "terms", null); // a new process: the language table loads anew
		Launch();
		Frames(3);
		Assert.Equal("Chargement du jeu...", Get<TMP_Text>(Object.FindObjectOfType<Preloader>(), "message").text);
	}

	[Theory]
	[InlineData(SystemLanguage.French, "French")]
	[InlineData(SystemLanguage.Unknown, "English")]
	public void FirstStartUsesTheDeviceLanguageIfTheGameHasIt(SystemLanguage device, string expected)
	{
		Application.systemLanguage = device;
		UserSettingsData.InitDefaultValue();
		Loc.Init();
		// The device language is set back to English right after Loc.Init, so later tests start
		// from English; the asserts read values Loc.Init has already set.
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal(expected, UserSettingsData.Language);
		Assert.Equal(expected, LocalizationManager.CurrentLanguage);
	}
}
