using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Scene;

public class BootTests : GameTest
{
	// Boots as the player's launch does: the first scene loads, frames run.
	static void Boot()
	{
		Launch();
		Frames(30);
	}

	[Fact]
	public void FirstRunOpensTheStarterScreenAndPassingItLeadsToTheTitle()
	{
		Boot();
		Assert.Same(UIManager.StarterScreen, UIManager.CurrentScreen);
		Assert.True(UIManager.StarterScreen.IsOpen);
		Assert.False(UIManager.TitleMenu.IsOpen);

		// The player reads the texts (the OK button only comes after them), confirms, then picks a controller type in the pop-up
		EventSystem.current.Submit();
		Assert.True(UIManager.StarterScreen.IsOpen);
		// Twelve frames of one second each let the texts finish and the OK button appear.
		Frames(12, 1f);
		EventSystem.current.Submit();
		Assert.True(UIManager.PopUpController.IsOpen);
		Assert.False(UIManager.StarterScreen.IsOpen);
		// Confirms the controller type selected in the pop-up, which the asserts below show is
		// XboxOne.
		EventSystem.current.Submit();
		Frames();

		Assert.Same(UIManager.TitleMenu, UIManager.CurrentScreen);
		Assert.True(UIManager.TitleMenu.IsOpen);
		Assert.Equal(GameState.Title, GameManager.State);
		Assert.True(UserSettingsData.StarterScreenSeen);
		Assert.Equal("XboxOne", UserSettingsData.ControllerType);
		Assert.Equal(GamepadType.XboxOne, DeviceManager.GamepadType);

		// The next launch goes straight to the title
		Engine.Reset();
		Boot();
		Assert.Same(UIManager.TitleMenu, UIManager.CurrentScreen);
		Assert.True(UIManager.TitleMenu.IsOpen);
		Assert.False(UIManager.StarterScreen.IsOpen);
	}

	[Fact]
	public void StarterScreenSeenWithoutAControllerTypeStillOpensTheStarterScreen()
	{
		// Seen alone is not enough: with no controller type, the starter screen opens again.
		UserSettingsData.StarterScreenSeen = true;
		Boot();
		Assert.Same(UIManager.StarterScreen, UIManager.CurrentScreen);
	}
}
