/*
 * Menu and game scenery components are assembled by hand inside Engine.Build, driven with
 * simulated time through Engine.Frame and Engine.Run, and checked by their transforms, animator
 * parameters, audio clips and callbacks. Each test starts from Host.Start. References to the built
 * components are kept in locals declared before Build so the assertions can reach them afterwards.
 * Helpers create objects at a position (On) and record idle animator values over fixed 0.25 s
 * frames (Idles), and a RoadEnd component counts the road's end callback.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// In MenuController's place: counts the roads' callbacks.
public class RoadEnd : MonoBehaviour {
	/// <summary>
	/// Incremented once per callback; the road tests expect exactly 1 after the road has finished,
	/// so a repeated call shows up here.
	/// </summary>
	public int calls;
	/// <summary>
	/// Reached only by name, through the "roadsAnimation" string handed to startAnimation; renaming
	/// it leaves calls at 0.
	/// </summary>
	void roadsAnimation() { calls++; }
}

public class SceneryTests {

	/// <summary>
	/// Creates a root object, or with a parent a child through Engine.Child, and places it at (x,
	/// y, 0) in local space so children sit relative to their parent. Returns the new component of
	/// type T, and is used both inside Engine.Build and after it.
	/// </summary>
	static T On<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component {
		GameObject go = parent == null ? new GameObject(name) : Engine.Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	/// The idle numbers each animator shows and when (dt 0.25 s, exact in floats).
	static string[] Idles(float seconds, params Animator[] animators) {
		// Entries start as null; C# string concatenation treats null as empty, so an animator that
		// never leaves 0 keeps a null entry rather than "".
		string[] seen = new string[animators.Length];
		// Runs seconds * 4 frames of 0.25 s each, so 35 s gives 140 frames. A value held over
		// several frames is appended once per frame.
		for (int i = 0; i < seconds * 4; i++) {
			Engine.Frame(0.25f);
			for (int a = 0; a < animators.Length; a++)
				if (animators[a].GetInteger("standBy") != 0)
					seen[a] += animators[a].GetInteger("standBy") + "@" + Time.time + " ";
		}
		return seen;
	}

	/// <summary>
	/// One long run over all the menu scenery pieces in four phases: after the first frames, after
	/// about 1.13 s more, after about 1.15 s more, and after a further second, each phase asserting
	/// where each piece has got to. The xUnit float overload of Assert.Equal takes its third
	/// argument as the number of decimal places compared.
	/// </summary>
	[Fact]
	public void MenuSceneryMovesAsItRuns() {
		Host.Start();
		StandByAnimations idles = null;
		RoadAnimation road = null;
		WorldRotation world = null;
		CloudMovement sun = null;
		UpAndDown balloon = null;
		ActiveMoment sparkle = null;
		PhysicsBorders borders = null;
		SpecificGravity2D falling = null;
		StarEffectController stars = null;
		RandomAnimal random = null;
		Oscillate logo = null;
		Helm helm = null;
		RopeLineRender rope = null;
		GeneralMarker marker = null;
		Engine.Build(() => {
			Host.Camera();
			Host.Sound();
			idles = On<StandByAnimations>("menu");
			idles.cowy = On<Animator>("cowy");
			road = On<RoadAnimation>("road");
			road.points = Enumerable.Range(0, 3).Select(i => On<SpriteRenderer>("point" + i, i, 0, road.gameObject).gameObject).ToArray();
			road.timeBetweenPoints = 0.5f;
			world = On<WorldRotation>("world");
			world.position = 0;
			world.finishRotation = 360;
			world.render = world.gameObject.AddComponent<SpriteRenderer>();
			sun = On<CloudMovement>("sun");
			sun.startPosition = new Vector3(-10, 8, 0);
			sun.endPosition = new Vector3(10, 8, 0);
			sun.time = 4.8f;
			sun.pos = 0.25f;
			sun.gameObject.AddComponent<ChangeSunScale>();
			balloon = On<UpAndDown>("balloon", 1, 1);
			balloon.velocity = 1;
			balloon.movementY = 2;
			sparkle = On<ActiveMoment>("sparkleMoment");
			sparkle.obj = new GameObject("sparkle");
			sparkle.timeActive = 1;
			sparkle.timeDeactive = 2;
			sparkle.startActive = true;
			borders = On<PhysicsBorders>("borders");
			borders.left = new GameObject("left").transform;
			borders.right = new GameObject("right").transform;
			falling = On<SpecificGravity2D>("snow");
			falling.gravity = new Vector2(0, -3);
			Rigidbody2D body = falling.gameObject.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			body.mass = 2;
			stars = On<StarEffectController>("stars");
			for (int i = 0; i < 2; i++) {
				StarEffect star = On<StarEffect>("star" + i, 0, 0, stars.gameObject);
				star.gameObject.AddComponent<Animator>();
				star.startTime = i;
			}
			random = On<RandomAnimal>("animals");
			GameObject[] three = new[] { "cowy", "lisa", "billy" }.Select(n => Engine.Child(random.gameObject, n)).ToArray();
			System.Array.ForEach(three, a => a.SetActive(false));
			random.cowy = three[0];
			random.lisa = three[1];
			random.billy = three[2];
			logo = On<Oscillate>("logo");
			logo.startPosition = 1;
			helm = On<Helm>("helm");
			helm.gameObject.AddComponent<AudioSource>().loop = true;
			helm.slowSound = Resources.Load<AudioClip>("Sounds/slow");
			helm.fastSound = Resources.Load<AudioClip>("Sounds/fast");
			On<DestroyAfterTime>("puff").time = 2;
			rope = On<RopeLineRender>("basket", 2, -3);
			rope.gameObject.AddComponent<LineRenderer>();
			rope.from = new GameObject("hook").transform;
			marker = On<GeneralMarker>("marker");
			marker.slots = Enumerable.Range(0, 5).Select(i => On<SpriteRenderer>("slot" + i, -4 + 2 * i, 4, marker.gameObject)).ToArray();
			marker.elementSprites = marker.slots.Select(s => Resources.Load<Sprite>(s.name)).ToArray();
		});
		// Created after Build, it stands in for the menu controller that receives the road's end
		// callback.
		RoadEnd menu = On<RoadEnd>("MenuController");
		road.startAnimation(menu.gameObject, "roadsAnimation");
		stars.makeStars();
		// The marker's random order feeds the flying instrument: its type is the third entry and
		// init receives the same order. By the last phase the instrument object is gone and slot 3
		// shows at alpha 0.3.
		int[] order = marker.generateRandomElementOrder();
		InstrumentAnimation flying = On<InstrumentAnimation>("drum", 0, -2);
		flying.type = order[2];
		flying.init(marker, 3, order);
		Engine.Frame();
		Assert.Equal(0f, helm.audio.volume);
		// The fast clip is expected only after this push, one frame later; after the later runs
		// the helm is back on its slow clip.
		helm.force(100);
		Engine.Frame();
		Assert.Equal(helm.fastSound, helm.audio.clip);
		Assert.Equal(2, idles.cowy.GetInteger("standBy"));
		Assert.Equal(7.1667f, borders.right.position.x, 3);
		Assert.Equal(-7.1667f, borders.left.position.x, 3);
		Assert.Null(borders.GetComponent<PhysicsBorders>());
		// GetComponentsInChildren by default lists active objects only and includes the root's own
		// Transform, so subtracting 1 means exactly one of the three inactive animals was switched
		// on.
		Assert.Equal(1, random.GetComponentsInChildren<Transform>().Length - 1);
		Assert.True(stars.transform.GetChild(0).GetComponent<Animator>().GetBool("show"));
		Assert.False(stars.transform.GetChild(1).GetComponent<Animator>().GetBool("show"));
		Engine.Run(1.13f);
		Assert.Equal(108f, world.transform.eulerAngles.z, 2);
		Assert.Equal(-3.6f, falling.rigidbody2D.velocity.y, 4);
		// Flips gravity for every SpecificGravity2D; the snow's downward speed of -3.6 is expected
		// to shrink to about -0.1 by the next check.
		SpecificGravity2D.changeAllSpecificGravity(new Vector2(0, 3));
		// The world is expected to keep turning with its renderer off, from 108 degrees now to
		// about 183 at the next check.
		world.render.enabled = false;
		Assert.Equal(0.95f, sun.transform.localScale.x, 4);
		Assert.Equal(0f, sun.transform.localPosition.x, 4);
		Assert.Equal(2, road.points.Count(p => p.activeSelf));
		Assert.False(sparkle.obj.activeSelf);
		Assert.True(stars.transform.GetChild(1).GetComponent<Animator>().GetBool("show"));
		Engine.Run(1.15f);
		Assert.Equal(0.804f, sun.transform.localScale.x, 3);
		Assert.Equal(-0.1f, falling.rigidbody2D.velocity.y, 3);
		Assert.Equal(183f, world.transform.eulerAngles.z, 0);
		Assert.InRange(logo.angle, -10, -9.5f);
		Assert.Equal(helm.slowSound, helm.audio.clip);
		Assert.Null(GameObject.Find("puff"));
		Assert.Equal(1, menu.calls);
		Engine.Run(1);
		Assert.True(sparkle.obj.activeSelf);
		Assert.Null(GameObject.Find("drum"));
		Assert.Equal(0.3f, marker.slots[3].color.a);
		Assert.Equal(1.633f, balloon.transform.localPosition.y, 3);
		Assert.Equal(new Vector3(2, -3, 0), rope.GetComponent<LineRenderer>().positions[1]);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Sets the private rotationVelocity by reflection; if that field is renamed, GetField returns
	/// null and SetValue throws. localEulerAngles wraps into [0, 360): at 30 degrees per second, 45
	/// s give 1350, read as 270, and 46 s give 1380, read as 300. The difference of 30 holds only
	/// because no wrap falls inside the last second.
	/// </summary>
	[Fact]
	public void APropellerTurnsAsMuchInASecondLateInPlayAsEarly() {
		Host.Start();
		RotateObject propeller = null;
		Engine.Build(() => propeller = On<RotateObject>("propeller"));
		typeof(RotateObject).GetField("rotationVelocity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(propeller, 30f);
		Engine.Run(1);
		Assert.Equal(30f, propeller.transform.localEulerAngles.z, 2);
		Engine.Run(44);
		float late = propeller.transform.localEulerAngles.z;
		Engine.Run(1);
		Assert.Equal(30f, propeller.transform.localEulerAngles.z - late, 2);
	}

	/// <summary>
	/// Two menu animators and two game animals registered through addAnimal run for 35 s, and each
	/// one's sequence of idle values is compared; the values climb and then come back to 1. Only
	/// the menu cowy's sequence is compared in full, the others by prefix.
	/// </summary>
	[Fact]
	public void IdleTablesWrapAtTheirSize() {
		Host.Start();
		StandByAnimations menu = null;
		Engine.Build(() => {
			menu = On<StandByAnimations>("menu");
			menu.bobbyJacket = false;
			menu.cowy = On<Animator>("cowy");
			menu.bobby = On<Animator>("bobby");
		});
		StandByAnimation game = On<StandByAnimation>("game");
		game.addAnimal(EAnimals.lisa, On<Animator>("lisa").gameObject);
		game.addAnimal(EAnimals.bobby, On<Animator>("bobby").gameObject, true);
		string[] seen = Idles(35, menu.cowy, menu.bobby, game.animalAnimationList[0].animator, game.animalAnimationList[1].animator);
		Assert.Equal("2@0.25 3@4.25 4@8.25 5@16.25 6@24.25 7@28.25 1@32.25 2@34.25 ", seen[0]);
		Assert.StartsWith("2@0.25 3@4 4@7 5@11.5 1@12.75 2@17.25 ", seen[1]);
		Assert.StartsWith("2@0.25 3@3.25 4@9.25 1@15.25 2@20.25 ", seen[2]);
		Assert.StartsWith("2@0.25 3@3.25 4@5.25 5@11.25 1@17.25 2@21.25 ", seen[3]);
	}

	/// <summary>
	/// The points switch off when the animation starts. The callback must not come early and must
	/// come exactly once. After hide the points fade over about a second until the road object
	/// destroys itself.
	/// </summary>
	[Fact]
	public void RoadCallsBackOnceThenFadesAway() {
		Host.Start();
		RoadAnimation road = On<RoadAnimation>("road");
		road.points = new[] { On<SpriteRenderer>("a").gameObject, On<SpriteRenderer>("b").gameObject };
		road.timeBetweenPoints = 0.5f;
		RoadEnd menu = On<RoadEnd>("menu");
		Engine.Run(1);
		road.startAnimation(menu.gameObject, "roadsAnimation");
		Assert.False(road.points[0].activeSelf);
		Engine.Frame(3);
		Assert.Equal(0, menu.calls);
		Engine.Run(5);
		Assert.Equal(1, menu.calls);
		Assert.True(road.points[1].activeSelf);
		road.hide();
		Engine.Run(0.5f);
		Assert.Equal(0.5f, road.points[0].GetComponent<SpriteRenderer>().color.a, 1);
		Engine.Run(0.6f);
		// A destroyed Unity object compares as false through its bool conversion, so this checks
		// that the road removed itself.
		Assert.False(road);
	}

	/// <summary>
	/// round + i == 0 is true only on the first call of the first round. Every round of five calls
	/// with 5 must return a permutation of 0 to 4, checked after sorting.
	/// </summary>
	[Fact]
	public void NoRandomIntRepeatsWithinARound() {
		Host.Start();
		Random.Seed(7);
		for (int round = 0; round < 20; round++)
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => Util.getNoRepeatRandomInt(5, round + i == 0)).OrderBy(v => v));
	}

	/// <summary>
	/// A clip started through playSoundStringInAnimation is tied to the animator's state: leaving
	/// the state pauses it and leaves its volume unchanged.
	/// </summary>
	[Fact]
	public void SoundTiedToAStatePausesWhenTheStateIsLeft() {
		Host.Start();
		Animator cowy = null;
		Engine.Build(() => {
			Host.Sound();
			cowy = On<Animator>("cowy");
			cowy.gameObject.AddComponent<SoundEvent>();
		});
		cowy.SetState("jump", 2);
		cowy.SendMessage("playSoundStringInAnimation", "Sounds/jump");
		Engine.Run(0.3f);
		Assert.True(cowy.audio.isPlaying);
		cowy.SetState("idle", 1);
		Engine.Frame();
		Assert.False(cowy.audio.isPlaying);
		Assert.Equal(1f, cowy.audio.volume);
		// Under a voice the clip is quieter; once the voice is over, the next is at full volume.
		UtilSound.instance.playSound(Resources.Load<AudioClip>("Voices/hello"), 5);
		cowy.SendMessage("playSoundStringInAnimation", "Sounds/jump");
		Assert.Equal(0.4f, cowy.audio.volume);
		Engine.Run(1.5f);
		cowy.SendMessage("playSoundStringInAnimation", "Sounds/jump");
		Assert.Equal(1f, cowy.audio.volume);
		cowy.SendMessage("playSoundString", "Sounds/step");
		Assert.Equal(2, UtilSound.instance.transform.childCount);
		// Destroy takes effect at the end of the frame, so the frame below is needed before the
		// next playSoundString runs without a UtilSound instance; that call is still expected in
		// the log.
		Object.Destroy(UtilSound.instance.gameObject);
		Engine.Frame();
		cowy.SendMessage("playSoundString", "Sounds/step");
		// The log holds every clip in order, the voice and both steps included, the second step
		// played after the instance was destroyed.
		Assert.Equal(new[] { "[audio] Sounds/jump", "[audio] Voices/hello", "[audio] Sounds/jump", "[audio] Sounds/jump", "[audio] Sounds/step", "[audio] Sounds/step" }, Host.Lines("[audio]"));
	}
}
