/*
 * Drives the Game1 boat level through the test engine and checks its voices, analytics lines,
 * saved prefs and level changes. Level builds the scene by hand on a seeded Random, and Started
 * runs past the intro. Tilt, PlayFrom and mouse drags make picks. Said, Request and Name turn the
 * controller's state into the voice codes the tests compare against the audio output. Each test
 * must begin with Level, since it calls Host.Start and reseeds Random.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Game1Tests {

	/// The Game1 level with the boot's objects; the shake effect and the animals as prefabs.
	static Game1Controller Level(int seed) {
		Host.Start();
		// The seed fixes the level's random choices, and each test's fixed expectations, such as
		// the side asserted for seed 7, hold only for its seed.
		Random.Seed(seed);
		Engine.RegisterLevel("Menu", 3, () => Host.Camera());
		// The shake effect and the three animal boats are prefabs, set up outside Engine.Build,
		// unlike the scene objects below.
		GameObject shake = Engine.Prefab("ShakeTabletEffet");
		Engine.Child(shake, "backdrop").AddComponent<SpriteRenderer>();
		shake.AddComponent<ShakeTablet>();
		foreach (string name in new[] { "Cowy", "Lisa", "Billy" }) {
			GameObject prefab = Engine.Prefab("AnimalBoat" + name);
			// Each animal has a standby copy with a mesh child, Animator and AnimationEvents, and
			// an on-boat copy with its own Animator; AnimalBoat holds both.
			GameObject standby = Engine.Child(prefab, "standby"), onBoat = Engine.Child(prefab, "boat");
			Engine.Child(standby, "mesh").AddComponent<MeshFilter>();
			standby.AddComponent<Animator>();
			standby.AddComponent<AnimationEvents>();
			onBoat.AddComponent<Animator>();
			AnimalBoat animal = prefab.AddComponent<AnimalBoat>();
			animal.standbyAnimal = standby;
			animal.boatAnimal = onBoat;
		}
		Game1Controller game = null;
		Engine.Build(() => {
			Host.Boot();
			game = new GameObject("Game1Controller").AddComponent<Game1Controller>();
			game.instrumentsSprites = new Sprite[5];
			GameObject marker = new GameObject("GeneralMarker");
			game.marker = marker.AddComponent<GeneralMarker>();
			game.marker.elementSprites = new Sprite[5];
			// There are five marker slots, one per pick, so getInstrumentPos has a distinct world
			// point for each instrument.
			game.marker.slots = Enumerable.Range(0, 5).Select(i => Engine.Child(marker, "slot" + i).AddComponent<SpriteRenderer>()).ToArray();
			marker.transform.position = new Vector3(0, 4, 0);
			for (int i = 0; i < 5; i++)
				game.marker.slots[i].transform.localPosition = new Vector3(i - 2, 0, 0);
			GameObject boat = new GameObject("Boat");
			boat.transform.position = new Vector3(0, -2, 0);
			boat.AddComponent<AudioSource>();
			game.boat = boat.AddComponent<Boat>();
			game.boat.rotateObject = Engine.Child(boat, "rotateObject").transform;
			game.boat.oscillate = game.boat.rotateObject.gameObject.AddComponent<Oscillate>();
			GameObject helm = Engine.Child(boat, "helm");
			helm.AddComponent<AudioSource>();
			game.boat.helm = helm.AddComponent<Helm>();
			// Three BoatTake colliders: left at x -1.5, right at 1.5 and the boat's own at 0, each
			// pointing back at the boat.
			foreach (GameObject side in new[] { Engine.Child(boat, "left"), Engine.Child(boat, "right"), boat }) {
				side.transform.localPosition = new Vector3(side.name == "left" ? -1.5f : side.name == "right" ? 1.5f : 0, 0, 0);
				side.AddComponent<BoxCollider2D>();
				BoatTake take = side.AddComponent<BoatTake>();
				take.boat = game.boat;
				take.layer = -1;
			}
			// The instruments start at x -3 and 3, one on each side of the boat.
			game.leftInstrument = Instrument("left", -3);
			game.rightInstrument = Instrument("right", 3);
			GameObject stars = new GameObject("StarEffectController");
			game.starEffectController = stars.AddComponent<StarEffectController>();
			for (int i = 0; i < 3; i++) {
				GameObject star = Engine.Child(stars, "star" + i);
				star.AddComponent<SpriteRenderer>();
				star.AddComponent<Animator>();
				// The stars start 0.15 s apart: at 0, 0.15 and 0.3.
				star.AddComponent<StarEffect>().startTime = i * 0.15f;
			}
			game.scroll = new GameObject("scroll").transform;
			game.backButttonGameObject = new GameObject("back");
			// The won instrument flies to this point at the end of the first test.
			game.backButttonGameObject.transform.position = new Vector3(-4, 3, 0);
			new GameObject("Game1Voices").AddComponent<Game1Voices>();
			new GameObject("Game1AFKVoices").AddComponent<Game1AFKVoices>();
			GameObject tutorial = new GameObject("Tutorial");
			tutorial.AddComponent<Animator>();
			tutorial.AddComponent<Tutorial>();
		});
		return game;
	}

	static Game1Instrument Instrument(string name, float x) {
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(x, 0, 0);
		Game1Instrument instrument = go.AddComponent<Game1Instrument>();
		instrument.spriteRenderer = Engine.Child(go, "sprite").AddComponent<SpriteRenderer>();
		return instrument;
	}

	/// <summary>
	/// After 2.6 s the level is past its start, and the tests built on this one run on from the
	/// moment the show animation has ended.
	/// </summary>
	static Game1Controller Started(int seed) {
		Game1Controller game = Level(seed);
		Engine.Run(2.6f);
		// The host's part: the animal's show animation ends.
		game.boat.animalBoat.standbyAnimal.SendMessage("finishShowAnimation");
		return game;
	}

	static void Tilt(float x, float seconds) {
		// The tilt is held for the given seconds and then levelled, so later frames see none; x 1
		// leans right, and -1 leans left.
		Input.acceleration = new Vector3(x, 0, 0);
		Engine.Run(seconds);
		Input.acceleration = Vector3.zero;
	}

	static float Side(Game1Controller game) {
		// Tilt(Side(game)) leans toward the correct pick, and Tilt(-Side(game)) toward the wrong
		// one.
		return game.correctIsRight ? 1 : -1;
	}

	/// The voices said so far, by code.
	static string[] Said() {
		// Substring(11) drops the 11 characters of "[audio] en/", so "[audio] en/83b" gives "83b".
		return Host.Lines("[audio] en/").Select(l => l.Substring(11)).ToArray();
	}

	static string Request(Game1Controller game) {
		// The instrument's enum value indexes the request codes: value 0 gives 15, and value 1
		// gives 13. A boy adds "b" except to 13, so instrument 0 asked of a boy gives "15b".
		string code = "15,13,14,17,16".Split(',')[(int)game.instrument];
		return code + (game.gender == EGender.boy && code != "13" ? "b" : "");
	}

	static string Name(EGame1Instrument instrument) {
		// The same indexing gives the instrument's spoken name: value 0 gives 21, and value 4
		// gives 22.
		return "21,20,19,18,22".Split(',')[(int)instrument];
	}

	static string Flurry(string name, string pairs) {
		// This is the whole agent line for an event with parameters, so tests can look for it
		// exactly in Engine.output.
		return "[android] com.flurry.android.FlurryAgent.logEvent(" + name + ", {" + pairs + "})";
	}

	/// Right picks by tilting, each once its pair has slid in; the names of the instruments taken.
	static string[] PlayFrom(int first, Game1Controller game) {
		string[] names = new string[5];
		for (int i = first; i < 5; i++) {
			if (i > first)
				Engine.Run(7.3f);
			names[i] = Name(game.instrument);
			Tilt(Side(game), 1.2f);
			// currentInstrument counts right picks, so after pick i it is i + 1.
			Assert.Equal(i + 1, game.currentInstrument);
		}
		return names;
	}

	[Fact]
	public void FiveRightPicksWinAnInstrumentAndGoBackToTheMenu() {
		Game1Controller game = Level(1);
		Engine.Run(5.1f);
		// The intro (25 first in the morning), the request; a tap skips the show, the request is not said again.
		Assert.Equal(new[] { "789".Substring((int)game.currentAnimal, 1), Request(game) }, Said().Where(v => v != "25"));
		Engine.Tap(new Vector2(5, 5));
		Assert.Equal(Game1Controller.EState.playing, game.state);
		Engine.Run(1.5f);
		// Single means the request was said exactly once, so the tap during the show did not
		// repeat it.
		Assert.Single(Said(), Request(game));
		// The first pick by dragging the boat, the others by tilting the tablet.
		string first = Name(game.instrument);
		Vector3 at = Camera.main.WorldToScreenPoint(game.boat.transform.position);
		Engine.MouseDown(at);
		Engine.Frame();
		// The boat is dragged 400 pixels toward the correct side from its screen point and held
		// for 1.5 s before release.
		Input.mousePosition = at + new Vector3(400 * Side(game), 0, 0);
		Engine.Run(1.5f);
		Engine.MouseUp();
		// The drag is logged as mode=Tap and the tilts as mode=Shake, with level=1 on the first
		// pick and level=5 on the fifth.
		Assert.Contains(Flurry("Game1Play", "mode=Tap, result=Right, level=1"), Engine.output);
		// PlayFrom does no wait before its first pick, so the wait for the second pair is made
		// here.
		Engine.Run(7);
		string[] n = PlayFrom(1, game);
		Assert.Contains(Flurry("Game1Play", "mode=Shake, result=Right, level=5"), Engine.output);
		Assert.All(game.starEffectController.GetComponentsInChildren<Animator>(), a => Assert.True(a.GetBool("show")));
		// The host's part: each star's animation ends with its destroy event, which hides it.
		foreach (StarEffect star in game.starEffectController.GetComponentsInChildren<StarEffect>())
			star.SendMessage("destroy");
		Assert.All(game.starEffectController.GetComponentsInChildren<SpriteRenderer>(), s => Assert.False(s.enabled));
		// Praise and the instrument's name, the last praise alone.
		Assert.Equal(new[] { "83", first, "82", n[1], "83b", n[2], "82", n[3], "83" }, Said().Where(v => v.StartsWith("8") || n.Contains(v) || v == first));
		Engine.Run(6.5f);
		Assert.Equal(1, Conf.getCurrentGame());
		Assert.Contains(Flurry("Game1Win", "level=1, time=0:30-1:00"), Engine.output);
		Assert.Equal(1, PlayerPrefs.GetInt("TreeHouseNotification"));
		// Exactly one of the five INSTRUMENT_ keys must be OK; its index is the marker slot the
		// reward starts from.
		int won = Enumerable.Range(0, 5).Single(i => PlayerPrefs.GetString("INSTRUMENT_" + i) == "OK");
		Transform reward = GameObject.Find("NewElement").transform;
		Assert.Equal(game.marker.getInstrumentPos(won), reward.position);
		Engine.Run(3.4f);
		// 3.4 s later the reward is within 0.5 units of the back button.
		Assert.True(Vector3.Distance(reward.position, game.backButttonGameObject.transform.position) < 0.5f);
		Assert.All(game.marker.slots, slot => Assert.Equal(Color.white, slot.color));
		// The menu is not loaded after these 8 s, but it is after 2.5 s more.
		Engine.Run(8);
		Assert.NotEqual("Menu", Application.loadedLevelName);
		Engine.Run(2.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// 0:30-1:00 means the level took at least 30 s and less than 60 s.
		Assert.Contains(Flurry("Game1Time", "time=0:30-1:00"), Engine.output);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATapDuringTheIntroVoiceIsFollowedByTheRequestOnce() {
		Game1Controller game = Level(6);
		// Frames run until the intro voice 7, 8 or 9 starts, and the tap comes 0.4 s into it.
		while (!Said().Any(v => v == "7" || v == "8" || v == "9"))
			Engine.Frame();
		Engine.Run(0.4f);
		Engine.Tap(new Vector2(5, 5));
		Engine.Run(5);
		Assert.Single(Said(), Request(game));
		// The request is said once, and nothing is said after it.
		Assert.Equal(Request(game), Said().Last());
	}

	[Fact]
	public void TheWrongSideDodgesAndCyclesTheNoVoices() {
		Game1Controller game = Started(7);
		Engine.Run(4.5f);
		Game1Instrument wrong = game.correctIsRight ? game.leftInstrument : game.rightInstrument;
		bool boy = game.gender == EGender.boy;
		string no = boy ? "79" : "80";
		// Four wrong tilts cycle the replies: no and the request; no, 78 for a boy or 77 for a
		// girl, and the name; 84 and 81; then no and the request again.
		string[][] voices = { new[] { no, Request(game) }, new[] { no, boy ? "78" : "77", Name(game.instrument) }, new[] { "84", "81" }, new[] { no, Request(game) } };
		foreach (string[] expected in voices) {
			int said = Said().Length;
			Tilt(-Side(game), 1.2f);
			// The wrong instrument dodges from its start at x ±3 to beyond |x| 5.
			Assert.True(Mathf.Abs(wrong.transform.localPosition.x) > 5);
			Engine.Run(4);
			Assert.Equal(expected, Said().Skip(said));
		}
		Assert.Equal(4, Engine.output.Count(l => l == Flurry("Game1Play", "mode=Shake, result=Wrong, level=1")));
		// No wrong pick advances the count.
		Assert.Equal(0, game.currentInstrument);
		// The wrong side is the right one here: most of the way to it is not there yet.
		Assert.False(game.correctIsRight);
		// A 0.7 s tilt toward the right, then 2 s level, logs no fifth Wrong event.
		Tilt(1, 0.7f);
		Engine.Run(2);
		Assert.Equal(4, Engine.output.Count(l => l == Flurry("Game1Play", "mode=Shake, result=Wrong, level=1")));
	}

	[Fact]
	public void AnInstrumentStillSlidingInIsNotTaken() {
		Game1Controller game = Started(2);
		// 1.5 s of tilt right after Started meets the instrument while it slides in, so it is not
		// taken and no praise 83 is said. A 3 s tilt afterwards takes it.
		Tilt(Side(game), 1.5f);
		Assert.Equal(0, game.currentInstrument);
		Assert.DoesNotContain("[audio] en/83", Engine.output);
		Tilt(Side(game), 3);
		Assert.Equal(1, game.currentInstrument);
	}

	[Fact]
	public void WithEveryInstrumentOwnedTheGameEndsSoonerWithNoReward() {
		Game1Controller game = Started(4);
		// With all five instruments owned there is nothing left to win.
		for (int i = 0; i < 5; i++)
			PlayerPrefs.SetString("INSTRUMENT_" + i, "OK");
		Engine.Run(4.5f);
		PlayFrom(0, game);
		Engine.Run(12.8f);
		Assert.Null(GameObject.Find("NewElement"));
		Assert.Equal(0, PlayerPrefs.GetInt("TreeHouseNotification"));
		// 12.8 s after the fifth pick the menu is not loaded yet; 2.5 s later it is.
		Assert.NotEqual("Menu", Application.loadedLevelName);
		Engine.Run(2.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void RemindersComeAfter6810And12SecondsThenOverAndWaitForAHeldFinger() {
		Game1Controller game = Started(5);
		while (!Said().Contains(Request(game)))
			Engine.Frame();
		int said = Said().Length;
		Engine.Run(1);
		// 6.9 s after the request is said, nothing new has been said.
		Engine.Run(5.9f);
		Assert.Equal(said, Said().Length);
		// The remaining waits add up to 40.5 s, enough for five more lines: the request, 10, the
		// side code, the name and the request again.
		Engine.Run(1 + 8 + 1 + 10 + 1 + 12 + 1 + 6.5f);
		// 11 when the correct instrument is on the right, 12 when it is on the left.
		string side = game.correctIsRight ? "11" : "12";
		Assert.Equal(new[] { Request(game), "10", side, Name(game.instrument), Request(game) }, Said().Skip(said));
		Engine.MouseDown(new Vector2(5, 5));
		Engine.Run(20);
		Engine.MouseUp();
		// A finger held down for 20 s adds no reminder beyond those five.
		Assert.Equal(said + 5, Said().Length);
	}
}
