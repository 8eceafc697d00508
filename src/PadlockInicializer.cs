using System.Collections;
using UnityEngine;

/// <summary>
/// The padlock popup of a locked world, drawn with IMGUI: the configuration's text and banner,
/// the price, and buttons to buy, restore purchases and close. It is InAppPurchase's listener while
/// open, and only a purchase unlocks anything.
/// </summary>
public class PadlockInicializer : MonoBehaviour {

	/// Soomla's handler finds the popup by this name to send it the price.
	public const string OBJECT_NAME = "Padlock";
	private const string UNLOCKED_MESSAGE = "padlockUnlocked";

	/// Receives the unlocked message after a purchase.
	private GameObject listener;
	private string unlockedMessage;
	private bool canClose;

	private string price;
	private string text;
	private string status;
	private Texture2D bannerTexture;

	/// Screen rects (GUI coordinates, y down).
	public Rect textRect;
	public Rect bannerRect;
	public Rect buyRect;
	public Rect restoreRect;
	public Rect closeRect;
	public Rect statusRect;
	private Rect panelRect;

	private GUIStyle backgroundStyle;
	private GUIStyle panelStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;

	/// <summary>
	/// Opens the popup. With no listener the menu gets the unlocked message, and with no message it
	/// is padlockUnlocked; canClose shows the close button.
	/// </summary>
	public static void initPadlock(GameObject listener, bool canClose, string unlockedMessage) {
		GameObject go = new GameObject(OBJECT_NAME);
		PadlockInicializer padlock = go.AddComponent<PadlockInicializer>();
		padlock.listener = (listener == null && MenuController.instance) ? MenuController.instance.gameObject : listener;
		padlock.canClose = canClose;
		padlock.unlockedMessage = unlockedMessage ?? UNLOCKED_MESSAGE;
	}

	void Awake() {
		float width = Screen.width * 0.8f;
		float height = Screen.height * 0.8f;
		panelRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
		textRect = inPanel(0.05f, 0.05f, 0.8f, 0.2f);
		closeRect = inPanel(0.88f, 0.03f, 0.09f, 0.15f);
		bannerRect = inPanel(0.05f, 0.27f, 0.9f, 0.4f);
		buyRect = inPanel(0.05f, 0.7f, 0.43f, 0.17f);
		restoreRect = inPanel(0.52f, 0.7f, 0.43f, 0.17f);
		statusRect = inPanel(0.05f, 0.89f, 0.9f, 0.09f);

		backgroundStyle = ParentalControl.plainStyle(new Color(0.5f, 0.5f, 0.5f, 0.5f), 0);
		panelStyle = ParentalControl.plainStyle(Color.white, 0);
		textStyle = ParentalControl.plainStyle(Color.clear, (int)(width / 30));
		buttonStyle = ParentalControl.plainStyle(Color.gray, (int)(width / 25));

		text = Lang.getText("padlockText");
	}

	void Start() {
		if (InAppPurchase.instance) {
			InAppPurchase.instance.listener = gameObject;
		}
		// Scene buttons stay off while the popup is open, so no world is touched through it.
		if (MultiTouchButtonController.instance) {
			MultiTouchButtonController.instance.enabled = false;
		}
		price = InAppPurchase.productMarketPrice;
		if (GeneralProperties.instance.platform == EPlatform.amazon && BelsadexAmazonIAP.instance) {
			BelsadexAmazonIAP.instance.getPrice(gameObject.name, "updateProductPriceCallback");
		}
		StartCoroutine(loadConfiguration());
	}

	/// Reads the configuration's text and banner; the default text stays when it cannot be read.
	private IEnumerator loadConfiguration() {
		string jsonText = null;
		yield return StartCoroutine(UtilWeb.loadTextFromUrl(PadlockData.BELSADEX_DATA_URL, (value) => jsonText = value));
		if (string.IsNullOrEmpty(jsonText)) {
			yield break;
		}

		JSON json = new JSON();
		json.serialized = jsonText;
		bool reviewEnabled, emailEnabled;
		string reviewLink, banner, configText;
		FacebookInfo facebookInfo;
		BelsadexDataParser.parseJson(json, out reviewEnabled, out reviewLink, out facebookInfo, out emailEnabled, out banner, out configText);
		if (!string.IsNullOrEmpty(configText)) {
			text = configText;
		}
		if (string.IsNullOrEmpty(banner)) {
			yield break;
		}

		WWW www = new WWW(banner);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			bannerTexture = www.texture;
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "", backgroundStyle);
		GUI.Label(panelRect, "", panelStyle);
		GUI.Label(textRect, text, textStyle);
		if (bannerTexture) {
			GUI.DrawTexture(bannerRect, bannerTexture);
		}
		string buyText = Lang.getText("padlockBuy");
		if (!string.IsNullOrEmpty(price)) {
			buyText += " " + price;
		}
		if (GUI.Button(buyRect, buyText, buttonStyle)) {
			status = null;
			InAppPurchase.instance.buy();
		}
		if (GUI.Button(restoreRect, Lang.getText("padlockRestore"), buttonStyle)) {
			status = null;
			InAppPurchase.instance.restoreTransactions();
		}
		if (canClose && GUI.Button(closeRect, "X", buttonStyle)) {
			Destroy(gameObject);
		}
		if (status != null) {
			GUI.Label(statusRect, status, textStyle);
		}
	}

	private Rect inPanel(float x, float y, float width, float height) {
		return new Rect(panelRect.x + x * panelRect.width, panelRect.y + y * panelRect.height, width * panelRect.width, height * panelRect.height);
	}

	/// Sent by Soomla's handler or BelsadexAmazonIAP when the store answers with the price.
	private void updateProductPriceCallback(string newPrice) {
		price = newPrice;
	}

	/// Sent by InAppPurchase after a purchase (or a restored one).
	private void itemPurchased() {
		if (listener) {
			listener.SendMessage(unlockedMessage);
		}
		Destroy(gameObject);
	}

	/// A restore that found the purchase has already sent itemPurchased and closed the popup.
	private void restoreTransactionFinished(bool success) {
		status = Lang.getText(success ? "padlockRestoreNone" : "padlockRestoreFailed");
	}

	void OnDestroy() {
		if (InAppPurchase.instance && InAppPurchase.instance.listener == gameObject) {
			InAppPurchase.instance.listener = null;
		}
		if (MultiTouchButtonController.instance) {
			MultiTouchButtonController.instance.enabled = true;
		}
	}
}
