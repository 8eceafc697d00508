/*
 * Runs the full-screen ad catalogue: a featured image and icon from adsData entry 0, and category
 * blocks with one icon for each other ad. Awake stores it in the static instance and OnDestroy
 * clears it; Ads and the loader use that to detect and refresh the screen. updateWindow is called
 * again as textures arrive and fills only what is still empty. A game click disables the canvas
 * raycaster and starts a parental check, which calls back gameClickCorrect or gameClickIncorrect
 * by name; only the correct path opens the store link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdsScreen : MonoBehaviour {
	const float REFERENCE_RESOLUTION_Y = 600;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a second screen would overwrite it.
	/// </summary>
	public static AdsScreen instance;

	AdsScreenAnimation _adsScreenAnimation;
	
	const int CATEGORY_TITLE_HEIGHT = 30;
	public const int CATEGORY_ICON_HEIGHT = 210;
	public const int CATEGORY_ICONS_TOP_MARGIN = 40;
	public const int CATEGORY_ICONS_SPACING = 30;
	public const int CATEGORY_ICONS_DOWN_MARGIN = 30;
	const int CATEGORY_PANEL_MARGIN = 5;
	const int PANEL_FINAL_MARGIN = 30;

	const float CAMERA_DISTANCE = 1;

	public GameObject categoryPrefab;
	public GameObject iconPrefab;
	public Image featuredImage;
	public Image featuredIcon;
	public List<AdsCategory> categories;
	public Transform categoriesParent;
	public RectTransform scrollPanel;
	public Image titleImage;

	[HideInInspector]
	public Ads ads;
	
	public Text titleText;
	public Text getItButtonText;
	
	AdsDataLoader adsDataLoader;
	
	string currentGameCode;
	
	bool showAnimals;
	bool featured;
	
	public static bool exists {
		get {
			return instance != null;
		}
	}

	void Awake() {
		instance = this;
		_adsScreenAnimation = GetComponent<AdsScreenAnimation>();
		
		titleImage.color = Common.generalColor;
	}
	
	void Start() {
		// Needs ads to be set before Start; Ads.openApp assigns it right after Instantiate, which
		// comes before Start.
		adsDataLoader = ads.GetComponent<AdsDataLoader>();
		_adsScreenAnimation.appearAnimation();
		updateSize();
		transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z + CAMERA_DISTANCE);
		
		titleText.text = adsDataLoader.adsData[0].name;
		getItButtonText.text = adsDataLoader.text;
	}
	
	
	void updateSize() {
		float scale = 1;
		// Screens narrower than 4:3 shrink the panel in proportion: 3:4 gives 0.75 * 0.75 =
		// 0.5625, while wider screens keep scale 1.
		if ((float) Screen.width / (float) Screen.height < 4f / 3f) {
			scale = (float) Screen.width / (float) Screen.height * 0.75f;
		}
		scrollPanel.localScale = new Vector3(scale, scale, scale);
	}

	public void updateCategoryPos() {
		// Stacks the categories down from y = -70, each 40 below the previous block's height:
		// heights 520 and 280 put them at -70 and -630.
		int pos = -70;
		for (int i=0; i<categories.Count; i++) {
			RectTransform rect = categories[i].GetComponent<RectTransform>();
			rect.localPosition = new Vector3(0, pos, 0);
			pos -= CATEGORY_ICONS_TOP_MARGIN;
			pos -= (int)categories[i].height;
		}
	}
	
	public void closeButton() {
		_adsScreenAnimation.hideAnimation();
	}

	void OnDestroy() {
		instance = null;
	}

	/// <summary>
	/// Matches categories by name and icons by displayed app name, and sets sprites only while they
	/// are null, so a later call adds what has arrived since without duplicates; entry 0 is handled
	/// as the featured ad and skipped in the loop.
	/// </summary>
	public void updateWindow(AdData[] adData) {
		Texture2D textureLoaded;
		if (featuredImage.sprite == null) {
			if ((textureLoaded = adData[0].textureImage) != null) {
				featuredImage.sprite = Sprite.Create(textureLoaded, new Rect(0,0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));
			}
		}
		
		if (featuredIcon.sprite == null) {
			if ((textureLoaded = adData[0].textureIcon) != null) {
				featuredIcon.sprite = Sprite.Create(textureLoaded, new Rect(0,0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));
			}
		}
		
		for (int i=1; i<adData.Length; i++) {
			string category = adData[i].category;
			AdsCategory catInScreen = categories.Find(x => x.categoryName == category);
			if (catInScreen == null) {
				GameObject catObj = (GameObject) Instantiate(categoryPrefab);
				catObj.transform.SetParent(categoriesParent, false);
				catInScreen = catObj.GetComponent<AdsCategory>();
				catInScreen.categoryName = adData[i].category;
				catInScreen.text.text = catInScreen.categoryName.ToUpperInvariant();
				categories.Add(catInScreen);
			}
			
			if (catInScreen.adsIcons == null) {
				catInScreen.adsIcons = new List<AdsIcon>();
			}
			
			AdsIcon adsIcon = catInScreen.adsIcons.Find(x => x.text.text == adData[i].name);
			if (adsIcon == null) {
				GameObject iconObj = (GameObject) Instantiate(iconPrefab);
				iconObj.transform.SetParent(catInScreen.categoryPanel, false);
				adsIcon = iconObj.GetComponent<AdsIcon>();
				adsIcon.text.text = adData[i].name;
				adsIcon.gamecode = adData[i].codename;
				catInScreen.adsIcons.Add(adsIcon);
			}
			
			if (adsIcon.image.sprite == null) {
				if ((textureLoaded = adData[i].textureIcon) != null) {
					adsIcon.image.sprite = Sprite.Create(textureLoaded, new Rect(0,0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));
				}
			}
			
		}
		updateSize();
		updateCategoryPos();

		// Deferred by 0.1 s; updatePanelSize reads the world positions of the categories moved
		// above.
		StartCoroutine(Common.functionWithDelay(()=>{
			updatePanelSize();
		}, 0.1f));
	}
	
	void updatePanelSize() {
		float height;
		if (categories == null || categories.Count == 0) {
			height = 0;
		} else {
			AdsCategory lastCat = categories.Last();
			float y1 = lastCat.GetComponent<RectTransform>().position.y;
			float y2 = scrollPanel.GetComponent<RectTransform>().position.y;
			// Converts the world gap between the panel and the last category to reference pixels,
			// where 2*orthographicSize maps to 600: with size 5 a 4-unit gap is 240, divided by
			// the panel scale, then 35 margin, the last block's height and 30 are added.
			height = Mathf.Abs(y1 - y2);
			height *= (REFERENCE_RESOLUTION_Y / (Camera.main.orthographicSize*2));
			height /= scrollPanel.localScale.x;
			height += (CATEGORY_PANEL_MARGIN * 7) + lastCat.height + PANEL_FINAL_MARGIN;
		}
		
		// The panel is never shorter than one screen, 600 divided by its scale.
		if (height < REFERENCE_RESOLUTION_Y / scrollPanel.localScale.x) {
			height = REFERENCE_RESOLUTION_Y / scrollPanel.localScale.x;
		}
		
		scrollPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(height));
	}
	
	public void featuredGameClick() {
		ads.canvas.GetComponent<GraphicRaycaster>().enabled = false;
		AdData adData = adsDataLoader.adsData[0];

		currentGameCode = adData.codename;

		// A coin flip picks the check variant; the same flag adds "Bears" to the logged event
		// name.
		showAnimals = UnityEngine.Random.Range(0,2)==0;
		featured = true;
		// The callbacks are found by name, so renaming gameClickCorrect or gameClickIncorrect
		// breaks this flow.
		ParentalControl.inicialize(this.gameObject, "gameClickCorrect", "gameClickIncorrect", showAnimals);
	}

	public void gameClick(string gameCode) {
		ads.canvas.GetComponent<GraphicRaycaster>().enabled = false;

		this.currentGameCode = gameCode;
		showAnimals = UnityEngine.Random.Range(0,2)==0;
		featured = false;
		ParentalControl.inicialize(this.gameObject, "gameClickCorrect", "gameClickIncorrect", showAnimals);
	}

	void gameClickCorrect() {

		AdData adData = Array.Find(adsDataLoader.adsData, x => x.codename == this.currentGameCode);

		if (adData == null) {
			Debug.LogError("No encuentra el ad: " + this.currentGameCode);
		}

		// Adds pid and, when a campaign is set, c, choosing ? or & by whether the URL already has
		// a query: "u?x=1" with codename k becomes "u?x=1&pid=k".
		string urlString = adData.url + (adData.url.Contains("?") ? "&": "?");
		urlString += "pid=" + adData.codename;
		
		string campaign = adsDataLoader.campaign;
		if (!string.IsNullOrEmpty(campaign)) {
			urlString += "&c=" + campaign;
		}
		
		Application.OpenURL(urlString);
		
		// The raycaster is turned back on in both outcomes, so the screen takes clicks again.
		ads.canvas.GetComponent<GraphicRaycaster>().enabled = true;
		
		Flurry.logEvent("AdClick" + (showAnimals ? "Bears" : string.Empty), new System.Collections.Generic.Dictionary<string, string>() {
			{"codename", adData.codename},
			{"featured", featured ? "yes" : "no"},
			{"parentalControl", "yes"},
		});
	}

	void gameClickIncorrect() {
		ads.canvas.GetComponent<GraphicRaycaster>().enabled = true;

		AdData adData = Array.Find(adsDataLoader.adsData, x => x.codename == this.currentGameCode);

		Flurry.logEvent("AdClick" + (showAnimals ? "Bears" : string.Empty), new System.Collections.Generic.Dictionary<string, string>() {
			{"codename", adData.codename},
			{"featured", featured ? "yes" : "no"},
			{"parentalControl", "no"},
		});
	}

	void Update() {
		if (Common.clickBackButton()) {
			// The back button goes through the hide animation, which destroys the screen when it
			// ends.
			closeButton();
		}
	}
}
