using System.Linq;
using UnityEngine;
using Xunit;

public class Game3Tests {

	static Game3Controller game;

	/// The Game3 level as the scene holds it, with its prefabs.
	static void Level() {
		Host.Start();
		Game3AFKVoices.counting = false; // a static that outlasts the level
		GameObject shake = Engine.Prefab("ShakeTabletEffet");
		Engine.Child(shake, "backdrop").AddComponent<SpriteRenderer>();
		shake.AddComponent<ShakeTablet>();
		foreach (string name in new[] { "Cowy", "Lisa", "Billy" }) {
			GameObject animal = Engine.Prefab("ShakeForest" + name);
			animal.transform.position = new Vector3(-4, -3, 0);
			GameObject body = Engine.Child(animal, "body");
			Engine.Child(body, "mesh").AddComponent<MeshFilter>();
			Engine.Child(animal, "mouth").transform.localPosition = new Vector3(1, 1, 0);
			body.AddComponent<Animator>();
			body.AddComponent<AnimationEvents>();
			animal.AddComponent<Game3Animal>().mouth = animal.transform.Find("mouth");
		}
		foreach (EGame3Fruits type in System.Enum.GetValues(typeof(EGame3Fruits))) {
			GameObject fruit = Engine.Prefab(type.ToString());
			Engine.Child(fruit, "leaf");
			fruit.AddComponent<Rigidbody2D>().isKinematic = true;
			fruit.AddComponent<BoxCollider2D>();
			fruit.AddComponent<Animator>();
			fruit.AddComponent<Fruit>().type = type;
		}
		Engine.Build(() => {
			Host.Boot();
			GameObject fruits = new GameObject("Fruits");
			Transform[] slots = new Transform[10];
			for (int i = 0; i < slots.Length; i++) {
				slots[i] = Engine.Child(fruits, "slot" + i).transform;
				slots[i].position = new Vector3(i - 4.5f, 3 + i % 2, 0);
			}
			GameObject ground = new GameObject("ground");
			Fruits f = fruits.AddComponent<Fruits>();
			typeof(CreateFruits).GetField("positions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fruits.AddComponent<CreateFruits>(), slots);
			DropFruits drop = fruits.AddComponent<DropFruits>();
			drop.groundFruits = ground.transform;
			TreeTop top = fruits.AddComponent<TreeTop>();
			top.dropFruits = drop;
			GameObject part = new GameObject("branch");
			Rigidbody2D rb = part.AddComponent<Rigidbody2D>();
			rb.gravityScale = 0;
			top.parts = new[] { rb };
			GameObject bubble = new GameObject("Bubble");
			bubble.AddComponent<Animator>();
			Bubble b = bubble.AddComponent<Bubble>();
			b.fruit = Engine.Child(bubble, "fruit").AddComponent<SpriteRenderer>();
			b.textMesh = Engine.Child(bubble, "text").AddComponent<TextMesh>();
			b.signboardMesh = Engine.Child(bubble, "signboard").AddComponent<TextMesh>();
			GameObject mover = new GameObject("Mover");
			ElementMover em = mover.AddComponent<ElementMover>();
			em.layer = 1;
			mover.AddComponent<MoveFruits>().groundFruits = ground.transform;
			GameObject marker = new GameObject("Marker");
			SpriteRenderer[] marks = new SpriteRenderer[5];
			for (int i = 0; i < 5; i++)
				marks[i] = Engine.Child(marker, "slot" + i).AddComponent<SpriteRenderer>();
			GeneralMarker gm = marker.AddComponent<GeneralMarker>();
			gm.slots = marks;
			gm.elementSprites = Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>("Marker/" + i)).ToArray();
			GameObject back = new GameObject("back");
			back.transform.position = new Vector3(-6, 4, 0);
			GameObject go = new GameObject("Game3Controller");
			go.AddComponent<AudioSource>();
			go.AddComponent<StandByAnimation>();
			game = go.AddComponent<Game3Controller>();
			game.fruits = f;
			game.bubble = b;
			game.borders = new GameObject("borders");
			game.elementMover = em;
			game.marker = gm;
			game.backButttonGameObject = back.transform;
			new GameObject("Game3Voices").AddComponent<Game3Voices>();
			new GameObject("Game3AFKVoices").AddComponent<Game3AFKVoices>();
		});
	}

	/// The fruit's appear animations and the animal's show end (the host's part).
	static void Ready() {
		foreach (Fruit f in game.fruits.treeFruits)
			f.SendMessage("enableCanDrop");
		game.animal.GetComponentInChildren<Animator>().SendMessage("finishShowAnimation");
	}

	/// Three taps on the upper tree.
	static void Shake() {
		for (int i = 0; i < 3; i++)
			Engine.TapWorld(new Vector3(0, 4, 0));
	}

	/// Drags the fruit to a point beside the mouth and lets go.
	static void Feed(Fruit fruit, float offset = 0) {
		fruit.rigidbody2D.velocity = Vector2.zero; // the ground has stopped it: the stand-in has no collisions
		Engine.MouseDown(Camera.main.WorldToScreenPoint(fruit.transform.position));
		Engine.Frame();
		Input.mousePosition = Camera.main.WorldToScreenPoint(game.animal.mouth.position + new Vector3(offset, 0, 0));
		Engine.Frame();
		Engine.MouseUp();
		Engine.Frame();
	}

	/// The level after its intro, with the fruit hanging and ready to drop.
	static void Play(int seed) {
		UnityEngine.Random.Seed(seed);
		Level();
		Engine.Run(10);
		Ready();
	}

	/// Shakes the tree until a fruit that matches has fallen.
	static Fruit Fallen(System.Func<Fruit, bool> match) {
		for (int k = 0; k < 30; k++) {
			Fruit f = game.fruits.groundFruits.FirstOrDefault(match);
			if (f != null)
				return f;
			Shake();
		}
		return null;
	}

	/// Shakes the tree and feeds the asked fruit until this many are left.
	static void FeedUntil(int left) {
		for (int k = 0; game.numFruits > left && k < 50; k++) {
			Shake();
			foreach (Fruit f in game.fruits.groundFruits.Where(f => f.type == game.currentFruitType).ToList())
				if (game.numFruits > left)
					Feed(f);
		}
	}

	static string[] Voices() {
		return Host.Lines("[audio] en/").Select(l => l.Substring(11)).ToArray();
	}

	static int EatState() {
		return game.animal.GetComponentInChildren<Animator>().GetInteger("eat");
	}

	[Fact]
	public void FiveRoundsFedWinAFruitAndGoBackToTheMenu() {
		Play(3);
		Engine.RegisterLevel("Menu", 1, () => Host.Camera());
		// cowy asks for 4 bananas: intro, request, then the number
		Assert.Equal(new[] { "59", "60", "61", "66", "88" }, Voices());
		Assert.True(game.fruits.treeFruits.Count(f => f.type == game.currentFruitType) >= 4);
		Assert.Equal("4", game.bubble.signboardMesh.text);
		Assert.Equal("platano", game.bubble.fruit.sprite.name);
		for (int round = 0; round < 5; round++) {
			if (round > 0) {
				Engine.Run(11);
				Ready();
			}
			FeedUntil(0);
			Assert.Equal(round + 1, game.currentRound);
		}
		Assert.True(game.animal.GetComponentInChildren<Animator>().GetBool("burp"));
		Engine.Run(14);
		Assert.Equal("", Application.loadedLevelName);
		Assert.Equal(3, Conf.getCurrentGame());
		Assert.Equal(1, Enumerable.Range(0, 5).Count(i => PlayerPrefs.GetString("FRUIT_" + i) == "OK"));
		Assert.Single(Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game3Win, {level=1"));
		Assert.Equal(21, Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game3Play, {result=Right").Length);
		Engine.Run(3); // 8 s after the reward
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoReminderBetweenRoundsWhenTheLastFruitGoesInDuringOne() {
		Play(3);
		// The fruit shaken down by tilting the tablet, which is no touch: the reminders stay in their first cycle.
		for (int i = 0; game.fruits.groundFruits.Count(f => f.type == game.currentFruitType) < 4 && i < 300; i++) {
			Input.acceleration = new Vector3(i % 2 == 0 ? 0.5f : -0.5f, 0, 0);
			Engine.Frame();
		}
		Input.acceleration = Vector3.zero;
		while (!Voices().Contains("69"))
			Engine.Frame();
		foreach (Fruit f in game.fruits.groundFruits.Where(f => f.type == game.currentFruitType).ToList())
			Feed(f);
		Assert.Equal(1, game.currentRound);
		int said = Voices().Length;
		Engine.Run(6);
		Assert.Empty(Voices().Skip(said));
	}

	[Fact]
	public void AWrongFruitOrOneOutOfReachIsNotEaten() {
		Play(3);
		Fruit wrong = Fallen(f => f.type != game.currentFruitType);
		int count = Engine.output.Count;
		for (int i = 0; i < 3; i++) {
			Feed(wrong);
			Assert.Equal(3, EatState());
			Engine.Run(3);
		}
		// the girl's bad-food line, again with the fruit's name, then 84 and 81
		Assert.Equal(new[] { "79", "79", "66", "84", "81" }, Engine.output.Skip(count).Where(l => l.StartsWith("[audio] en/")).Select(l => l.Substring(11)));
		Assert.Equal(3, Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(Game3Play, {result=Wrong").Length);
		Assert.Equal(4, game.numFruits);
		Fruit right = Fallen(f => f.type == game.currentFruitType);
		Feed(right, 1.5f);
		Assert.Equal(4, game.numFruits);
		Assert.Equal(0, EatState());
		Feed(right, 1);
		Assert.Equal(3, game.numFruits);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OnlyAFruitThatMayDropFallsFromTheShakenTree() {
		UnityEngine.Random.Seed(3);
		Level();
		Engine.Run(10);
		for (int i = 0; i < 4; i++)
			Shake(); // the force passes 2, but no fruit has appeared yet
		Assert.Empty(game.fruits.groundFruits);
		Ready();
		// A finger moved a little, then held still, adds no more force.
		Engine.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(0, 4.8f, 0)));
		Engine.Frame();
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(1, 4.8f, 0));
		Engine.Run(3);
		Engine.MouseUp();
		Engine.Frame();
		Assert.Empty(game.fruits.groundFruits);
		Shake();
		Assert.Single(game.fruits.groundFruits);
		for (int i = 0; i < 4; i++) { // shaking the tablet
			Input.acceleration = new Vector3(i % 2 == 0 ? 0.5f : -0.5f, 0, 0);
			Engine.Frame();
		}
		Assert.Equal(2, game.fruits.groundFruits.Count);
		// A finger moved steadily along the upper tree drops one within a second.
		Engine.Run(2);
		Engine.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(-3.5f, 4.8f, 0)));
		for (int i = 1; i < 60 && game.fruits.groundFruits.Count < 3; i++) {
			Engine.Frame(1f / 60);
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-3.5f + 0.1f * i, 4.8f, 0));
		}
		Engine.MouseUp();
		Engine.Frame();
		Assert.Equal(3, game.fruits.groundFruits.Count);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RemindersSwitchAfterTheFirstTouch() {
		Play(3);
		Engine.Run(35);
		// untouched: the request again, 69, 71 (8, 10, 3 s after the last; the first 71 fell under the number)
		Assert.Equal(new[] { "59", "60", "61", "66", "88", "61", "66", "88", "69", "71" }, Voices());
		Engine.TapWorld(new Vector3(5, -4, 0));
		Engine.Run(5.5f);
		Assert.Equal(10, Voices().Length);
		Engine.Run(24);
		Assert.Equal(new[] { "72", "73", "72" }, Voices().Skip(10));
		// The round ends; the next one starts its reminders from the first again.
		FeedUntil(0);
		Engine.Run(11);
		Ready();
		int said = Voices().Length;
		Engine.Run(30);
		Assert.Contains("69", Voices().Skip(said));
		Assert.DoesNotContain(Voices().Skip(said), v => v == "72" || v == "73");
	}
}
