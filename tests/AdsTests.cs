/*
 * Tests of the menu's ads badge and the apps screen it opens, run on the stubbed engine. Each test
 * starts the host, builds the boot objects and the badge (Menu, Badge), waits on the loader's
 * state as it fetches data and images, then taps, answers the parental check or invokes buttons.
 * Results are read from the host's logged lines (Host.Saw, Host.Lines), the screen's UI
 * components, the cache files under persistentDataPath, PlayerPrefs and Engine.exceptions. Objects
 * built without a parent are registered as assets under "Ads/<name>", which is how the screen,
 * icon and category prefabs are supplied.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests {

	static GameObject Ui(string name, GameObject parent = null) {
		GameObject go = Engine.RectObject(name, parent);
		// Only a parentless object becomes a prefab asset under "Ads/" plus its name; children
		// stay plain parts of their root.
		if (parent == null) {
			go.isPrefab = true;
			Engine.RegisterAsset("Ads/" + name, go);
		}
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component {
		return Ui(name, parent).AddComponent<T>();
	}

	/// The boot's objects, then the menu's badge.
	static AdsDataLoader Menu(EPlatform platform = EPlatform.googlePlay) {
		// Host.Boot runs inside Engine.Build, so the boot's objects exist before Badge adds the
		// prefabs and the badge beside them.
		Engine.Build(() => Host.Boot(platform));
		return Badge();
	}

	/// The menu's badge with the AdsScreen prefab (as the Menu level holds them).
	static AdsDataLoader Badge() {
		GameObject icon = Ui("icon");
		AdsIcon adsIcon = icon.AddComponent<AdsIcon>();
		adsIcon.image = Add<Image>(icon, "image");
		adsIcon.text = Add<Text>(icon, "text");
		icon.AddComponent<UnityEngine.UI.Button>();
		GameObject category = Ui("category");
		category.AddComponent<Image>();
		AdsCategory adsCategory = category.AddComponent<AdsCategory>();
		adsCategory.text = Add<Text>(category, "text");
		adsCategory.categoryPanel = (RectTransform)Add<Image>(category, "panel").transform;
		GameObject screen = Ui("AdsScreen");
		AdsScreen adsScreen = screen.AddComponent<AdsScreen>();
		AdsScreenAnimation animation = screen.AddComponent<AdsScreenAnimation>();
		screen.AddComponent<ScrollRect>();
		animation.background = Add<Image>(screen, "background");
		adsScreen.titleImage = Add<Image>(screen, "title");
		adsScreen.titleText = Add<Text>(screen, "titleText");
		adsScreen.getItButtonText = Add<Text>(screen, "getIt");
		adsScreen.featuredImage = Add<Image>(screen, "featuredImage");
		adsScreen.featuredIcon = Add<Image>(screen, "featuredIcon");
		GameObject panel = Ui("panel", screen);
		animation.panel = adsScreen.scrollPanel = (RectTransform)panel.transform;
		adsScreen.categoriesParent = Ui("categories", panel).transform;
		adsScreen.categoryPrefab = category;
		adsScreen.iconPrefab = icon;
		// The icon gets a BoxCollider2D and a Button aimed at the badge with "openApp"; the
		// collider is what Open's TapWorld at the icon's position lands on.
		Engine.Build(() => {
			GameObject badge = new GameObject("Ads");
			Ads ads = badge.AddComponent<Ads>();
			ads.icon = Engine.Child(badge, "icon");
			ads.icon.AddComponent<SpriteRenderer>();
			ads.icon.AddComponent<BoxCollider2D>();
			Button button = ads.icon.AddComponent<Button>();
			button.listener = badge;
			button.message = "openApp";
			ads.background = Engine.Child(badge, "background");
			ads.background.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Ads/badge");
			ads.iconSize = 1;
			GameObject text = Engine.Child(badge, "text");
			text.AddComponent<MeshRenderer>();
			ads.textMesh = text.AddComponent<TextMesh>();
			GameObject canvas = new GameObject("Canvas");
			canvas.AddComponent<GraphicRaycaster>();
			ads.canvas = canvas.transform;
			badge.AddComponent<AdsDataLoader>();
		});
		// The badge object is named "Ads", so Find returns it and its loader.
		return GameObject.Find("Ads").GetComponent<AdsDataLoader>();
	}

	static AdsScreen Open(AdsDataLoader loader) {
		// Open waits for the featured icon, lets 8 seconds of game time pass, taps the badge,
		// waits until every image is in and runs half a second more before taking the screen's
		// instance.
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.featuredIconLoaded);
		Engine.Run(8);
		Engine.TapWorld(loader.GetComponent<Ads>().icon.transform.position);
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.allLoaded);
		Engine.Run(0.5f);
		return AdsScreen.instance;
	}

	/// Answers the parental check: the right answer or a wrong one, over a world of the menu where one is given.
	static void Answer(bool right, GameObject world = null) {
		ParentalControl check = GameObject.Find("ParentalControl").GetComponent<ParentalControl>();
		// A wrong answer is the next of the four rects, wrapping round: with rightAnswer 3 it is
		// (3 + 1) % 4 = 0.
		Rect r = check.answerRects[(check.rightAnswer + (right ? 0 : 1)) % 4];
		// The rect's y counts from the top, so it is flipped: with Screen.height 600, r.y 100 and
		// r.height 50, the tap's y is 600 - 100 - 25 = 475.
		Vector2 at = new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
		// Moving the world under the tap's world point puts a menu world right beneath the answer,
		// so a test can check the tap reaches only the check.
		if (world)
			world.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(at);
		Engine.Tap(at);
	}

	static string Click(AdsScreen screen, string codename, string answer) {
		// The private showAnimals field is read by reflection; when it is true the expected event
		// name is AdClickBears instead of AdClick.
		string bears = (bool)typeof(AdsScreen).GetField("showAnimals", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen) ? "Bears" : "";
		return "[android] com.flurry.android.FlurryAgent.logEvent(AdClick" + bears + ", {codename=" + codename + ", " + answer + "})";
	}

	static string Cached(string codename, string image) {
		// Each app's images are cached as <persistentDataPath>/Apps/<codename>/<image>.png.
		return Path.Combine(Application.persistentDataPath, "Apps", codename, image + ".png");
	}

	[Fact]
	public void BadgeOpensTheAppsScreenAndTheStoreAfterTheParentalCheck() {
		Host.Start();
		AdsDataLoader loader = Menu();
		AdsScreen screen = Open(loader);
		Transform badge = loader.transform;
		// Both coordinates are compared to two decimal places.
		Assert.Equal(6.16f, badge.position.x, 2);
		Assert.Equal(-4.995f, badge.position.y, 2);
		Assert.Equal("GET IT NOW!", loader.GetComponent<Ads>().textMesh.text);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(AdDisplay, {codename=puzzle, text=GET IT NOW!})"));
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(AdScreen, {codename=puzzle, text=GET IT NOW!})"));
		Assert.Equal("Puzzle Friends", screen.titleText.text);
		Assert.Equal("GET IT NOW!", screen.getItButtonText.text);
		Assert.NotNull(screen.featuredImage.sprite);
		Assert.Equal(new[] { "GAMES", "LEARNING" }, screen.categories.Select(c => c.text.text));
		AdsIcon farm = screen.categories[1].adsIcons[0];
		Assert.Equal("Little Farm", farm.text.text);
		Assert.NotNull(farm.image.sprite);
		Assert.True(File.Exists(Cached("farm", "icon")) && File.Exists(Cached("puzzle", "image")));
		Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "Apps", "si")));
		// The loader stores each app's update stamp in PlayerPrefs under "ADS_" plus its codename.
		Assert.Equal("2015-03-04 10:00:00", PlayerPrefs.GetString("ADS_farm"));

		// The UI button is clicked by invoking its onClick directly, as the stub's Button does no
		// raycasting.
		farm.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// While the parental check is up, the canvas raycaster is off, and it is back on once the
		// check is answered.
		Assert.False(loader.GetComponent<Ads>().canvas.GetComponent<GraphicRaycaster>().enabled);
		Answer(true);
		Assert.True(Host.Saw("[url] https://store.example.com/apps/details?id=com.example.farm&pid=farm&c=examplecampaign"));
		Assert.True(Host.Saw(Click(screen, "farm", "featured=no, parentalControl=yes")));
		Assert.True(loader.GetComponent<Ads>().canvas.GetComponent<GraphicRaycaster>().enabled);

		// A second tap on the badge while the screen is open must not open it again, so exactly
		// one AdScreen event is logged.
		Engine.TapWorld(loader.GetComponent<Ads>().icon.transform.position);
		Assert.Single(Host.Lines("[android] com.flurry.android.FlurryAgent.logEvent(AdScreen"));
		// Escape closes the screen; a second of run time lets it finish before the instance is
		// checked.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1);
		Assert.Null(AdsScreen.instance);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ImagesComeFromTheCacheUntilTheirUpdateChanges() {
		Host.Start();
		string served = Path.Combine(System.AppContext.BaseDirectory, "../../../../stubs/WebServer/www/api.promo-apps.example/v2/images/");
		Directory.CreateDirectory(Path.GetDirectoryName(Cached("puzzle", "icon")));
		// Puzzle's cached icon is a copy of its served featured image, so the width checked later
		// tells whether the cached file was read.
		File.Copy(served + "puzzle/image.png", Cached("puzzle", "icon"));
		PlayerPrefs.SetString("ADS_puzzle", "2015-03-02 10:00:00");
		Directory.CreateDirectory(Path.GetDirectoryName(Cached("colors", "old")));
		// Colors starts with a stale cached file and an older stamp; after loading, that file is
		// gone, a fresh icon is cached and the stamp reads 2015-03-03.
		File.WriteAllText(Cached("colors", "old"), "");
		PlayerPrefs.SetString("ADS_colors", "2015-01-01 10:00:00");
		AdsDataLoader loader = Menu();
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.jsonLoaded);
		// A codename that climbs out of the cache folder; the last checks require the icon to
		// still load and no file to appear at persistentDataPath/escape/icon.png.
		loader.adsData[3].codename = "../escape";
		Open(loader);
		Assert.Equal(4, loader.adsData[0].textureIcon.width);
		Assert.False(File.Exists(Cached("colors", "old")));
		Assert.True(File.Exists(Cached("colors", "icon")));
		Assert.Equal("2015-03-03 10:00:00", PlayerPrefs.GetString("ADS_colors"));
		Assert.NotNull(loader.adsData[3].textureIcon);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "escape", "icon.png")));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TextFallsBackToEnglishThenToTheBadgesOwn() {
		Host.Start();
		// With French, the badge text falls back to English.
		Application.systemLanguage = SystemLanguage.French;
		AdsDataLoader loader = Menu();
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.featuredIconLoaded);
		Assert.Equal("GET IT NOW!", loader.GetComponent<Ads>().textMesh.text);
		// Host.Start again begins a fresh run, this time in the language left by the previous run.
		Host.Start();
		loader = Menu();
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.jsonLoaded);
		// Clearing the loader's text once the data is in makes the badge show its own text, "GET
		// IT NOW 2!".
		loader.text = "";
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.featuredIconLoaded);
		Assert.Equal("GET IT NOW 2!", loader.GetComponent<Ads>().textMesh.text);
	}

	[Fact]
	public void AWrongParentalAnswerOpensNothing() {
		Host.Start();
		AdsScreen screen = Open(Menu());
		// The featured game is clicked, so the expected click event carries featured=yes.
		screen.featuredGameClick();
		Answer(false);
		Assert.Empty(Host.Lines("[url]"));
		Assert.True(Host.Saw(Click(screen, "puzzle", "featured=yes, parentalControl=no")));
		// The wrong answer still gives the raycaster back to the canvas.
		Assert.True(screen.ads.canvas.GetComponent<GraphicRaycaster>().enabled);
		screen.closeButton();
		Engine.Run(1);
		Assert.Null(AdsScreen.instance);
	}

	[Fact]
	public void AnAnswerOverAWorldStartsNoLevelAndOpensNoPadlock() {
		// This test boots the menu itself and only adds the badge, without Menu's boot.
		MenuTests.Boot(false);
		MenuController menu = MenuTests.Enter();
		AdsScreen screen = Open(Badge());
		screen.featuredGameClick();
		// Both answers land over level worlds: the wrong one over the first, the right one over
		// the second.
		Answer(false, menu.levels[0]);
		screen.featuredGameClick();
		Answer(true, menu.levels[1]);
		Engine.Run(2);
		// One url in all (from the right answer) and one scene line in all mean neither tap on a
		// world started a level.
		Assert.Single(Host.Lines("[url]"));
		Assert.Single(Host.Lines("[scene] "));
		Assert.Null(GameObject.Find("Padlock"));
		Assert.True(MultiTouchButtonController.instance.enabled);
	}

	[Fact]
	public void NoBadgeUntilTheFeaturedIconIsIn() {
		Host.Start();
		AdsDataLoader loader = Menu();
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.jsonLoaded);
		string icon = loader.adsData[0].iconUrl;
		// The featured icon's url is pointed at a name the local server does not have, so its
		// fetch ends in 404 and the loader stays at jsonLoaded.
		loader.adsData[0].iconUrl = icon.Replace("icon", "none");
		PurchaseTests.Until(() => Host.Saw("[log] 404 Not Found"));
		Engine.Run(1);
		Assert.Equal(AdsDataLoader.EState.jsonLoaded, loader.state);
		Assert.Empty(Engine.exceptions);
		// The next try, 6 s on, brings it in.
		loader.adsData[0].iconUrl = icon;
		PurchaseTests.Until(() => loader.state == AdsDataLoader.EState.featuredIconLoaded);
		Assert.True(Host.Saw("[android] com.flurry.android.FlurryAgent.logEvent(AdDisplay, {codename=puzzle, text=GET IT NOW!})"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoBadgeWhenAdsAreOff() {
		Host.Start();
		// With EPlatform.none the badge object is gone after a second, and nothing has thrown.
		Menu(EPlatform.none);
		Engine.Run(1);
		Assert.Null(GameObject.Find("Ads"));
		Assert.Empty(Engine.exceptions);
	}
}
