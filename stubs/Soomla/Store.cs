// Stand-in for the Soomla store SDK's SoomlaStore and StoreInventory: no billing service; a market purchase never completes.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store {

	public static class SoomlaStore {
		internal static IStoreAssets assets;

		// Keeps the assets, then reports the store ready and the market items with their price text.
		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
			StoreEvents.OnSoomlaStoreInitialized();
			List<MarketItem> items = new List<MarketItem>();
			foreach (NonConsumableItem item in assets.GetNonConsumableItems()) {
				MarketItem marketItem = item.PurchaseType.MarketItem;
				marketItem.MarketPrice = "$" + marketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
				items.Add(marketItem);
			}
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		// The market holds no purchases to restore.
		public static void RestoreTransactions() {
			StoreEvents.OnRestoreTransactionsStarted();
			StoreEvents.OnRestoreTransactionsFinished(true);
		}

		internal static void ResetState() {
			assets = null;
		}
	}

	public static class StoreInventory {
		const string PREFS_KEY = "soomla.nonconsumable.";

		// Ownership is kept in PlayerPrefs, so it lasts to the next run.
		public static void AddNonConsumableItem(string itemId) {
			PlayerPrefs.SetInt(PREFS_KEY + itemId, 1);
		}

		public static void RemoveNonConsumableItem(string itemId) {
			PlayerPrefs.DeleteKey(PREFS_KEY + itemId);
		}

		public static bool NonConsumableItemExists(string itemId) {
			return PlayerPrefs.GetInt(PREFS_KEY + itemId) == 1;
		}

		// Starts a market purchase that never completes: only the started event is raised, nothing is owned.
		public static void BuyItem(string itemId) {
			NonConsumableItem item = SoomlaStore.assets == null ? null
				: Array.Find(SoomlaStore.assets.GetNonConsumableItems(), x => x.ItemId == itemId);
			if (item == null) {
				throw new Exception("Couldn't find a VirtualItem with itemId: " + itemId);
			}
			StoreEvents.OnMarketPurchaseStarted(item);
		}
	}
}
