/*
 * Singleton wrapper over AmazonIAP for the one full-game product. getPrice stores a target object
 * and method, then requests item data. The item callback later sends the price to that target by
 * SendMessage. buy starts a purchase, and the purchase callback stores an unlock flag in
 * PlayerPrefs.
 */
using UnityEngine;

public class BelsadexAmazonIAP : MonoBehaviour {
	public static BelsadexAmazonIAP instance = null;

	private string _gameObjectCallbackName, _functionGetPriceCallback;
	
	//El singleton
	void Awake(){
		// A later instance destroys its own GameObject and returns before registering itself.
		if(BelsadexAmazonIAP.instance != null){
			Destroy(gameObject);
			return;
		}
		BelsadexAmazonIAP.instance = this;
	}

	public void getPrice(string gameObjectName, string functionCallback){
		_gameObjectCallbackName = gameObjectName;
		_functionGetPriceCallback = functionCallback;
		AmazonIAP.initiateItemDataRequest(new string[] { PadlockData.PRODUCT_ID});
	}

	public void buy(){
		AmazonIAP.initiatePurchaseRequest(PadlockData.PRODUCT_ID);
	}

	public void getItemsCallback(AmazonItem item){
		Debug.Log("Amazon - getItemsCallback");
		if(item == null || !item.sku.Equals(PadlockData.PRODUCT_ID)){
			Debug.Log("Error al obtener el precio");
		}
		else{
			Debug.Log("Price: " + item.price);
			// The callback target is looked up by name only when the response arrives, so getPrice
			// must have run first and the object must still exist.
			GameObject.Find(_gameObjectCallbackName).SendMessage(_functionGetPriceCallback, item.price);
		}
	}

	public void itemPurchasedCallback(string sku){
		if(!sku.Equals(PadlockData.PRODUCT_ID)) 
			return;
		// isUnlocked treats any positive stored value as unlocked.
		PlayerPrefs.SetInt(PadlockData.PRODUCT_ID, 1);
		Debug.Log("Unlocked: " + PadlockData.PRODUCT_ID);
		InAppPurchase.instance.itemPurchased();

	}

	void OnDestroy(){
		instance = null;
	}

	public static bool isUnlocked(){
		return PlayerPrefs.GetInt(PadlockData.PRODUCT_ID) > 0;
	}

}
