// Stand-in for the Soomla store SDK's StoreEvents: public static delegates, so a test can raise a purchase itself.
using System;
using System.Collections.Generic;

namespace Soomla.Store {

	/// <summary>
	/// A plain static class here, where the SDK's StoreEvents is a MonoBehaviour that raises these
	/// delegates from the market's native callbacks; here a delegate fires only when some code
	/// invokes it directly.
	/// </summary>
	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string, string> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<string> OnUnexpectedErrorInStore;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnSoomlaStoreInitialized;
		public static Action OnMarketItemsRefreshStarted;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action OnIabServiceStarted;
		public static Action OnIabServiceStopped;

		static StoreEvents() {
			ResetState();
		}

		// Drops every subscriber.
		internal static void ResetState() {
			OnMarketPurchase = delegate {};
			OnMarketRefund = delegate {};
			OnItemPurchased = delegate {};
			OnGoodEquipped = delegate {};
			OnGoodUnEquipped = delegate {};
			OnGoodUpgrade = delegate {};
			OnBillingSupported = delegate {};
			OnBillingNotSupported = delegate {};
			OnMarketPurchaseStarted = delegate {};
			OnItemPurchaseStarted = delegate {};
			OnUnexpectedErrorInStore = delegate {};
			OnCurrencyBalanceChanged = delegate {};
			OnGoodBalanceChanged = delegate {};
			OnMarketPurchaseCancelled = delegate {};
			OnRestoreTransactionsStarted = delegate {};
			OnRestoreTransactionsFinished = delegate {};
			OnSoomlaStoreInitialized = delegate {};
			OnMarketItemsRefreshStarted = delegate {};
			OnMarketItemsRefreshFinished = delegate {};
			OnIabServiceStarted = delegate {};
			OnIabServiceStopped = delegate {};
		}
	}
}
