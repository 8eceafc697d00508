/*
 * Exercises the full-game purchase flow. Store boots a platform with InAppPurchase, Menu builds a
 * small menu of six worlds, and the padlock window opened by initPadlock is driven by tapping the
 * centres of its rects, read through reflection. Tests raise store callbacks directly, then check
 * the unlock flag, the inventory, analytics lines and whether the unlock survives Engine.Restart.
 * Other tests cover PadlockHack overrides, the JSON options parser across platform, language and
 * screen width, and the email check.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class PurchaseTests {


	/// The web server stand-in, once per test process.

	/// Frames until done (the web answers in real time), at most some seconds.
	internal static void Until(Func<bool> done) {
		// At most 300 frames with a 10 ms sleep each, roughly three seconds plus frame time. It
		// returns quietly if done never turns true, leaving the caller's asserts to fail.
		for (int n = 0; n < 300 && !done(); n++) {
			Engine.Frame();
			Thread.Sleep(10);
		}
	}

	static InAppPurchase Store(EPlatform platform) {
		Engine.Build(() => {
			Host.Boot(platform);
			new GameObject("InAppPurchase").AddComponent<InAppPurchase>();
		});
		// One frame lets InAppPurchase start before its static instance is read.
		Engine.Frame();
		return InAppPurchase.instance;
	}

	static MenuController Menu() {
		MenuController menu = null;
		Engine.Build(() => {
			GameObject go = new GameObject("Menu");
			menu = go.AddComponent<MenuController>();
			go.AddComponent<MenuBlock>();
			go.AddComponent<StandByAnimation>();
			menu.cowy = new GameObject("cowy");
			menu.lisa = new GameObject("lisa");
			menu.billy = new GameObject("billy");
			menu.bobby = new GameObject("bobby");
			menu.roads = new RoadAnimation[3];
			for (int n = 0; n < 3; n++) {
				menu.roads[n] = new GameObject("road").AddComponent<RoadAnimation>();
				menu.roads[n].points = new[] { new GameObject("point") };
				menu.roads[n].points[0].AddComponent<SpriteRenderer>();
			}
			menu.levels = new GameObject[6];
			for (int n = 0; n < 6; n++) {
				menu.levels[n] = new GameObject("world" + (n + 1));
				// World n + 1 sits at x = 2n - 5, so world 1 is at -5 and world 6 at 5.
				menu.levels[n].transform.position = new Vector3(n * 2 - 5, 0, 0);
				menu.levels[n].AddComponent<BoxCollider2D>();
				Button button = menu.levels[n].AddComponent<Button>();
				button.listener = go;
				button.message = "gameClick";
				button.sendParameter = true;
				button.parameter = n + 1;
			}
			menu.padlocks = new[] { new GameObject("padlock") };
			menu.gamesFather = new GameObject("games").transform;
		});
		GameObject plane = Engine.Prefab("Game5OneAnimal");
		GameObject child = Engine.Child(plane, "plane");
		Engine.Child(plane, "button").AddComponent<BoxCollider2D>();
		plane.transform.GetChild(1).gameObject.AddComponent<Button>();
		// planeAnimals points at the plane child itself.
		child.AddComponent<MenuPlane>().planeAnimals = child.transform;
		Engine.Prefab("MenuPlaneAnimals/bobby");
		return menu;
	}

	static void Click(PadlockInicializer padlock, string rect) {
		Rect r = (Rect)typeof(PadlockInicializer).GetField(rect).GetValue(padlock);
		// Taps the centre of a public Rect field, flipping y from GUI to screen coordinates. With
		// r = (100, 50, 200, 40) and a height of 768, the tap lands at (200, 698).
		Engine.Tap(new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2));
	}

	static object Field(object o, string name) {
		// Reads a private instance field by name; a misspelled name makes GetField return null,
		// and the call then throws NullReferenceException.
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static PadlockInicializer Padlock() {
		return GameObject.Find(PadlockInicializer.OBJECT_NAME).GetComponent<PadlockInicializer>();
	}

	[Fact]
	public void APurchaseRaisedByTheTestUnlocksTheMenuWorlds() {
		Host.Start();
		InAppPurchase store = Store(EPlatform.googlePlay);
		MenuController menu = Menu();
		Engine.Frame();
		Assert.False(store.fullGameUnlocked);
		// While the game is locked, tapping world 2 opens the padlock instead of loading Game2.
		Engine.TapWorld(menu.levels[1].transform.position);
		Assert.NotNull(GameObject.Find(PadlockInicializer.OBJECT_NAME));
		Assert.NotEqual("Game2", Application.loadedLevelName);

		StoreEvents.OnMarketPurchase(GameStoreAssets.FULLGAME_CONSUMABLE_ITEM, "token", "");
		Engine.Frame();
		Assert.True(store.fullGameUnlocked);
		Assert.True(StoreInventory.NonConsumableItemExists("fullgame"));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(LockedPurchased)"));
		Assert.Null(GameObject.Find(PadlockInicializer.OBJECT_NAME));
		Assert.False(menu.padlocks[0].activeSelf);
		Assert.NotNull(GameObject.Find("Game5OneAnimal(Clone)"));
		Engine.RegisterLevel("emptyScene", 2, () => Host.Camera());
		Engine.RegisterLevel("Game2", 4, () => Host.Camera());
		Engine.TapWorld(menu.levels[1].transform.position);
		Engine.Run(3);
		Assert.Equal("Game2", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);

		// Restart keeps the saved state, so a freshly booted store must read as unlocked.
		Engine.Restart();
		Assert.True(Store(EPlatform.googlePlay).fullGameUnlocked);
	}

	[Fact]
	public void UnpaidBuyRestoreAndCloseUnlockNothing() {
		Host.Start();
		InAppPurchase store = Store(EPlatform.googlePlay);
		Assert.Equal("$1.99", InAppPurchase.productMarketPrice);
		PadlockInicializer.initPadlock(null, true, null);
		PadlockInicializer padlock = Padlock();
		// The banner comes from the local web server in real time, so the test waits for it.
		Until(() => Field(padlock, "bannerTexture") != null);
		Assert.Equal("Unlock every world for the whole family.", Field(padlock, "text"));
		Assert.Equal("$1.99", Field(padlock, "price"));
		// The padlock registers itself as the store's listener, so store callbacks reach it.
		Assert.Equal(padlock.gameObject, store.listener);

		// Buy only logs the request, since no purchase event follows; restore finds nothing and
		// sets the restore-none status.
		Click(padlock, "buyRect");
		Assert.True(Host.Saw("[log] SOOMLA/UNITY wants to buy: fullgame"));
		Click(padlock, "restoreRect");
		Assert.Equal(Lang.getText("padlockRestoreNone"), Field(padlock, "status"));
		Assert.False(store.fullGameUnlocked);
		Click(padlock, "closeRect");
		Assert.Null(GameObject.Find(PadlockInicializer.OBJECT_NAME));
		Assert.False(store.fullGameUnlocked);
		Assert.False(StoreInventory.NonConsumableItemExists("fullgame"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AmazonPriceAndPurchaseOfItsOwnSku() {
		Host.Start();
		InAppPurchase store = Store(EPlatform.amazon);
		PadlockInicializer.initPadlock(null, true, null);
		PadlockInicializer padlock = Padlock();
		Engine.Frame();
		Assert.Equal("$1.99", Field(padlock, "price"));
		Click(padlock, "buyRect");
		// A receipt for another SKU leaves the game locked; only PadlockData.PRODUCT_ID unlocks
		// it.
		AmazonIAPManager.purchaseSuccessfulEvent(new AmazonReceipt("other.sku"));
		Assert.False(store.fullGameUnlocked);
		AmazonIAPManager.purchaseSuccessfulEvent(new AmazonReceipt(PadlockData.PRODUCT_ID));
		Engine.Frame();
		Assert.True(store.fullGameUnlocked);
		Assert.Null(GameObject.Find(PadlockInicializer.OBJECT_NAME));
		Assert.Empty(Engine.exceptions);

		Engine.Restart();
		Assert.True(Store(EPlatform.amazon).fullGameUnlocked);
	}

	[Fact]
	public void ForceNeedBuyBlocksThePurchaseAndTheWebHasNoStore() {
		Host.Start();
		InAppPurchase store = Store(EPlatform.googlePlay);
		// With forceNeedBuy set, buy, restore and even a raised purchase event leave the game
		// locked, the status null and the padlock open.
		Engine.Build(() => new GameObject("PadlockHack").AddComponent<PadlockHack>().forceNeedBuy = true);
		PadlockInicializer.initPadlock(null, true, null);
		PadlockInicializer padlock = Padlock();
		Click(padlock, "buyRect");
		Click(padlock, "restoreRect");
		StoreEvents.OnMarketPurchase(GameStoreAssets.FULLGAME_CONSUMABLE_ITEM, "token", "");
		Engine.Frame();
		Assert.False(Host.Saw("[log] SOOMLA/UNITY wants to buy: fullgame"));
		Assert.Null(Field(padlock, "status"));
		Assert.False(store.fullGameUnlocked);
		Assert.NotNull(GameObject.Find(PadlockInicializer.OBJECT_NAME));

		// A second Host.Start resets the engine. On the web platform, the menu's padlock is
		// inactive from the start.
		Host.Start();
		Store(EPlatform.web);
		Assert.False(Menu().padlocks[0].activeSelf);
	}

	const string CONFIG = @"{'googleplay': {'review': {'enabled': true, 'link': 'R'}, 'email': {'enabled': true},
		'facebook': {'enabled': true, 'like': true, 'linkLike': 'L', 'linkShare': 'S'}, 'banner': {'narrow': 'N'}},
		'amazon': {'review': {'enabled': false, 'link': 'R'}, 'banner': {'wide': 'W', 'narrow': 'N'},
		'facebook': {'enabled': true, 'like': false, 'linkLike': 'L', 'linkShare': 'S', 'en': {'linkName': 'E'}, 'es': {'linkName': 'ES'}}},
		'common': {'text': {'en': 'T', 'es': 'TS'}}}";

	static string Parse() {
		JSON json = new JSON();
		// The config is written with single quotes and turned into JSON by swapping them for
		// double quotes.
		json.serialized = CONFIG.Replace('\'', '"');
		bool review, email;
		string link, banner, text;
		FacebookInfo fb;
		BelsadexDataParser.parseJson(json, out review, out link, out fb, out email, out banner, out text);
		// Joins ten values with spaces, so an empty or null value shows up as a doubled space in
		// the expected strings.
		return string.Join(" ", review, link, fb.enabled, fb.like, fb.linkLike, fb.linkShare, fb.linkName, email, banner, text);
	}

	[Fact]
	public void ParseJsonTakesThePlatformsOptionsInTheCurrentLanguage() {
		Host.Start();
		Engine.Build(() => Host.Boot());
		Screen.width = 2048;
		// The order is review, link, enabled, like, linkLike, linkShare, linkName, email, banner,
		// text. For googleplay at width 2048, like is on with linkLike L, linkShare and linkName
		// are empty, and N is the only banner.
		Assert.Equal("True R True True L   True N T", Parse());
		GeneralProperties.instance.platform = EPlatform.amazon;
		Application.systemLanguage = SystemLanguage.Spanish;
		// For amazon in Spanish, review is off with an empty link, like is off so linkShare S
		// appears, and the values end with name ES, email False, banner W and text TS.
		Assert.Equal("False  True False  S ES False W TS", Parse());
		Application.systemLanguage = SystemLanguage.French;
		Screen.width = 1024;
		// French has no entry: the Facebook name falls back to E and the text is empty, and width
		// 1024 picks the narrow banner N.
		Assert.Equal("False  True False  S E False N ", Parse());
		Engine.Build(() => {
			PadlockHack hack = new GameObject("PadlockHack").AddComponent<PadlockHack>();
			hack.forceFacebookPost = hack.forceReview = hack.forceEmail = true;
		});
		// The forced flags turn on review, which still has an empty link, and email. Both linkLike
		// L and linkShare S now appear, while like stays False.
		Assert.Equal("True  True False L S E True N ", Parse());
	}

	[Fact]
	public void IsEmailWantsOneAtAndADottedDomain() {
		// One @ and a domain with text after a dot are required; a missing @, a doubled @, or a
		// domain with no dot or nothing after its dot all fail.
		Assert.True(ValidateEmail.isEmail("a@b.com"));
		Assert.False(ValidateEmail.isEmail("ab.com"));
		Assert.False(ValidateEmail.isEmail("a@b"));
		Assert.False(ValidateEmail.isEmail("a@@b.com"));
		Assert.False(ValidateEmail.isEmail("a@b."));
	}
}
