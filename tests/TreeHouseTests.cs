/*
 * Runs a tree house level built by hand. Won items are stored in PlayerPrefs as INSTRUMENT_i
 * strings: "OK" for won but not yet placed, or "x&y" and "x&y&scale&angle" for placed ones. The
 * level loads placed items as TreeHouseElement objects from a prefab. Tests tap the menu's windows
 * and slots, drag items with one finger, turn and scale them with two, and drop them into a
 * trigger hole, then check transforms and the strings written back. Open must run first, since it
 * resets the host and fills PlayerPrefs before Build loads the level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TreeHouseTests {

	/// <summary>
	/// Set by each Build and read by the tests afterwards; xUnit runs the tests of one class one
	/// after another.
	/// </summary>
	static TreeHouseMenu menu;
	static SpriteRenderer[] slots;
	static TreeHouseWindow[] windows;

	/// The TreeHouse level, loading what the PlayerPrefs set before it hold, run some seconds (by 7 the menu is in and the camera up). A trigger "hole" stands at x 6.
	static void Build(float seconds = 7) {
		// The back button loads Menu, so both levels are registered for the level change.
		Engine.RegisterLevel("emptyScene", 0, () => Host.Camera());
		Engine.RegisterLevel("Menu", 1, () => Host.Camera());
		GameObject prefab = Engine.Prefab("ShakeIt/TreeHouse/element");
		GameObject trigger = Engine.Child(prefab, "collision");
		// Layer 8 is the one bit set in the 1 << 8 mask passed to ElementMover below, so the two
		// must change together.
		prefab.layer = 8;
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<TreeHouseElement>();
		Rigidbody2D body = prefab.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 3;
		prefab.AddComponent<BoxCollider2D>();
		// This child trigger is the part whose scale the turn test checks against the item's.
		trigger.AddComponent<TreeHouseDetectCollision>();
		trigger.AddComponent<BoxCollider2D>().isTrigger = true;
		Engine.Build(() => {
			Host.Boot();
			Camera.main.gameObject.AddComponent<LinearMovement>();
			new GameObject("Controls").AddComponent<Controls>();
			GameObject house = new GameObject("TreeHouse");
			house.AddComponent<TreeHouseData>();
			house.AddComponent<ElementMover>().layer = 1 << 8;
			house.AddComponent<AudioSource>();
			TreeHouseController controller = house.AddComponent<TreeHouseController>();
			GameObject menuObject = new GameObject("TreeHouseMenu");
			menuObject.transform.position = new Vector3(0, -6, 0);
			windows = Enumerable.Range(0, 4).Select(i => {
				// Windows stand at x -3, -1, 1 and 3 at y 2.5 under the menu; each sends
				// windowClick with its index.
				GameObject window = At(Engine.Child(menuObject, "window" + i), -3 + 2 * i, 2.5f);
				AddButton(window, menuObject, "windowClick", i);
				TreeHouseWindow w = window.AddComponent<TreeHouseWindow>();
				w.color = new Color(0.2f * i, 1, 0, 1);
				return w;
			}).ToArray();
			GameObject elementsObject = Engine.Child(menuObject, "elements");
			slots = Enumerable.Range(0, 5).Select(i => {
				// Slots stand at x -4 to 4 in steps of 2, at y 0.5 under the menu. With the menu
				// at y 0 after its move, slot 0 is at world (-4, 0.5), the place a tapped item
				// takes.
				GameObject slot = At(Engine.Child(elementsObject, "slot" + i), -4 + 2 * i, 0.5f);
				slot.AddComponent<Animator>();
				AddButton(slot, menuObject, "touchMenuItem", i);
				return slot.AddComponent<SpriteRenderer>();
			}).ToArray();
			TreeHouseElements elements = elementsObject.AddComponent<TreeHouseElements>();
			elements.elements = slots;
			elements.fruitsMarkerSprites = elements.instrumentsMarkerSprites = elements.toysMarkerSprites = Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>("marker" + i)).ToArray();
			menuObject.AddComponent<LinearMovement>();
			menu = menuObject.AddComponent<TreeHouseMenu>();
			menu.treeHouseWindow = windows;
			menu.partsChangeColor = new[] { Engine.Child(menuObject, "frame").AddComponent<SpriteRenderer>() };
			menu.treeHouseElements = controller.treeHouseElements = elements;
			controller.menu = menu;
			new GameObject("TreeHouseCamera").AddComponent<TreeHouseCamera>();
			AddButton(At(new GameObject("back"), -6, 9), house, "backButton", -1);
			// The 1 by 12 hole centred at (6, -4) covers x 5.5 to 6.5 and y -10 to 2, so a drop at
			// (6, 1) lands inside it.
			BoxCollider2D hole = At(new GameObject("hole"), 6, -4).AddComponent<BoxCollider2D>();
			hole.size = new Vector2(1, 12);
			hole.isTrigger = true;
		});
		Engine.Run(seconds);
	}

	static GameObject At(GameObject go, float x, float y) {
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static void AddButton(GameObject go, GameObject listener, string message, int parameter) {
		go.AddComponent<BoxCollider2D>();
		Button button = go.AddComponent<Button>();
		button.listener = listener;
		button.message = message;
		// Only a parameter of 0 or more is sent; the back button passes -1 to send none.
		button.sendParameter = parameter >= 0;
		button.parameter = parameter;
	}

	static TreeHouseElement Item(int group, int element) {
		// GetComponent gives null on objects without an element, and the bool test skips those;
		// the result is null when no item has that group and index.
		return GameObject.all.Select(g => g.GetComponent<TreeHouseElement>()).FirstOrDefault(e => e && e.numWindows == group && e.numElement == element);
	}

	/// <summary>
	/// Each step gets its own frame, so the press, the move and the release are seen separately.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to) {
		Engine.MouseDown(Camera.main.WorldToScreenPoint(from));
		Engine.Frame();
		Input.mousePosition = Camera.main.WorldToScreenPoint(to);
		Engine.Frame();
		Engine.MouseUp();
		Engine.Frame();
	}

	/// Two fingers, the first holding the item at its place, the second this far from it (screen pixels).
	static void Turn(TreeHouseElement item, params Vector2[] second) {
		// Every frame keeps finger 0 on the item's screen point and moves finger 1 to the next
		// offset; the tests expect the change between successive offsets to turn or scale the
		// item.
		Vector2 held = Camera.main.WorldToScreenPoint(item.transform.position);
		Engine.SetTouches(new Touch { fingerId = 0, position = held, phase = TouchPhase.Began });
		Engine.Frame();
		foreach (Vector2 offset in second) {
			Engine.SetTouches(new Touch { fingerId = 0, position = held, phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = held + offset, phase = TouchPhase.Moved });
			Engine.Frame();
		}
	}

	static void Open(params string[] instruments) {
		Host.Start();
		// Seed 2 fixes Random for the level's choices.
		Random.Seed(2);
		for (int i = 0; i < instruments.Length; i++)
			PlayerPrefs.SetString("INSTRUMENT_" + i, instruments[i]);
	}

	/// <summary>
	/// Entry 0 is "OK", won but unplaced, so it has no object until slot 0 is tapped, and it then
	/// appears at the slot's x of -4. Entry 1 loads at the default scale of 0.65. Slot 3 has no
	/// award and shows faded at alpha 0.3; tapping it adds nothing, which leaves three items.
	/// </summary>
	[Fact]
	public void WonItemsArePlacedMovedAndSaved() {
		Open("OK", "-2&5", "2&6&1.2&90");
		PlayerPrefs.SetInt("TreeHouseNotification", 1);
		TreeHouseVoices.SetNewAward(ElementsGroup.instruments);
		Build(0.1f);
		Assert.Equal("(-2.0, 5.0, 0.0)", Item(0, 1).transform.position.ToString());
		Assert.Equal(0.65f, Item(0, 1).transform.localScale.x);
		Assert.Equal("(2.0, 6.0, 0.0)", Item(0, 2).transform.position.ToString());
		Assert.Equal(1.2f, Item(0, 2).transform.localScale.x);
		Assert.Equal(90f, Item(0, 2).transform.eulerAngles.z);
		Assert.Equal(0, PlayerPrefs.GetInt("TreeHouseNotification"));
		// The camera starts at y -5; seven seconds later it stands at 5 and the menu has risen to
		// 0.
		Assert.Equal(-5f, Camera.main.transform.position.y);
		Engine.Run(7);
		Assert.Equal(5f, Camera.main.transform.position.y);
		Assert.Equal(0f, menu.transform.position.y);
		Assert.Single(Host.Lines("[audio] en/73"));

		Engine.TapWorld(windows[1].transform.position);
		Engine.TapWorld(windows[0].transform.position);
		Assert.Equal(windows[0].color, menu.partsChangeColor[0].color);
		Assert.True(slots[0].GetComponent<Animator>().GetBool("animate"));
		Assert.Equal(Color.white, slots[1].color);
		Assert.Equal(0.3f, slots[3].color.a);

		Engine.TapWorld(slots[0].transform.position);
		Engine.TapWorld(slots[1].transform.position);
		Engine.TapWorld(slots[3].transform.position);
		Assert.Equal(-4f, Item(0, 0).transform.position.x);
		Assert.StartsWith("-4&0.5", PlayerPrefs.GetString("INSTRUMENT_0"));
		Assert.True(slots[0].GetComponent<Animator>().GetBool("stop"));
		Assert.Contains("[audio] TreeHouse/Instruments/bateria", Engine.output);
		Assert.Null(Item(0, 3));
		Assert.Equal(3, GameObject.all.Count(g => g.GetComponent<TreeHouseElement>()));

		Drag(new Vector3(-2, 5, 0), new Vector3(0, 5, 0));
		Assert.Equal("0&5&0.65&0", PlayerPrefs.GetString("INSTRUMENT_1"));
		Assert.Contains("[audio] TreeHouse/Instruments/flauta", Engine.output);

		Engine.TapWorld(new Vector3(-6, 9, 0));
		Engine.Run(2);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(TreeTime, {time=0:00-0:15})"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The dragged item vanishes into the hole and its entry goes back to "OK", so slot 0 animates
	/// again as an award waiting to be placed.
	/// </summary>
	[Fact]
	public void DroppedInAHoleGoesBackToTheMenuAndAwardsWrap() {
		Open("-2&5");
		for (int i = 1; i < 5; i++)
			PlayerPrefs.SetString("TOY_" + i, "OK");
		Build();
		Engine.TapWorld(windows[0].transform.position);
		Drag(new Vector3(-2, 5, 0), new Vector3(6, 1, 0));
		Engine.Run(1.5f);
		Assert.Null(Item(0, 0));
		Assert.Equal("OK", PlayerPrefs.GetString("INSTRUMENT_0"));
		Assert.True(slots[0].GetComponent<Animator>().GetBool("animate"));

		bool error;
		Random.Seed(4); // the scan starts at 4 and wraps to 0
		// Toys 1 to 4 are owned, so 0 is the only one left, and the award sets the notification
		// flag.
		Assert.Equal(0, TreeHouseData.gainNewElement(ElementsGroup.toys, out error));
		Assert.False(error);
		Assert.Equal("OK", PlayerPrefs.GetString("TOY_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("TreeHouseNotification"));
		PlayerPrefs.SetInt("TreeHouseNotification", 0);
		// With all five owned, the call returns -1 with error set, the notification stays 0, and
		// TreeHouseNewAward is set to 1 instead.
		Assert.Equal(-1, TreeHouseData.gainNewElement(ElementsGroup.toys, out error));
		Assert.True(error);
		Assert.Equal(0, PlayerPrefs.GetInt("TreeHouseNotification"));
		Assert.Equal(1, PlayerPrefs.GetInt("TreeHouseNewAward"));
	}

	/// <summary>
	/// The asserts expect the scale to stop at 1.3 and at 0.4, with the trigger child scaling the
	/// other way. Both 1.3 × 0.5 and 0.4 × 1.625 give 0.65, so the trigger's size in the world
	/// stays as at the default scale of 0.65.
	/// </summary>
	[Fact]
	public void TwoFingersTurnAndScaleWithinBounds() {
		Open("-2&5");
		Build();
		TreeHouseElement item = Item(0, 0);
		Transform trigger = item.transform.GetChild(0);
		Turn(item, new Vector2(200, 0), new Vector2(0, 200), new Vector2(0, 200));
		Assert.Equal(225f, item.transform.eulerAngles.z);
		Assert.Equal("-2&5&0.65&225", PlayerPrefs.GetString("INSTRUMENT_0"));
		Turn(item, new Vector2(0, 200), new Vector2(0, 260), new Vector2(0, 400));
		Assert.Equal(1.3f, item.transform.localScale.x);
		Assert.Equal(0.5f, trigger.localScale.x, 4);
		Turn(item, new Vector2(0, 400), new Vector2(0, 300), new Vector2(0, 300));
		Assert.Equal(0.4f, item.transform.localScale.x);
		Assert.Equal(1.625f, trigger.localScale.x, 4);
		Assert.Equal("-2&5&0.4&225", PlayerPrefs.GetString("INSTRUMENT_0"));
		Assert.Equal(225f, item.transform.eulerAngles.z);
		// Let go, the item still turns with two fingers beside it, and the turn is saved.
		Engine.SetTouches();
		Engine.Frame();
		Vector2 away = Camera.main.WorldToScreenPoint(new Vector3(4, 2, 0));
		foreach (Vector2 second in new[] { new Vector2(200, 0), new Vector2(0, 200) }) {
			Engine.SetTouches(new Touch { fingerId = 0, position = away, phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = away + second, phase = TouchPhase.Moved });
			Engine.Frame();
		}
		Assert.Equal(90f, item.transform.eulerAngles.z);
		Assert.Equal("-2&5&0.4&90", PlayerPrefs.GetString("INSTRUMENT_0"));
	}
}
