// Stand-in for Amazon's in-app purchasing plugin (AmazonIAP): no billing service; every purchase request fails.
using System;
using System.Collections.Generic;

public static class AmazonIAP {
	// The price text the stand-in market gives every sku.
	const string PRICE = "$1.99";

	// Answers at once through AmazonIAPManager: every sku is available at PRICE.
	public static void initiateItemDataRequest(string[] items) {
		List<AmazonItem> available = new List<AmazonItem>();
		foreach (string sku in items) {
			available.Add(new AmazonItem(sku, PRICE));
		}
		AmazonIAPManager.itemDataRequestFinishedEvent(new List<string>(), available);
	}

	// The purchase is not made: the failed event is raised.
	public static void initiatePurchaseRequest(string sku) {
		AmazonIAPManager.purchaseFailedEvent("FAILED: " + sku);
	}
}
