using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a clean engine, and the persistent objects the boot level holds.
/// </summary>
public static class Host {

	static int port;

	/// A clean engine; the web server stand-in serves the game's servers from the first test on, through http_proxy.
	public static void Start() {
		if (port == 0) {
			port = WebServer.LocalWebServer.Start(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/WebServer/www"));
			Environment.SetEnvironmentVariable("http_proxy", "http://localhost:" + port);
		}
		Engine.Reset();
		Engine.echo = false;
		Screen.dpi = 160;
	}

	public static GameObject Camera() {
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		return camera;
	}

	/// What the logo and intro levels leave for the later ones, with the voice language already chosen; call inside Engine.Build.
	public static GeneralProperties Boot(EPlatform platform = EPlatform.googlePlay, string voice = "en") {
		PlayerPrefs.SetInt("VOICES_FIRST_TIME", 1);
		PlayerPrefs.SetString("VOICE_SELECTED", voice);
		Camera();
		GeneralProperties properties = new GameObject("GeneralProperties").AddComponent<GeneralProperties>();
		properties.platform = platform;
		properties.codeName = "si";
		properties.flurryParameters.androidKey = "KEY";
		new GameObject("Voices").AddComponent<Voices>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/menu");
		music.AddComponent<Music>();
		Sound();
		GameObject transition = new GameObject("TransitionScreen");
		transition.AddComponent<SpriteRenderer>();
		transition.AddComponent<TransitionScreen>();
		new GameObject("MultiTouchButtonController").AddComponent<MultiTouchButtonController>();
		return properties;
	}

	/// UtilSound with its second AudioSource, as each level holds it.
	public static UtilSound Sound() {
		GameObject sound = new GameObject("UtilSound");
		sound.AddComponent<AudioSource>();
		Engine.Child(sound, "second").AddComponent<AudioSource>();
		return sound.AddComponent<UtilSound>();
	}

	public static bool Saw(string line) {
		return Engine.output.Contains(line);
	}

	/// The lines printed that start with a prefix, such as "[audio] ".
	public static string[] Lines(string prefix) {
		return Engine.output.Where(l => l.StartsWith(prefix)).ToArray();
	}
}
