using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void LogoToMenuStoresTheVoicePickedInThePopup() {
		Assert.Equal(0, Program.Main());
		Assert.Equal("es", PlayerPrefs.GetString("VOICE_SELECTED"));
		// The flag was tapped over the intro, not during the logo.
		Assert.InRange(Engine.output.IndexOf("[scene] Intro"), 0, Engine.output.IndexOf("[android] com.flurry.android.FlurryAgent.logEvent(VoicePopup, {language=spanish})"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("[movie] logo.mp4", Engine.output);
		// Back to the intro, as the menu's home button goes: its second Voices leaves the first in charge.
		Engine.LoadLevel("Intro");
		Engine.Frame();
		Assert.NotNull(Voices.instance);
	}
}
