/*
 * Plays the Game4 level in the test engine, feeding it taps and accelerometer readings frame by
 * frame. Level builds the prefabs the controller loads and the scene objects it references.
 * Started, Shake and Drop drive the rounds. Each test then reads back the printed audio and
 * analytics lines, PlayerPrefs and the loaded level name. Every test begins with Host.Start so
 * that engine state, output and saved preferences from an earlier test do not leak in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Game4Tests {

	/// <summary>
	/// Puts the Animator on a child named model rather than on the object itself, which is why the
	/// tests reach it with GetComponentInChildren.
	/// </summary>
	static GameObject Animated(GameObject go) {
		Engine.Child(go, "model").AddComponent<Animator>();
		return go;
	}

	/// The Game4 level as it holds its objects, with the prefabs it loads and the boot's objects.
	static Game4Controller Level() {
		// Registered before the build, so that loading either name later during the run builds a
		// scene holding only a camera.
		Engine.RegisterLevel("emptyScene", 0, () => Host.Camera());
		Engine.RegisterLevel("Menu", 1, () => Host.Camera());
		GameObject shake = Engine.Prefab("ShakeTabletEffet");
		Engine.Child(shake, "sprite").AddComponent<SpriteRenderer>();
		shake.AddComponent<ShakeTablet>();
		// Makes one baby prefab and one parent prefab for each EGame4Animals value. For a value
		// named x, the baby path is Babys/babyX, with the first letter raised by
		// Util.upperFirstLeter, and the parent path is Parents/x with the name as it stands.
		foreach (EGame4Animals a in System.Enum.GetValues(typeof(EGame4Animals))) {
			GameObject baby = Animated(Engine.Prefab("Babys/baby" + Util.upperFirstLeter(a.ToString())));
			baby.transform.position = new Vector3(Game4Controller.CENTER_OFFSET, 2, 0);
			Rigidbody2D body = baby.AddComponent<Rigidbody2D>();
			// Kinematic with zero gravity scale, so the physics step alone never pulls the baby
			// down; SpecificGravity2D and LinearMovement are what move it.
			body.isKinematic = true;
			body.gravityScale = 0;
			baby.AddComponent<SpecificGravity2D>();
			baby.AddComponent<LinearMovement>();
			baby.AddComponent<Baby>();
			GameObject parent = Animated(Engine.Prefab("Parents/" + a));
			parent.transform.position = new Vector3(0, -3, 0);
			// A 2 by 3 collider gives the tap a target, and the Button sends selfTouch back to the
			// parent itself.
			parent.AddComponent<BoxCollider2D>().size = new Vector2(2, 3);
			Button button = parent.AddComponent<Button>();
			button.listener = parent;
			button.message = "selfTouch";
			parent.AddComponent<LinearMovement>();
			parent.AddComponent<IceMother>();
		}
		foreach (string v in new[] { "Plane", "Helicopter", "AirBallon" }) {
			GameObject vehicle = Engine.Prefab("Vehicles/ice" + v);
			GameObject basket = Engine.Child(vehicle, "cesta");
			// Only the balloon gets AirBallonGame4 with its basket; the first test expects the
			// other two vehicles to carry UpAndDown during play, which this setup never adds.
			if (v == "AirBallon")
				vehicle.AddComponent<AirBallonGame4>().cesta = basket.transform;
		}
		// The three animals that can ride a vehicle; bobby is not among them, which the first test
		// relies on for its starting value.
		foreach (EAnimals a in new[] { EAnimals.cowy, EAnimals.lisa, EAnimals.billy })
			Animated(Engine.Prefab("VehicleAnimal/ice" + Util.upperFirstLeter(a.ToString()))).AddComponent<Game4Animal>().type = a;
		Game4Controller controller = null;
		// The controller is captured from inside the build callback and returned once Engine.Build
		// has finished.
		Engine.Build(() => {
			Host.Boot();
			GameObject game = new GameObject("Game4Controller");
			game.AddComponent<StandByAnimation>();
			game.AddComponent<MoveBabyWithFinger>().enabled = false;
			// Shake events go to the same object, so the Game4Controller added below receives
			// dropBaby.
			ShakeDetection detection = game.AddComponent<ShakeDetection>();
			detection.listener = game;
			detection.message = "dropBaby";
			controller = game.AddComponent<Game4Controller>();
			controller.marker = new GameObject("GeneralMarker").AddComponent<GeneralMarker>();
			// Five marker slots and five sprites, one for each of the five rounds the first test
			// plays to win.
			controller.marker.slots = Enumerable.Range(0, 5).Select(i => Engine.Child(controller.marker.gameObject, "slot" + i).AddComponent<SpriteRenderer>()).ToArray();
			controller.marker.elementSprites = Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>("Marker/" + i)).ToArray();
			controller.bobby = Animated(new GameObject("bobby"));
			// Bobby starts below the screen; the first test expects him at y = -3 after six
			// seconds.
			controller.bobby.transform.position = new Vector3(0, -7.6f, 0);
			controller.bobby.AddComponent<LinearMovement>();
			controller.frontCamera = new GameObject("frontCamera").transform;
			controller.vehicleParent = new GameObject("vehicles").transform;
			controller.backButttonTransform = new GameObject("back").transform;
			controller.starEffectControler = new GameObject("stars").AddComponent<StarEffectController>();
			new GameObject("Game4Voices").AddComponent<Game4Voices>();
			new GameObject("Game4AFKVoices").AddComponent<Game4AFKVoices>();
		});
		return controller;
	}

	/// Skips the intro with a tap once the shake-tablet effect is gone.
	static Game4Controller Started() {
		Game4Controller game = Level();
		// Three seconds let the shake-tablet effect finish before the tap that skips the intro.
		Engine.Run(3);
		Engine.Tap(new Vector2(100, 100));
		Engine.Run(1);
		return game;
	}

	/// Shakes the tablet; the last shake (the drop) leans toward s.
	static void Shake(float s) {
		// A zero reading first sets the baseline, then four frames alternate -s, s, -s, s. The
		// last reading is therefore s: for s = -1 the sequence is 1, -1, 1, -1, ending leaning
		// left.
		Input.acceleration = Vector3.zero;
		Engine.Frame();
		for (int i = 0; i < 4; i++) {
			Input.acceleration = new Vector3(i % 2 == 0 ? -s : s, 0, 0);
			Engine.Frame();
		}
	}

	/// Drops the baby and tilts the tablet to a side; runs until the next round has come.
	static void Drop(bool right) {
		float s = right ? 1 : -1;
		Shake(s);
		// After the shake, the tilt is held at s for ten seconds while the baby falls and the next
		// round begins.
		Input.acceleration = new Vector3(s, 0, 0);
		Engine.Run(10);
	}

	static string[] Voices(params string[] codes) {
		// Substring(11) strips the 11-character prefix "[audio] en/", and the matching codes are
		// kept in the order they were printed.
		return Host.Lines("[audio] en/").Where(l => codes.Contains(l.Substring(11))).ToArray();
	}

	[Fact]
	public void FiveBabiesDroppedToTheirParentsWinAnAnimal() {
		Host.Start();
		Random.Seed(1);
		Game4Controller game = Level();
		Engine.Run(6);
		Assert.Equal(-3, game.bobby.transform.position.y, 2);
		Engine.Run(3);
		Assert.Equal(new[] { "[audio] en/40", "[audio] en/41", "[audio] en/42" }, Voices("40", "41", "42"));
		// The vehicle starts as -1 and the carrier as bobby, so the first NotEqual checks pass.
		// Inside each NotEqual, the old value is read before the assignment stores the new one, so
		// every round must differ from the round before.
		EGame4Vehicle vehicle = (EGame4Vehicle)(-1);
		EAnimals carrier = EAnimals.bobby;
		for (int i = 0; i < 5; i++) {
			Assert.NotEqual(vehicle, vehicle = game.typeOfVehicle);
			Assert.NotEqual(carrier, carrier = game.vehicleAnimal.GetComponent<Game4Animal>().type);
			Assert.Equal(vehicle != EGame4Vehicle.airBallon, game.vehicle.GetComponent<UpAndDown>() != null);
			// The correct parent stands on the right exactly when correctIsRight is true, which is
			// the side Drop then tilts toward.
			Assert.Equal(game.correctIsRight, GameObject.Find(game.typeOfAnimal + "(Clone)").transform.position.x > 0);
			Drop(game.correctIsRight);
		}
		Engine.Run(10);
		Assert.Equal(new[] { "83", "82", "83b", "82", "83", "56" }, Voices("82", "83", "83b", "56").Select(l => l.Substring(11)));
		Assert.All(game.marker.slots, slot => Assert.Equal(Color.white, slot.color));
		// Winning records 2 as the current game. Index [4] is the fifth Game2Play line, the last
		// round's, at level 5.
		Assert.Equal(2, Conf.getCurrentGame());
		// Exactly one of the five ANIMAL_ keys is set to OK after a single win.
		Assert.Single(Enumerable.Range(0, 5), n => PlayerPrefs.GetString("ANIMAL_" + n) == "OK");
		Assert.Single(Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game2Win"));
		Assert.Contains("mode=Shake, result=Right, level=5", Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game2Play")[4]);
		Assert.Single(Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game2Time"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WrongSideSaddensTheMotherAndCallsTheBaby() {
		Host.Start();
		Game4Controller game = Started();
		// The expected call code is picked by the enum's integer value, so it depends on the order
		// of EGame4Animals.
		string call = new[] { "50", "49", "48", "47", "47b" }[(int)game.typeOfAnimal];
		Animator mother = GameObject.Find(game.typeOfAnimal + "(Clone)").GetComponentInChildren<Animator>();
		for (int i = 0; i < 4; i++)
			Drop(!game.correctIsRight);
		Assert.True(mother.GetBool("sad"));
		Assert.True(game.bobby.GetComponentInChildren<Animator>().GetBool("nono"));
		// Four wrong drops, and currentAnimal stays 0 because no round was won.
		Assert.Equal(new[] { "57", call, "84", call, "57", "81", "57" }, Voices("57", "84", "81", call).Select(l => l.Substring(11)));
		Assert.Equal(0, game.currentAnimal);
	}

	[Fact]
	public void DragOfTheFallingBabyCountsAsTap() {
		Host.Start();
		Game4Controller game = Started();
		Shake(1);
		// Tilt is cleared after the shake so that only the drag affects the falling baby; it is
		// dragged five world units right over 0.3 seconds.
		Input.acceleration = Vector3.zero;
		Vector3 baby = game.baby.transform.position;
		Engine.MouseDown(Camera.main.WorldToScreenPoint(baby));
		Engine.Frame();
		Input.mousePosition = Camera.main.WorldToScreenPoint(baby + new Vector3(5, 0, 0));
		Engine.Run(0.3f);
		Engine.MouseUp();
		Engine.Run(3);
		Assert.Contains("mode=Tap", Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game2Play")[0]);
	}

	[Fact]
	public void AllAnimalsOwnedReturnsToTheMenuSooner() {
		Host.Start();
		// With all five animals already owned, the test expects the Menu after only three seconds,
		// against ten in the first test.
		for (int n = 0; n < 5; n++)
			PlayerPrefs.SetString("ANIMAL_" + n, "OK");
		Game4Controller game = Started();
		for (int i = 0; i < 5; i++)
			Drop(game.correctIsRight);
		Engine.Run(3);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
