using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using Xunit;

public class LocTests : GameTest
{
	static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

	// A scrolling selection of the options screen, with its label.
	static ScrollingSelection Selection(bool localized, params string[] options)
	{
		var go = new GameObject("Selection");
		go.SetActive(false);
		var selection = go.AddComponent<ScrollingSelection>();
		Set(selection, "label", go.AddComponent<TextMeshProUGUI>());
		selection.SetOptions(localized, options);
		return selection;
	}

	static string Label(ScrollingSelection s) => ((TMP_Text)typeof(ScrollingSelection).GetField("label", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s)).text;

	[Fact]
	public void LanguageChosenInOptionsTranslatesTextsAndIsKept()
	{
		UserSettingsData.Language = "English";
		Loc.Init();
		Assert.Equal("Control mode", ScriptLocalization.Menu_Options.ControlMode);

		// the options screen's language list and control mode list
		var languages = Selection(false, Loc.LanguagesDisplay);
		var controlMode = Selection(true, "Menu/Options/ControlModeManual", "Menu/Options/ControlModeAimAssist", "Menu/Options/ControlModeAutoFire");
		var optionsGo = new GameObject("Options");
		optionsGo.SetActive(false);
		var options = optionsGo.AddComponent<Options>();
		Set(options, "controlMode", controlMode);
		Assert.Equal("Manual", Label(controlMode));

		languages.SetValue(1);
		options.SetLanguages(languages);

		Assert.Equal("Français", Label(languages));
		Assert.Equal("Mode de contrôle", ScriptLocalization.Menu_Options.ControlMode);
		Assert.Equal("Manuel", Label(controlMode));
		Assert.Equal("French", UserSettingsData.Language);

		// kept for the next start of the game
		Engine.Reset();
		LocalizationManager.CurrentLanguage = "English";
		Loc.Init();
		Assert.Equal("Mode de contrôle", Loc.Get("Menu/Options/ControlMode"));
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
