/*
 * Sets up a run of the game's first levels and plays them through, printing what it finds and
 * returning an exit code. Main resets the engine, fixes the screen and clears saved preferences.
 * RegisterLevels has to run before the first LoadLevel so that each level's builder and prefabs
 * exist. Each builder makes a camera plus the objects its level's scripts look up, and BuildIntro
 * wires IntroController to its logo, anchors, text and Play button.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part for the first levels (what the boot, logo and intro scenes held)
/// and plays them as a player would, from the logo movie to the menu.
/// </summary>
public static class Program {

	public static int Main() {
		Engine.Reset(Path.Combine(AppContext.BaseDirectory, "data"));
		// The screen-space tap in Main assumes this 1024x768, 160 dpi screen.
		Screen.width = 1024;
		Screen.height = 768;
		Screen.dpi = 160;
		// Clearing every saved preference makes this a first run, so the voice popup appears and
		// VOICE_SELECTED holds only what the tap stores.
		PlayerPrefs.DeleteAll();
		RegisterLevels();

		Engine.LoadLevel("Logo");
		Engine.Run(2);
		// The voice popup of the first run waits over the intro: the player taps the Spanish flag (on a 1024x768, 160 dpi screen).
		Engine.Tap(new Vector2(457, 341));
		Console.WriteLine("voice language: " + PlayerPrefs.GetString("VOICE_SELECTED"));
		Engine.Run(4);
		// Drops are counted by the clone name of the prefab registered in RegisterLevels.
		// DestroyAfterTime removes each one 4 seconds after its Start, so only recent drops are
		// counted.
		Console.WriteLine("intro: logo at " + GameObject.Find("logo").transform.eulerAngles.z.ToString("0.0") + " degrees, "
			+ GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "ShakeItDropObject(Clone)") + " dropped objects falling");
		GameObject play = GameObject.Find("Play");
		Engine.TapWorld(play.transform.position);
		Engine.Run(3);
		// Returns 0 only when the Play tap has reached the Menu level and the engine recorded no
		// exception; any other outcome gives 1.
		return Application.loadedLevelName == "Menu" && Engine.exceptions.Count == 0 ? 0 : 1;
	}

	/// The levels of the build and the prefabs they load.
	public static void RegisterLevels() {
		Engine.RegisterLevel("Logo", 0, BuildLogo);
		Engine.RegisterLevel("Intro", 1, BuildIntro);
		Engine.RegisterLevel("emptyScene", 2, () => NewCamera());
		Engine.RegisterLevel("Menu", 3, () => NewCamera());

		GameObject popup = Engine.Prefab("Prefabs/SelectLanguagePopUp");
		popup.AddComponent<SelectLanguagePopup>().flagTextures = new Texture2D[4];
		GameObject drop = Engine.Prefab("ShakeIt/Intro/ShakeItDropObject");
		drop.AddComponent<SpriteRenderer>();
		drop.AddComponent<Rigidbody2D>();
		drop.AddComponent<DestroyAfterTime>().time = 4;
	}

	static GameObject NewCamera() {
		// Tagged MainCamera so that Camera.main finds it; MultiTouchButtonController needs
		// Camera.main to turn screen taps into world points.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		return camera;
	}

	static void BuildLogo() {
		NewCamera();
		GameObject general = new GameObject("GeneralProperties");
		GeneralProperties properties = general.AddComponent<GeneralProperties>();
		properties.platform = EPlatform.googlePlay;
		properties.codeName = "si";
		properties.flurryParameters.androidKey = "EXAMPLE-KEY";
		GameObject sound = new GameObject("UtilSound");
		sound.AddComponent<AudioSource>();
		Engine.Child(sound, "second").AddComponent<AudioSource>();
		sound.AddComponent<UtilSound>();
		GameObject transition = new GameObject("TransitionScreen");
		transition.AddComponent<SpriteRenderer>();
		transition.AddComponent<TransitionScreen>();
		new GameObject("MultiTouchButtonController").AddComponent<MultiTouchButtonController>();
		new GameObject("InAppPurchase").AddComponent<InAppPurchase>();
		new GameObject("ImmersiveMode").AddComponent<ImmersiveMode>();
		new GameObject("LogoMovie").AddComponent<LogoMovie>();
	}

	static void BuildIntro() {
		NewCamera();
		new GameObject("MultiTouchButtonController").AddComponent<MultiTouchButtonController>();
		// Kept across levels; here, IntroController.Awake reads the music switch before Music.Start plays.
		new GameObject("Voices").AddComponent<Voices>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/menu");
		music.audio.loop = true;
		music.AddComponent<Music>();
		new GameObject("ShakeItElements").AddComponent<ShakeItElements>();
		GameObject logo = new GameObject("logo");
		Oscillate oscillate = logo.AddComponent<Oscillate>();
		oscillate.friction = 0.5f;
		GameObject p1 = new GameObject("p1"), p2 = new GameObject("p2");
		p1.transform.position = new Vector3(-4, 4, 0);
		p2.transform.position = new Vector3(4, 4, 0);
		GameObject text = Engine.RectObject("forParents");
		GameObject intro = new GameObject("IntroController");
		IntroController controller = intro.AddComponent<IntroController>();
		controller.logoOscillate = oscillate;
		controller.p1 = p1.transform;
		controller.p2 = p2.transform;
		controller.textForParents = text.AddComponent<UnityEngine.UI.Text>();
		GameObject play = new GameObject("Play");
		play.transform.position = new Vector3(0, -2, 0);
		// TapWorld at the button's position lands inside this 2x1 collider, where OverlapPointAll
		// finds it. With sendParameter and sendFingerId left false, MultiTouchButtonController
		// sends playButton to IntroController's object with no argument.
		play.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		Button button = play.AddComponent<Button>();
		button.listener = intro;
		button.message = "playButton";
	}
}
