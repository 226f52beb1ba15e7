using I2.Loc;
using TMPro;
using UnityEngine;
using Xunit;
using static Scene;

public class LocTests : GameTest
{
	// A scrolling selection of the options screen, with its label.
	static ScrollingSelection Selection(bool localized, params string[] options)
	{
		var s = Add<ScrollingSelection>(Go(null, "Selection"), "label", new GameObject("Label").AddComponent<TextMeshProUGUI>());
		s.SetOptions(localized, options);
		return s;
	}

	static string Label(ScrollingSelection s) => Get<TMP_Text>(s, "label").text;

	[Fact]
	public void LanguageChosenInOptionsTranslatesTextsAndIsKept()
	{
		UserSettingsData.Language = "English";
		Loc.Init();
		Assert.Equal("Control mode", ScriptLocalization.Menu_Options.ControlMode);

		// the options screen's language and control mode lists
		var languages = Selection(false, Loc.LanguagesDisplay);
		var controlMode = Selection(true, "Menu/Options/ControlModeManual", "Menu/Options/ControlModeAimAssist");
		var options = Add<Options>(Go(null, "Options"), "controlMode", controlMode);
		Assert.Equal("Manual", Label(controlMode));

		languages.SetValue(1);
		options.SetLanguages(languages);

		Assert.Equal("Français", Label(languages));
		Assert.Equal("Mode de contrôle", ScriptLocalization.Menu_Options.ControlMode);
		Assert.Equal("Manuel", Label(controlMode));
		Assert.Equal("French", UserSettingsData.Language);

		// kept for the next start of the game: its loading message already reads in French
		Engine.Reset();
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
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal(expected, UserSettingsData.Language);
		Assert.Equal(expected, LocalizationManager.CurrentLanguage);
	}
}
