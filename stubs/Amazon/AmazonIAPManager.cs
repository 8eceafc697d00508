// Stand-in for Amazon's in-app purchasing plugin's AmazonIAPManager: holds the plugin's events as public static delegates, so a test can report a purchase itself.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour {
	// (unavailable skus, available items)
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	// (reason)
	public static Action<string> purchaseFailedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;

	static AmazonIAPManager() {
		ResetState();
	}

	// Drops every subscriber.
	internal static void ResetState() {
		itemDataRequestFinishedEvent = delegate {};
		purchaseFailedEvent = delegate {};
		purchaseSuccessfulEvent = delegate {};
	}
}
