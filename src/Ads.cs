/*
 * Shows a small corner ad badge that slides up into view once the data loader on the same object
 * has the first ad's icon, and opens the full ad screen on demand. Awake removes the object when
 * ads are off in the common options; otherwise it fixes the badge's depth and scale. appear must
 * come after the loader has filled adsData, because it reads entry 0 for the icon sprite, codename
 * and text, then starts the slide that Update plays. openApp asks the loader for every texture and
 * hands the new screen this component and the current adsData.
 */
using UnityEngine;

public class Ads : MonoBehaviour {
	public GameObject icon;
	public GameObject background;
	public float iconSize;
	
	public TextMesh textMesh;

	/// <summary>
	/// Depth in front of the main camera along z, applied in Awake: with the camera at z = -10 the
	/// badge sits at z = 2.
	/// </summary>
	public int cameraDistance = 12;

	/// <summary>
	/// True while Update slides the badge toward _finalPosition; appear sets it and arrival clears
	/// it.
	/// </summary>
	bool _appear;
	Vector3 _finalPosition;
	const string CANT_LOAD_ICON_TEXT = "GET IT NOW 2!";
	const float TIME_RETRY = 10;

	float _time;
	
	static bool opened = false;

	Texture2D _loadedTexture;
	public Texture2D iconImage { get; set; }
	public Transform canvas;
	
	const float MAX_WIDTH = 0.2f;
	const float MAX_HEIGHT = 0.2f;

	void Awake() {
		if (!GeneralProperties.instance.commonOptions.ads)  {
			Destroy (gameObject);
			// Destroy takes effect at frame end, so without this return the camera and scale setup
			// below would still run.
			return;
		}

		if (!opened) {
			opened = true;
		}
			
		Vector3 pos = transform.position;
		pos.z = Camera.main.transform.position.z + cameraDistance;
		transform.position = pos;
		updateGlobalSize();
	}

	void Update() {
		if (!_appear) return;
		// Slerp with t = Time.deltaTime covers about that fraction of the remaining gap each
		// frame, roughly 1.7% at 60 fps, so the motion eases out and only the distance snap below
		// ends it.
		transform.position = Vector3.Slerp(transform.position, _finalPosition, Time.deltaTime);
		if (Vector3.Distance(transform.position, _finalPosition) < 0.001f) {
			transform.position = _finalPosition;
			_appear = false;
		}
	}
	
	void updateGlobalSize() {
		// Size is 0.2 of the orthographic half-height, capped by that value times the aspect
		// ratio: half-height 5 and ratio 1.5 give min(1, 1.5) = 1, so only ratios below 1 shrink
		// it.
		float height = Camera.main.orthographicSize * MAX_HEIGHT;
		float width = Camera.main.orthographicSize * MAX_HEIGHT * Common.ASPECT_RATIO;
		float size = width > height ? height : width;
		transform.localScale = new Vector3(size, size, 1);
	}
	
	void updatePosition() {
		// Puts the bottom edge of the background on the lower view border and its right edge 0.5
		// units inside the right border, using the sprite size times the background's and the
		// badge's scales; it needs a child named background.
		Vector3 position = transform.position;
		Transform backgroundTransform = transform.FindChild("background");
		float backgroundH = backgroundTransform.transform.localScale.y * backgroundTransform.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float backgroundW = backgroundTransform.transform.localScale.x * backgroundTransform.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		position.y = -Camera.main.orthographicSize + (backgroundH/2 * transform.localScale.y);
		position.x = Camera.main.orthographicSize * Common.ASPECT_RATIO - (backgroundW/2 * transform.localScale.x) - 0.5f;
		transform.position = position;
	}
	
	void updatePopupIconSprite() {
		Texture2D iconTexture = GetComponent<AdsDataLoader>().adsData[0].textureIcon;
		Sprite iconSprite = Sprite.Create(iconTexture, new Rect(0,0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
		icon.GetComponent<SpriteRenderer>().sprite = iconSprite;
		
		// Sizes the icon so its sprite spans iconSize world units on each axis whatever the
		// texture size, divides out the parent's lossy scale, then applies the badge's x scale.
		Vector3 scale = new Vector3(1/iconSprite.bounds.size.x * this.iconSize, 1/iconSprite.bounds.size.y * this.iconSize, 1);
		Vector3 parentScale = icon.transform.parent ? icon.transform.parent.lossyScale : Vector3.one;
		Vector3 localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
		icon.transform.localScale = localScale * transform.localScale.x;

		BoxCollider2D boxCollider = icon.GetComponentInChildren<BoxCollider2D>();
		// The collider takes the unscaled sprite bounds, so under the icon's scale it covers the
		// drawn picture.
		boxCollider.size = iconSprite.bounds.size;
	}
	
	public void appear() {
		updatePosition();
		
		Vector3 position = transform.position;
		_finalPosition = position;
		
		// The start point is lowered by the background's full world height, so the badge rises
		// from just below its corner spot.
		position.y = _finalPosition.y - background.GetComponent<SpriteRenderer>().sprite.bounds.size.y * background.transform.lossyScale.y;
		transform.position = position;
		
		_appear = true;

		updatePopupIconSprite();
		
		string gameId = GetComponent<AdsDataLoader>().adsData[0].codename;
		
		// Runs before logging so the event records the text actually shown, including the fallback
		// label.
		updateLanguage();
		
		Flurry.logEvent("AdDisplay", new System.Collections.Generic.Dictionary<string, string>() {
			{"codename", gameId},
			{"text", textMesh.text}
		});
	}
	
	void openApp() {
		// Only one screen at a time: clicks while one exists are ignored.
		if (AdsScreen.exists) {
			return;
		}
		string gameId = GetComponent<AdsDataLoader>().adsData[0].codename;
		
		Flurry.logEvent("AdScreen", new System.Collections.Generic.Dictionary<string, string>() {
			{"codename", gameId},
			{"text", textMesh.text}
		});
		
		// Makes the loader fetch every remaining icon and image on its next Update; the screen
		// built below is refreshed through updateWindow as each arrives.
		GetComponent<AdsDataLoader>().loadAllData();
		
		GameObject adsPrefab = Resources.Load<GameObject>("Ads/AdsScreen");
		adsPrefab = (GameObject) Instantiate(adsPrefab);
		adsPrefab.transform.SetParent(canvas, false);
		
		AdsScreen adsScreen = adsPrefab.GetComponent<AdsScreen>();
		adsScreen.ads = this;
		
		adsScreen.updateWindow(GetComponent<AdsDataLoader>().adsData);
	}

	void updateLanguage() {
		// Without a text mesh or renderer the text is left as it is.
		if (textMesh == null || textMesh.renderer == null) {
			return;
		}

		textMesh.text = GetComponent<AdsDataLoader>().text;
		
		// An empty loader text, for example before the JSON arrives or with no entry for the
		// language or English, falls back to the fixed label.
		if (string.IsNullOrEmpty(textMesh.text)) {
			textMesh.text = CANT_LOAD_ICON_TEXT;
		}

		textMesh.font = Lang.boldFont;
		textMesh.renderer.material = Lang.boldFont.material;
	}
}
