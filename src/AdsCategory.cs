/*
 * Sizes one category block of the ad screen to fit its icons, three per row, recomputing the
 * height every frame, also in edit mode. AdsScreen reads height to stack the blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AdsCategory : MonoBehaviour {
	public List<AdsIcon> adsIcons;

	AdsScreen adsScreen {
		get {
			return AdsScreen.instance;
		}
	}

	public RectTransform categoryPanel;
	public bool test;
	public int numIcon;
	public Sprite sprite;
	public string categoryName;
	public Text text;

	public float height;
	
	void Awake() {
		GetComponent<Image>().color = Common.generalColor;
		categoryPanel.GetComponent<Image>().color = Common.adsIconBackgroundColor;
	}
	
	void Start() {
		if (adsIcons == null) {
			adsIcons = new List<AdsIcon>();
		}
	}
	
	void Update() {
		updateSize();
	}
	
	void updateSize() {
		// Integer division gives one row for 0 to 3 icons and two rows for 4 to 6; with two rows
		// the height is 70 + 2*210 + 30 = 520.
		int rows = (adsIcons.Count-1) / 3 + 1;
		height = 10 * 7 + rows * AdsScreen.CATEGORY_ICON_HEIGHT + (rows-1) * AdsScreen.CATEGORY_ICONS_SPACING;
		categoryPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
	
	void addIcon(int numIcon, Sprite sprite, string text) {
		// Slots above 20 are ignored; any missing slots up to numIcon are filled with new icons
		// from the Ads/icon resource.
		if (numIcon > 20) {
			return;
		}
		
		while (numIcon + 1 > adsIcons.Count) {
			GameObject iconObject = Resources.Load<GameObject>("Ads/icon");
			iconObject = (GameObject)Instantiate(iconObject);
			iconObject.GetComponent<RectTransform>().SetParent(categoryPanel, false);
			adsIcons.Add(iconObject.GetComponent<AdsIcon>());
		}
		
		AdsIcon icon = adsIcons.ElementAt(numIcon);
		icon.image.sprite = sprite;
		icon.text.text = text;
		
		updateSize();
		adsScreen.updateCategoryPos();
	}
}
