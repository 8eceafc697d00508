/*
 * Drives the Game2 level, where toys fall from two platforms into the column under an animal.
 * Level builds the scene by hand and stores the controller in the static c, which every helper
 * reads, so each test calls Level first. Drop waits for the round, taps a platform and tilts the
 * tablet toward a column, aiming by the fall's length. Land runs frames until the toy may no
 * longer move. Voices and Plays read the audio lines and the Game4Play analytics lines that the
 * tests assert on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Game2Tests {

	/// <summary>
	/// Set by Level, and read by every helper in the same test.
	/// </summary>
	static Game2Controller c;

	/// <summary>
	/// A box collider w by h centred at (x, y); as a trigger it reports a toy entering without
	/// stopping it.
	/// </summary>
	static GameObject Box(string name, float x, float y, float w, float h, bool trigger = false) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Platform(GameObject listener, int n) {
		// Platform 0 sits at x -1.85 and platform 1 at x 1.85, both at y 9.7. A tap sends
		// platformButton with the platform's index to the listener.
		GameObject p = Box("platform" + n, n == 0 ? -1.85f : 1.85f, 9.7f, 2, 1);
		Button b = p.AddComponent<Button>();
		b.listener = listener;
		b.message = "platformButton";
		b.sendParameter = true;
		b.parameter = n;
		return p;
	}

	static Game2Animal Animal(EAnimals name) {
		GameObject a = new GameObject(name.ToString());
		a.AddComponent<Animator>();
		Game2Animal animal = a.AddComponent<Game2Animal>();
		animal.animalName = name;
		return animal;
	}

	/// The Game2 level as the scene holds it: columns x -3.5, 0, 3.5 (triggers at y 0), walls at x ±1.5 up to y 10.
	static void Level(int seed) {
		Host.Start();
		Random.Seed(seed);
		Engine.RegisterLevel("Menu", 1, () => Host.Camera());
		GameObject shake = Engine.Prefab("ShakeTabletEffet");
		Engine.Child(shake, "sprite").AddComponent<SpriteRenderer>();
		shake.AddComponent<ShakeTablet>();
		foreach (EToys t in System.Enum.GetValues(typeof(EToys))) {
			GameObject p = Engine.Prefab("Game2Toys/" + t);
			p.AddComponent<Toy>().type = t;
			p.AddComponent<Rigidbody2D>();
			p.AddComponent<BoxCollider2D>();
			p.AddComponent<Animator>();
			p.AddComponent<SpriteRenderer>();
		}
		Engine.Build(() => {
			Host.Boot();
			GameObject g = new GameObject("Game2Controller");
			g.AddComponent<AudioSource>();
			g.AddComponent<MoveToyWithFinger>();
			c = g.AddComponent<Game2Controller>();
			c.platformLeft0 = Platform(g, 0);
			c.platformRight1 = Platform(g, 1);
			// Each wall is 10 high and centred at y 5, so the walls span y 0 to 10.
			c.walls = new[] { Box("wall", -1.5f, 5, 0.2f, 10), Box("wall", 1.5f, 5, 0.2f, 10) };
			string[] columns = { "Left", "Middle", "Right" };
			for (int i = 0; i < 3; i++)
				Box("Collision " + columns[i], (i - 1) * 3.5f, 0, i == 1 ? 3 : 4, 2, true).tag = "Collision Finish Desert";
			Box("Bottom Collision", 0, 4, 12, 1, true);
			GameObject marker = new GameObject("marker");
			c.marker = marker.AddComponent<GeneralMarker>();
			c.marker.slots = Enumerable.Range(0, 5).Select(i => Engine.Child(marker, "slot").AddComponent<SpriteRenderer>()).ToArray();
			c.marker.elementSprites = Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>("toy" + i)).ToArray();
			c.lisa = Animal(EAnimals.lisa);
			c.billy = Animal(EAnimals.billy);
			c.cowy = Animal(EAnimals.cowy);
			c.cameraMovement = new GameObject("CameraMovement").AddComponent<CameraMovement>();
			c.cameraMovement.marker = marker;
			c.markerBackground = new GameObject("markerBackground").AddComponent<SpriteRenderer>();
			c.toysFather = new GameObject("toys").transform;
			c.starEffectController = new GameObject("stars").AddComponent<StarEffectController>();
			c.backButttonGameObject = new GameObject("back").transform;
			// One position per column, at the same x as the triggers below it.
			g.AddComponent<RandomAnimalPosition>().posiblePositions = Enumerable.Range(0, 3)
				.Select(i => new GameObject("column").transform).ToArray();
			for (int i = 0; i < 3; i++)
				g.GetComponent<RandomAnimalPosition>().posiblePositions[i].position = new Vector3((i - 1) * 3.5f, 0, 0);
			new GameObject("Game2Voices").AddComponent<Game2Voices>();
			new GameObject("Game2AFKVoices").AddComponent<Game2AFKVoices>();
		});
	}

	static bool Waiting() {
		// The camera has reached the top and the controller waits for a platform tap.
		return c.cameraMovement.cameraIsOnTop && c.state == Game2Controller.EState.waitStart;
	}

	/// Waits for the round, opens the platform of the asked toy (or the other) and tilts it into
	/// the column shift places right of the animal's; returns the output's length before the landing.
	static int Drop(bool asked, int shift) {
		// At most 900 frames, so a round that never starts ends the wait.
		for (int i = 0; i < 900 && !Waiting(); i++)
			Engine.Frame();
		// toy0 is the left platform's toy. With asked, the test taps the platform holding the
		// correct toy; without it, the test taps the other one.
		Engine.TapWorld(((c.toy0 == c.toyCorrect) == asked ? c.platformLeft0 : c.platformRight1).transform.position);
		// A column index from 0 to 2 that wraps: an animal in column 2 with shift 1 gives column
		// 0.
		int column = (c.animalPosition + shift) % 3;
		// From y 11.3 at gravity 2 the toy meets the triggers after falling 9.8: x moves 4.9 times gravity's x.
		Input.acceleration = new Vector3(((column - 1) * 3.5f - c.toy.transform.position.x) / 49f, 0, 0);
		int mark = Land();
		Input.acceleration = Vector3.zero;
		return mark;
	}

	/// Runs until the falling toy lands in a column; returns the output's length before the landing.
	static int Land() {
		int mark;
		do {
			// The count is taken before each frame, so after the loop it holds the length from
			// before the frame in which allowMove turned off. Time.time 600 ends the loop if the
			// toy never lands.
			mark = Engine.output.Count;
			Engine.Frame();
		} while (c.toy.allowMove && Time.time < 600);
		return mark;
	}

	static string[] Voices(int from, float seconds) {
		Engine.Run(seconds);
		return Engine.output.Skip(from).Where(l => l.StartsWith("[audio] en/")).Select(l => l.Substring(11)).ToArray();
	}

	static string[] Plays() {
		return Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game4Play").ToArray();
	}

	[Fact]
	public void FiveRightToysWinAToyAndGoBackToTheMenu() {
		Level(1);
		// Voices starts from the mark and runs 3 s, so only what was said from the landing on is
		// returned.
		string[] first = Voices(Drop(true, 0), 3);
		// The level opens with 39 and 26, and the third line is one of 27, 28 and 29.
		Assert.Equal(new[] { "[audio] en/39", "[audio] en/26" }, Host.Lines("[audio] en/").Take(2));
		Assert.Contains(Host.Lines("[audio] en/")[2], new[] { "[audio] en/27", "[audio] en/28", "[audio] en/29" });
		Assert.Equal(new[] { "83" }, first);
		for (int i = 1; i < 5; i++)
			Drop(true, 0);
		// 16 s covers the reward and the load of the menu.
		Engine.Run(16);
		Assert.Equal(4, Conf.getCurrentGame());
		Assert.Equal(1, PlayerPrefs.GetInt("IsPlaneNew"));
		Assert.Single(Enumerable.Range(0, 5), i => PlayerPrefs.GetString("TOY_" + i) == "OK");
		Assert.Equal(5, Plays().Count(l => l.Contains("result=Right")));
		Assert.Single(Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game4Win"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AskedToyInAnotherColumnOrTheOtherToyIsWrong() {
		Level(5);
		// The asked toy in the next column gives 84, 36 and 35; seed 5 gives billy as the animal.
		Assert.Equal(new[] { "84", "36", "35" }, Voices(Drop(true, 1), 3));
		Assert.Equal(EAnimals.billy, c.animal.animalName);
		// The other toy in the right column gives 79, then 35 and 36 in the other order, and no
		// element is won.
		Assert.Equal(new[] { "79", "35", "36" }, Voices(Drop(false, 0), 3));
		Assert.Equal(0, c.currentElement);
		Assert.Equal(2, Plays().Count(l => l.Contains("result=Wrong")));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATapDuringTheIntroIsFollowedByTheAnimalThenTheToyOnce() {
		Level(2);
		// Frames run until 39 is heard, and the tap comes 0.5 s into it.
		while (!Host.Saw("[audio] en/39"))
			Engine.Frame();
		Engine.Run(0.5f);
		int mark = Engine.output.Count;
		Engine.Tap(new Vector2(5, 5));
		// The animal's enum value indexes "27,29,28" and the toy type indexes "31,30,34,32,33":
		// animal 1 gives 29, and toy 2 gives 34.
		string animal = "27,29,28".Split(',')[(int)c.animal.animalName], toy = "31,30,34,32,33".Split(',')[(int)c.toyCorrect.type];
		Assert.Equal(new[] { animal, toy }, Voices(mark, 4).Where(v => v != "26"));
	}

	[Fact]
	public void PlatformOpensOnlyOnceTheCameraIsOnTop() {
		Level(1);
		// At 7.5 s a tap leaves the toy kinematic with no open sound; 2 s later the same tap opens
		// the platform.
		Engine.Run(7.5f); // the camera is climbing, the platforms in sight
		Engine.TapWorld(c.platformLeft0.transform.position);
		Assert.True(c.toy0.rigidbody2D.isKinematic);
		Assert.False(Host.Saw("[audio] openPlatform"));
		Engine.Run(2);
		Engine.TapWorld(c.platformLeft0.transform.position);
		Assert.False(c.toy0.rigidbody2D.isKinematic);
		Assert.True(Host.Saw("[audio] openPlatform"));
	}

	[Fact]
	public void ADragMovesTheToyButNotThroughAWall() {
		Level(1);
		Engine.Run(10);
		Engine.TapWorld(c.platformLeft0.transform.position);
		Engine.Run(1.2f); // below y 10 the wall at x -1.5 stands between the toy and a finger 1 unit right
		Rigidbody2D body = c.toy.rigidbody2D;
		Engine.MouseDown(Camera.main.WorldToScreenPoint(c.toy.transform.position + new Vector3(1, 0, 0)));
		Engine.Frame();
		// With the wall between the toy and the finger, the pull adds no x velocity.
		Assert.Equal(0, body.velocity.x);
		Engine.MouseUp();
		Engine.Frame();
		Engine.MouseDown(Camera.main.WorldToScreenPoint(c.toy.transform.position - new Vector3(1, 0, 0)));
		Engine.Frame();
		// With nothing between them the toy moves left at -8, checked to one decimal place.
		Assert.Equal(-8, body.velocity.x, 1);
		Engine.MouseUp();
		Land();
		// A drop moved by the finger is logged as mode=Tap.
		Assert.Contains("mode=Tap", Plays()[0]);
	}
}
