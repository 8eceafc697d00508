/*
 * Settings panel tests. Menu builds the boot objects and a settings panel with a knob, a
 * background image, and three language buttons that share one selection marker. It also adds a 2x1
 * music switch at the world origin that sends musicButtonTouch, with its finger id, to the panel.
 * Tests drive the panel through its methods, the Escape key and simulated finger swipes, then
 * check its position, the knob, the background sprite, PlayerPrefs, Conf and the analytics log
 * lines.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {

	/// <summary>
	/// Both sprites are built the same way, so the tests tell them apart only by reference, with
	/// Assert.Same.
	/// </summary>
	static Sprite green = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), red = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);

	/// The boot's objects (voice es, looping music) and the Menu level's settings panel, its music switch at the world's centre.
	static SettingsManager Menu() {
		Host.Start();
		SettingsManager settings = null;
		Engine.Build(() => {
			Host.Boot(EPlatform.googlePlay, "es");
			GameObject.Find("Music").audio.loop = true;
			GameObject panel = Engine.RectObject("Settings");
			// 163 is the closed position the tests expect the panel to return to; 0 is its open
			// position.
			panel.transform.localPosition = new Vector3(163, 0, 0);
			settings = panel.AddComponent<SettingsManager>();
			settings.background = Engine.RectObject("background", panel);
			settings.background.AddComponent<Image>();
			settings.radioButton = Engine.RectObject("knob", panel);
			// The knob's x of 41.8 is the on position; the off position the tests expect is 30.8.
			settings.radioButton.transform.localPosition = new Vector3(41.8f, 0, 0);
			settings.backgroundGreen = green;
			settings.backgroundRed = red;
			GameObject marker = Engine.RectObject("selection", panel);
			ChangeLanguage[] buttons = new ChangeLanguage[3];
			for (int i = 0; i < 3; i++) {
				buttons[i] = Engine.RectObject("language" + i, panel).AddComponent<ChangeLanguage>();
				buttons[i].transform.localPosition = new Vector3(0, -30 * i, 0);
				buttons[i].settingsMovement = settings;
				buttons[i].selectionImage = marker;
			}
			settings.changeLanguageEN = buttons[0];
			settings.changeLanguageES = buttons[1];
			settings.changeLanguageZH = buttons[2];
			GameObject musicSwitch = new GameObject("musicSwitch");
			musicSwitch.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
			Button button = musicSwitch.AddComponent<Button>();
			button.listener = panel;
			button.message = "musicButtonTouch";
			button.sendFingerId = true;
		});
		// One frame lets the built objects start before a test uses them.
		Engine.Frame();
		return settings;
	}

	static float X(GameObject go) {
		return go.GetComponent<RectTransform>().anchoredPosition.x;
	}

	static AudioSource MusicSource() {
		return Music.instance.audio;
	}

	/// A finger pressed on the music switch, held while it moves dx world units, then lifted.
	static void Swipe(float dx) {
		// The press starts at the screen point of the world origin, the switch's centre. Each 0.1
		// s run gives the panel frames to see the finger down and then moved before the release,
		// and the last second lets the knob settle.
		Engine.MouseDown(Camera.main.WorldToScreenPoint(Vector3.zero));
		Engine.Run(0.1f);
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(dx, 0, 0));
		Engine.Run(0.1f);
		Engine.MouseUp();
		Engine.Run(1);
	}

	/// <summary>
	/// Swipe(0) acts as a tap and switches the music off, and ChangeMusic switches it back on.
	/// Escape closes the open panel, and a second OpenSettings on an open panel closes it again.
	/// </summary>
	[Fact]
	public void PanelOpensSwitchesMusicOffAndOnAndCloses() {
		SettingsManager settings = Menu();
		Assert.True(MusicSource().isPlaying);
		settings.OpenSettings();
		Engine.Run(1);
		Assert.Equal(0, X(settings.gameObject));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(ClickSetttings)"));
		// Boot chose "es", so the shared marker is expected on the Spanish button.
		Assert.Equal(settings.changeLanguageES.transform.localPosition, GameObject.Find("selection").transform.localPosition);

		Swipe(0);
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_DISABLED"));
		Assert.False(Conf.MUSIC_ENABLED);
		Assert.Equal(30.8f, X(settings.radioButton), 3);
		Assert.Same(red, settings.background.GetComponent<Image>().sprite);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(ClickMusic, {enabled=False})"));
		settings.ChangeMusic();
		Engine.Run(1);
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_DISABLED"));
		Assert.True(MusicSource().isPlaying);
		Assert.Equal(1f, MusicSource().volume);
		Assert.Equal(41.8f, X(settings.radioButton), 3);
		Assert.Same(green, settings.background.GetComponent<Image>().sprite);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(ClickMusic, {enabled=True})"));

		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1);
		Assert.Equal(163, X(settings.gameObject));
		settings.OpenSettings();
		Engine.Run(1);
		settings.OpenSettings();
		Engine.Run(1);
		Assert.Equal(163, X(settings.gameObject));
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Music starts on. Swiping right while on, or left while off, changes nothing, while a swipe
	/// the other way toggles; a 1-unit move toggles like a tap.
	/// </summary>
	[Fact]
	public void ASwipeTogglesOnlyTowardTheOtherState() {
		Menu();
		Swipe(3);
		Assert.True(Conf.MUSIC_ENABLED);
		Swipe(-3);
		Assert.False(Conf.MUSIC_ENABLED);
		Swipe(-3);
		Assert.False(Conf.MUSIC_ENABLED);
		Swipe(3);
		Assert.True(Conf.MUSIC_ENABLED);
		Swipe(1);
		Assert.False(Conf.MUSIC_ENABLED);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Turning music off fades it: after 1 s the volume is near half and the source still plays,
	/// and after 2.1 s it has stopped.
	/// </summary>
	[Fact]
	public void MusicFadesOutToAStopAndTheNextRunKeepsItOff() {
		SettingsManager settings = Menu();
		settings.ChangeMusic();
		Engine.Run(1);
		Assert.True(MusicSource().isPlaying);
		Assert.InRange(MusicSource().volume, 0.45f, 0.55f);
		Engine.Run(1.1f);
		Assert.False(MusicSource().isPlaying);

		// The next run, from the logo to the menu, as the start plays it.
		Engine.Restart();
		// Set back to true in memory, so music staying off on the menu can only come from what the
		// first run stored.
		Conf.MUSIC_ENABLED = true;
		Program.RegisterLevels();
		Engine.LoadLevel("Logo");
		Engine.Run(2);
		Engine.TapWorld(GameObject.Find("Play").transform.position);
		Engine.Run(3);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(MusicSource().isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResetClearsEveryGroupAndTheProgress() {
		SettingsManager settings = Menu();
		foreach (string group in new[] { "INSTRUMENT_", "TOY_", "FRUIT_", "ANIMAL_" })
			for (int i = 0; i < 5; i++)
				PlayerPrefs.SetString(group + i, "OK");
		// Game 4 is set so that the reset's return to 0 is visible.
		Conf.setCurrentGame(4, false);
		settings.ResetGame();
		foreach (string group in new[] { "INSTRUMENT_", "TOY_", "FRUIT_", "ANIMAL_" })
			for (int i = 0; i < 5; i++)
				Assert.False(PlayerPrefs.HasKey(group + i), group + i);
		Assert.Equal(0, Conf.getCurrentGame());
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(ClickReset)"));
	}
}
