/*
 * Language popup tests. Boot creates the boot objects for a run with no language chosen yet, plus
 * the popup prefab; the popup is then expected on screen and the button controller disabled.
 * Tapping a flag or the cross stores the voice in VOICE_SELECTED, which selects the folder voices
 * are played from, as the en/, es/ and zh/ log lines show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VoiceLanguageTests {

	/// The boot's objects on a run with no language chosen yet, and the popup prefab.
	static void Boot(bool portuguese = true, SystemLanguage system = SystemLanguage.English) {
		Host.Start();
		Application.systemLanguage = system;
		Engine.Prefab("Prefabs/SelectLanguagePopUp").AddComponent<SelectLanguagePopup>().flagTextures = new Texture2D[4];
		Engine.Build(() => {
			Host.Camera();
			new GameObject("GeneralProperties").AddComponent<GeneralProperties>().flurryParameters.androidKey = "KEY";
			new GameObject("Voices").AddComponent<Voices>().portuguese = portuguese;
			new GameObject("MultiTouchButtonController").AddComponent<MultiTouchButtonController>();
			Host.Sound();
		});
		Engine.Frame();
	}

	static GameObject Popup() {
		return GameObject.Find("SelectLanguagePopUp(Clone)");
	}

	/// Taps the popup's flag i of n (1024x768 at 160 dpi: a 480 px wide popup), or its cross (i = -1).
	static void TapPopup(int i, int n = 4) {
		// Positions are fractions of the popup's width. With four flags, flag 1 is at 0.155 + 0.23
		// = 0.385, so x = 272 + 480 × 0.385 = 456.8, where 272 = (1024 - 480) / 2 centres the
		// popup. The y sum is measured from the top and subtracted from 768 because screen y grows
		// upward: 768 - (263.2 + 480 × 0.3405) = 341.36.
		float x = i < 0 ? 0.9175f : (n == 4 ? 0.155f + 0.23f * i : 0.21f + 0.2925f * i);
		float y = i < 0 ? 0.1025f : 0.3405f;
		Engine.Tap(new Vector2(272 + 480 * x, 768 - (263.2f + 480 * y)));
	}

	[Fact]
	public void FirstRunPopupPicksTheVoiceAndSettingsChangeIt() {
		Boot();
		Assert.NotNull(Popup());
		// Reads the private textTitle by reflection; with an English system language the title is
		// in English.
		Assert.Equal("CHOOSE A LANGUAGE", typeof(SelectLanguagePopup).GetField("textTitle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Popup().GetComponent<SelectLanguagePopup>()));
		Assert.False(MultiTouchButtonController.instance.enabled);
		TapPopup(1);
		Engine.Frame();
		Assert.Null(Popup());
		Assert.True(MultiTouchButtonController.instance.enabled);
		Assert.Equal("es", PlayerPrefs.GetString("VOICE_SELECTED"));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(VoicePopup, {language=spanish})"));
		UtilSound.PlayVoice("27");
		Assert.True(Host.Saw("[audio] es/27"));
		Engine.Run(1.1f);

		// The settings panel's Chinese button.
		ChangeLanguage zh = null;
		GameObject marker = null;
		SettingsManager settings = null;
		Engine.Build(() => {
			settings = Engine.RectObject("Settings").AddComponent<SettingsManager>();
			marker = Engine.RectObject("selection", settings.gameObject);
			zh = Engine.RectObject("zh", settings.gameObject).AddComponent<ChangeLanguage>();
			zh.transform.localPosition = new Vector3(50, -20, 0);
			zh.settingsMovement = settings;
			zh.selectionImage = marker;
			zh.closeSettings = true;
		});
		// Marks the panel open, so the button's closeSettings has something to close.
		settings.open = true;
		zh.Change("zh");
		Assert.Equal("zh", PlayerPrefs.GetString("VOICE_SELECTED"));
		Assert.Equal(new Vector3(50, -20, 0), marker.transform.localPosition);
		Assert.True(settings.close);
		Assert.False(settings.open);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(ClickLanguage, {language=zh})"));
		UtilSound.PlayVoice("27");
		Assert.True(Host.Saw("[audio] zh/27"));
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// A second Host.Sound must leave the first UtilSound as the instance. The clips and gaps add
	/// up to 1 + 0.5 + 1 + 2 = 4.5 s before clip 29 starts, so at 4.3 s only two clips have played
	/// and by 4.7 s the third has.
	/// </summary>
	[Fact]
	public void ChainedVoicesKeepEachGapAndASecondUtilSoundLeavesTheFirst() {
		Boot();
		TapPopup(0);
		UtilSound first = UtilSound.instance;
		Engine.Build(() => Host.Sound());
		Engine.Frame();
		Assert.Same(first, UtilSound.instance);
		AudioClip[] clips = { Voices.loadVoice("27"), Voices.loadVoice("28"), Voices.loadVoice("29") };
		UtilSound.instance.playSound(new UtilSound.GameSound(clips, SoundPriority.NORMAL, new float[] { 0.5f, 2 }));
		// 27 (1 s), 0.5 s, 28 (1 s), 2 s, 29
		Engine.Run(4.3f);
		Assert.Equal(new[] { "[audio] en/27", "[audio] en/28" }, Host.Lines("[audio] en/"));
		Engine.Run(0.4f);
		Assert.Equal("[audio] en/29", Host.Lines("[audio] en/").Last());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The cross takes the default voice from the system language. Chinese, Spanish and Portuguese
	/// map to their own voices, but Portuguese falls back to en when the Portuguese voice is off,
	/// as German does.
	/// </summary>
	[Fact]
	public void CrossPicksTheDefaultFromTheInterfaceLanguage() {
		var cases = new (SystemLanguage system, bool portuguese, string voice)[] {
			(SystemLanguage.Chinese, true, "zh"), (SystemLanguage.Spanish, true, "es"),
			(SystemLanguage.Portuguese, true, "pt"), (SystemLanguage.Portuguese, false, "en"),
			(SystemLanguage.German, true, "en")
		};
		foreach (var c in cases) {
			Boot(c.portuguese, c.system);
			TapPopup(-1, c.portuguese ? 4 : 3);
			Engine.Frame();
			Assert.Null(Popup());
			Assert.Equal(c.voice, PlayerPrefs.GetString("VOICE_SELECTED"));
			Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(VoicePopup, {language=default})"));
			Assert.Empty(Engine.exceptions);
		}
	}

	[Fact]
	public void PortugueseFlagOnlyWhenSetAndALaterRunKeepsTheChoice() {
		Boot(true);
		TapPopup(3);
		Assert.Equal("pt", PlayerPrefs.GetString("VOICE_SELECTED"));

		// Without Portuguese the third of three flags is Chinese.
		Boot(false);
		TapPopup(2, 3);
		Assert.Equal("zh", PlayerPrefs.GetString("VOICE_SELECTED"));
		Engine.Frame();

		// The next run: no popup, the stored language stays.
		Engine.Restart();
		// The language is cleared in memory, so the new Voices can only get zh from what was
		// stored, and no popup appears.
		Voices.lang = null;
		Engine.Build(() => {
			Host.Camera();
			new GameObject("Voices").AddComponent<Voices>();
		});
		Engine.Frame();
		Assert.Null(Popup());
		Assert.Equal("zh", Voices.lang);
		Assert.Empty(Engine.exceptions);
	}
}
