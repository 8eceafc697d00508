/*
 * Drives the Menu level in its locked and bought states. Boot registers every level the menu can
 * load and builds the boot objects with InAppPurchase. It also creates the Game5 plane prefabs and
 * can raise a purchase. Enter loads Menu, whose scene the Menu method builds anew on each load.
 * Worlds one to six sit at x = 2 * i - 7, the same point TapWorld taps. Tests check voices,
 * padlocks, animal shaders, analytics lines and which level ends up loaded.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests {

	/// <summary>
	/// Shared by every test; the controller receives these two, and ShaderOf results are compared
	/// against them by reference.
	/// </summary>
	static Shader block = Shader.Find("Block"), normal = Shader.Find("Normal");

	/// The boot with InAppPurchase on googlePlay and the plane prefabs (bought when the test raises the purchase).
	internal static void Boot(bool bought) {
		Host.Start();
		// Menu is built by the Menu method, while every other level gets only a camera, so loading
		// a game changes little beyond the loaded level name.
		Engine.RegisterLevel("Menu", 3, Menu);
		foreach (string level in "emptyScene Intro TreeHouse Game1 Game2 Game3 Game4 Game5".Split())
			Engine.RegisterLevel(level, 9, () => Host.Camera());
		Engine.Build(() => {
			Host.Boot();
			new GameObject("InAppPurchase").AddComponent<InAppPurchase>();
		});
		// The plane prefab's button sits three units above the origin with world parameter 5 and
		// no listener. A tap at (0, 3, 0) is expected to reach Game5.
		GameObject plane = Engine.Prefab("Game5OneAnimal");
		GameObject body = Engine.Child(plane, "plane"), animals = Engine.Child(body, "animals"), button = Engine.Child(plane, "button");
		button.transform.localPosition = new Vector3(0, 3, 0);
		body.AddComponent<MenuPlane>().planeAnimals = animals.transform;
		Touchable(button, null, 5);
		Engine.Prefab("MenuPlaneAnimals/bobby").AddComponent<Animator>();
		// One frame lets the boot objects start before any purchase event is raised.
		Engine.Frame();
		if (bought)
			Purchase();
	}

	internal static MenuController Enter() {
		Engine.LoadLevel("Menu");
		return MenuController.instance;
	}

	static void Purchase() {
		// Raises the full-game purchase directly through StoreEvents, with no store screen
		// involved.
		StoreEvents.OnMarketPurchase(GameStoreAssets.FULLGAME_CONSUMABLE_ITEM, "token", "");
	}

	/// <summary>
	/// The Button sends gameClick with the world number as its parameter to the given listener.
	/// </summary>
	static void Touchable(GameObject go, GameObject listener, int world) {
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		Button button = go.AddComponent<Button>();
		button.listener = listener;
		button.message = "gameClick";
		button.sendParameter = true;
		button.parameter = world;
	}

	/// The Menu level: the controller's object, four animals, three roads, six worlds, four padlocks, the tree-house notice.
	static void Menu() {
		Host.Camera();
		Host.Sound();
		new GameObject("MultiTouchButtonController").AddComponent<MultiTouchButtonController>();
		GameObject menu = new GameObject("Menu");
		MenuController controller = menu.AddComponent<MenuController>();
		StandByAnimation idle = menu.AddComponent<StandByAnimation>();
		MenuBlock menuBlock = menu.AddComponent<MenuBlock>();
		controller.normalShader = normal;
		controller.blockShader = block;
		GameObject[] animals = new[] { "cowy", "lisa", "billy", "bobby" }.Select(n => new GameObject(n)).ToArray();
		foreach (GameObject a in animals) {
			a.AddComponent<SpriteRenderer>();
			// Enum.Parse throws if an object name is not an EAnimals value, so these names must
			// match the enum.
			idle.animalAnimationList.Add(new StandByAnimation.AnimalAnimation { animator = a.AddComponent<Animator>(), animalType = (EAnimals)System.Enum.Parse(typeof(EAnimals), a.name) });
		}
		controller.cowy = animals[0];
		controller.lisa = animals[1];
		controller.billy = animals[2];
		controller.bobby = animals[3];
		// Each road has one point and one second between points. The tests expect road 0's point
		// to be active at 1.5 seconds and road 1's not yet, with every road gone by 4.5 seconds.
		controller.roads = Enumerable.Range(0, 3).Select(i => {
			GameObject road = new GameObject("road" + i);
			GameObject point = Engine.Child(road, "point");
			point.AddComponent<SpriteRenderer>();
			RoadAnimation animation = road.AddComponent<RoadAnimation>();
			animation.points = new[] { point };
			animation.timeBetweenPoints = 1;
			return animation;
		}).ToArray();
		controller.levels = Enumerable.Range(1, 6).Select(i => {
			GameObject level = new GameObject("level" + i);
			// World i sits at x = 2i - 7: world 1 at -5, world 6 at 5.
			level.transform.position = new Vector3(2 * i - 7, 0, 0);
			GameObject button = Engine.Child(level, "button");
			Touchable(button, menu, i);
			button.AddComponent<ChangeColorWhenTouch>();
			return level;
		}).ToArray();
		// Each background is the first SpriteRenderer under the level, the one Touchable put on
		// its button.
		menuBlock.gamesBackground = controller.levels.Select(l => l.GetComponentInChildren<SpriteRenderer>()).ToArray();
		// Four padlocks, for worlds 2 to 5, the ones the locked test expects to open the padlock
		// window.
		controller.padlocks = Enumerable.Range(2, 4).Select(i => new GameObject("padlock" + i)).ToArray();
		controller.gamesFather = new GameObject("games").transform;
		GameObject notice = new GameObject("TreeHouseNotification");
		notice.AddComponent<Animator>();
		notice.AddComponent<TreeHouseNotification>();
	}

	static void TapWorld(int world) {
		Engine.TapWorld(new Vector3(2 * world - 7, 0, 0));
		// Two seconds cover the transition after the tap.
		Engine.Run(2);
	}

	static Shader ShaderOf(GameObject animal) {
		return animal.GetComponent<SpriteRenderer>().material.shader;
	}

	[Fact]
	public void LockedMenuSpeaksAndEntersWorldOne() {
		Boot(false);
		Enter();
		Engine.Run(14);
		// Three voices by fourteen seconds; two seconds later the list holds four lines, with 2
		// repeated.
		Assert.Equal(3, Host.Lines("[audio] en/").Length);
		Engine.Run(2);
		Assert.Equal(new[] { "[audio] en/1", "[audio] en/1b", "[audio] en/2", "[audio] en/2" }, Host.Lines("[audio] en/"));
		TapWorld(1);
		Assert.True(Host.Saw("[audio] en/5"));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(Game1Enter)"));
		Assert.False(Music.instance.audio.isPlaying);
		Assert.Equal("Game1", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LockedWorldsShowPadlocksAndOpenThePadlock() {
		Boot(false);
		MenuController menu = Enter();
		Engine.Run(1.5f);
		Assert.True(menu.roads[0].points[0].activeSelf);
		Assert.False(menu.roads[1].points[0].activeSelf);
		Engine.Run(3);
		// Unity's overloaded == makes destroyed roads compare equal to null.
		Assert.All(menu.roads, r => Assert.True(r == null));
		Assert.All(menu.padlocks, p => Assert.True(p.activeSelf));
		Assert.Equal(new[] { null, block, block, block }, new[] { menu.cowy, menu.lisa, menu.billy, menu.bobby }.Select(ShaderOf));
		for (int world = 2; world <= 5; world++) {
			TapWorld(world);
			PadlockInicializer padlock = GameObject.Find("Padlock").GetComponent<PadlockInicializer>();
			// Flips the GUI rect's top-left origin to screen coordinates for a 768-pixel height,
			// stepping one pixel inside the corner. With closeRect at (10, 20), the tap lands at
			// (11, 747).
			Engine.Tap(new Vector2(padlock.closeRect.x + 1, 768 - padlock.closeRect.y - 1));
			Engine.Frame();
			Assert.Null(GameObject.Find("Padlock"));
		}
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(InAppPurchase.instance.fullGameUnlocked);
		TapWorld(6);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(HouseEnter)"));
		Assert.Equal("TreeHouse", Application.loadedLevelName);
		Enter();
		Engine.Frame();
		// Escape in the menu is expected to load Intro.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(2);
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BoughtMenuOpensEveryWorldWithTheSwapOfTwoAndFour() {
		Boot(true);
		MenuController menu = Enter();
		Engine.Run(5);
		Assert.All(menu.padlocks, p => Assert.False(p.activeSelf));
		Assert.NotNull(GameObject.Find("bobby(Clone)"));
		// Worlds 2 and 4 are crossed: world 2 logs Game4Enter and loads Game2, and world 4 logs
		// Game2Enter and loads Game4.
		TapWorld(2);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(Game4Enter)"));
		Assert.Equal("Game2", Application.loadedLevelName);
		Enter();
		Engine.Frame();
		TapWorld(4);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(Game2Enter)"));
		Assert.Equal("Game4", Application.loadedLevelName);
		Enter();
		Engine.Frame();
		// The plane button sits at (0, 3, 0) and opens Game5 as current game 5.
		Engine.TapWorld(new Vector3(0, 3, 0));
		Engine.Run(2);
		Assert.Equal(5, Conf.getCurrentGame());
		Assert.Equal("Game5", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PurchaseFromThePadlockUnlocksTheMenuInPlace() {
		Boot(false);
		MenuController menu = Enter();
		Engine.Run(5);
		TapWorld(3);
		Purchase();
		Engine.Frame();
		Assert.Null(GameObject.Find("Padlock"));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(LockedPurchased)"));
		Assert.All(new[] { menu.cowy, menu.lisa, menu.billy, menu.bobby }, a => Assert.Same(normal, ShaderOf(a)));
		Assert.All(menu.padlocks, p => Assert.False(p.activeSelf));
		Assert.NotNull(GameObject.Find("bobby(Clone)"));
		// A single scene line shows that the purchase unlocked the menu without reloading it.
		Assert.Single(Host.Lines("[scene] "));
		TapWorld(3);
		Assert.Equal("Game3", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PlaneNoticeAndTreeHouseNotificationPlayOnce() {
		Boot(false);
		// Both flags set; the notification shows on the first entry and is off on the second.
		PlayerPrefs.SetInt("IsPlaneNew", 1);
		PlayerPrefs.SetInt("TreeHouseNotification", 1);
		Enter();
		Engine.Run(8);
		Animator notice = GameObject.Find("TreeHouseNotification").GetComponent<Animator>();
		Assert.True(notice.GetBool("Notification"));
		Enter();
		Engine.Run(1);
		Assert.False(GameObject.Find("TreeHouseNotification").GetComponent<Animator>().GetBool("Notification"));
		Assert.Equal(new[] { "[audio] en/42", "[audio] en/43", "[audio] en/95", "[audio] en/1" }, Host.Lines("[audio] en/"));
		Assert.Empty(Engine.exceptions);
	}
}
