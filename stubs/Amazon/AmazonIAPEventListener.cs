// Stand-in for Amazon's in-app purchasing plugin's AmazonIAPEventListener: hands the plugin's answers to BelsadexAmazonIAP.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAPEventListener : MonoBehaviour {
	void OnEnable() {
		AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinished;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessful;
	}

	void OnDisable() {
		AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinished;
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessful;
	}

	void itemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems) {
		BelsadexAmazonIAP.instance.getItemsCallback(availableItems.Count > 0 ? availableItems[0] : null);
	}

	void purchaseFailed(string reason) {
		Debug.Log("Amazon - purchase failed: " + reason);
	}

	void purchaseSuccessful(AmazonReceipt receipt) {
		BelsadexAmazonIAP.instance.itemPurchasedCallback(receipt.sku);
	}
}
