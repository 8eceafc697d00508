using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void LogoToMenuStoresTheVoicePickedInThePopup() {
		Assert.Equal(0, Program.Main());
		Assert.Equal("es", PlayerPrefs.GetString("VOICE_SELECTED"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("[movie] logo.mp4", Engine.output);
	}
}
