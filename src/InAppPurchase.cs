/*
 * A persistent singleton that tracks whether the full game is unlocked and routes purchase and
 * restore requests to Soomla on Google Play and Apple, or to the Amazon IAP components. Awake
 * claims the singleton and may unlock early from saved prompt rewards. Start then initializes the
 * store and unlocks if the item is already owned. Results arrive through itemPurchased and
 * restoreTransactionFinished, which forward to the listener object by SendMessage. When a
 * PadlockHack has forceNeedBuy set, each public method returns at once.
 */
using UnityEngine;
using Soomla.Store;

public class InAppPurchase : MonoBehaviour {
	public bool fullGameUnlocked;
	public GameObject listener;
	/// <summary>
	/// Created in Start for Google Play and Apple; its constructor holds the Soomla event
	/// subscriptions.
	/// </summary>
	static Soomla.GameEventHandler handler;
	private int count;
	private int state;
	private float _time=0;
	public static string productMarketPrice;

	public GameObject amazonInAppPurchase;
	public static InAppPurchase instance = null;
	
	
	void Awake()
	{
		if (GeneralProperties.instance.platform==EPlatform.web) {
			Destroy (gameObject);
			fullGameUnlocked=true;
			return;
		}
		//Check if instance already exists
		if (instance == null) {
			
			//if not, set instance to this
			instance = this;

			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad(gameObject);
			
			transform.parent = null;
		}
		
		//If instance already exists:
		else {
			
			//Then destroy this. This enforces our singleton pattern.

			Destroy(gameObject);    
			return;
		}

		// A saved rating, Facebook action or sent padlock email grants the full game without a
		// purchase.
		if (PlayerPrefs.GetInt ("RATED") == 1 || PlayerPrefs.GetInt ("FACEBOOK") == 1 || PlayerPrefs.GetInt ("EMAIL_PADLOCK_SENDED")==1)
		{
			fullGameUnlocked = true;
		}
	}
	
	// Use this for initialization
	void Start () {
		switch (GeneralProperties.instance.platform) {
		case EPlatform.googlePlay:
		case EPlatform.apple:
			handler = new Soomla.GameEventHandler();		
			SoomlaStore.Initialize(new GameStoreAssets());	
			// Comprueba si el item ya esnta comprado
			if (StoreInventory.NonConsumableItemExists(GameStoreAssets.FULLGAME_CONSUMABLE_ITEM.ItemId)) {
				itemPurchased();
			}
			break;
		case EPlatform.amazon:
			if (BelsadexAmazonIAP.isUnlocked()) {
				itemPurchased();
			} else {
				// The Amazon components are added only while the item is still locked.
				gameObject.AddComponent<AmazonIAPManager>();
				gameObject.AddComponent<AmazonIAPEventListener>();
				gameObject.AddComponent<BelsadexAmazonIAP>();
			}
			break;
		}
		if (GeneralProperties.instance.platform == EPlatform.web) {
			itemPurchased();
		}
	}

	public void buy() {
		if (PadlockHack.instance && PadlockHack.instance.forceNeedBuy) {
			return;
		}
		Debug.Log ("SOOMLA/UNITY wants to buy: " + GameStoreAssets.FULLGAME_CONSUMABLE_ITEM.ItemId);
		try {
			if (GeneralProperties.instance.platform == EPlatform.amazon) {
				BelsadexAmazonIAP.instance.buy();
			} else {
				StoreInventory.BuyItem (GameStoreAssets.FULLGAME_CONSUMABLE_ITEM.ItemId);
			}
		} catch (System.Exception e) {
			Debug.Log ("SOOMLA/UNITY " + e.Message);
		}

	}

	public void restoreTransactions() {
		if (PadlockHack.instance && PadlockHack.instance.forceNeedBuy) {
			return;
		}
		SoomlaStore.RestoreTransactions ();
	}
	
	public void itemPurchased() {
		if (PadlockHack.instance && PadlockHack.instance.forceNeedBuy) {
			return;
		}
		Debug.Log("------  ITEM PURCHASED -----");
		fullGameUnlocked = true;
		if (listener) {
			// SendMessage without DontRequireReceiver logs an error if the listener has no
			// itemPurchased method.
			listener.SendMessage("itemPurchased");
		}
	}

	public void restoreTransactionFinished(bool success) {
		if (PadlockHack.instance && PadlockHack.instance.forceNeedBuy) {
			return;
		}
			Debug.Log ("------  RESTORE TRANSACTION FINISHED -----");
			if (listener) {
				listener.SendMessage ("restoreTransactionFinished", success);
			}
	}
}
