/*
 * Receives Soomla store events and turns the relevant ones into game actions; the rest are empty
 * or only log. The constructor subscribes every handler to the static StoreEvents, so each
 * constructed instance adds a further set of subscriptions. A market purchase records the item,
 * unlocks through InAppPurchase.instance and logs an analytics event, and a refund removes the
 * item. A finished restore is forwarded, and a finished item refresh passes the first item's price
 * to InAppPurchase and to the Padlock object.
 */
namespace Soomla {

    using System.Linq;
    using UnityEngine;
    using Soomla.Store;


    public class GameEventHandler {

        // Handle Soomla Core events
        public GameEventHandler () {
            // No handler here is unsubscribed, so these handlers run for as long as the events
            // fire.
            StoreEvents.OnMarketPurchase += onMarketPurchase;
            StoreEvents.OnMarketRefund += onMarketRefund;
            StoreEvents.OnItemPurchased += onItemPurchased;
            StoreEvents.OnGoodEquipped += onGoodEquipped;
            StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
            StoreEvents.OnGoodUpgrade += onGoodUpgrade;
            StoreEvents.OnBillingSupported += onBillingSupported;
            StoreEvents.OnBillingNotSupported += onBillingNotSupported;
            StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
            StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
            StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
            StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
            StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
            StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnMarketItemsRefreshStarted += onMarketItemsRefreshStarted;
            StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
            StoreEvents.OnIabServiceStarted += onIabServiceStarted;
            StoreEvents.OnIabServiceStopped += onIabServiceStopped;
        }

        /// <summary>
        /// The item is stored first so that InAppPurchase.Start's NonConsumableItemExists check
        /// finds it on later launches. InAppPurchase.instance must exist when this fires.
        /// </summary>
        public void onMarketPurchase (PurchasableVirtualItem pvi, string purchaseToken, string payload) {
            StoreInventory.AddNonConsumableItem (pvi.ItemId);
            InAppPurchase.instance.itemPurchased ();
            Flurry.logEvent ("LockedPurchased");
        }

        /// <summary>
        /// Only the stored inventory entry is removed; InAppPurchase's fullGameUnlocked is not
        /// touched here.
        /// </summary>
        public void onMarketRefund (PurchasableVirtualItem pvi) {
            StoreInventory.RemoveNonConsumableItem (pvi.ItemId);
        }

        public void onItemPurchased (PurchasableVirtualItem pvi, string payload) {
        }

        public void onGoodEquipped (EquippableVG good) {
        }

        public void onGoodUnequipped (EquippableVG good) {
        }

        public void onGoodUpgrade (VirtualGood good, UpgradeVG currentUpgrade) {
        }

        public void onBillingSupported () {
        }

        public void onBillingNotSupported () {
            Debug.Log ("In App Purchases - Billing not supported");
        }

        public void onMarketPurchaseStarted (PurchasableVirtualItem pvi) {
            Debug.Log ("onMarketPurchaseStarted(" + pvi.Name + ")");
        }

        public void onItemPurchaseStarted (PurchasableVirtualItem pvi) {
            Debug.Log ("onItemPurchaseStarted(" + pvi.Name + ")");
        }

        public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
        {
            Debug.Log ("onMarketPurchaseCancelled(" + pvi.Name + ")");
        }

        public void onUnexpectedErrorInStore (string message) {
            Debug.Log ("onUnexpectedErrorInStore(" + message + ")");
        }

        public void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency, int balance, int amountAdded) {
            Debug.Log ("onCurrencyBalanceChanged");
        }

        public void onGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) {
            Debug.Log ("onGoodBalanceChanged");
        }

        public void onRestoreTransactionsStarted () {
        }

        public void onRestoreTransactionsFinished (bool success) {
            // Passes the result on unchanged; InAppPurchase drops it while forceNeedBuy is set and
            // otherwise sends it to its listener.
            InAppPurchase.instance.restoreTransactionFinished(success);
        }

        public void onSoomlaStoreInitialized () {
            Debug.Log ("onSoomlaStoreInitialized");
        }

        public void onMarketItemsRefreshStarted () {
        }

        public void onMarketItemsRefreshFinished (System.Collections.Generic.List<MarketItem> list) {
            // A null or empty list only logs a warning and leaves productMarketPrice as it was.
            if (list == null || list.Count <= 0) {
                Debug.LogWarning ("No se ha obtenido informacion de los MarketItems");
                return;
            }
            // Only the first item's price is taken; GameStoreAssets declares one market item, so
            // this is the full-game price.
            string marketPrice = list.First ().MarketPrice;
            InAppPurchase.productMarketPrice = marketPrice;

            // Encontrar el padlock para pasarle la info
            GameObject padlock = GameObject.Find ("Padlock");
            if (!padlock) {
                return;
            }
            padlock.SendMessage ("updateProductPriceCallback", InAppPurchase.productMarketPrice, SendMessageOptions.DontRequireReceiver);
        }

        public void onIabServiceStarted () {
        }

        public void onIabServiceStopped () {
        }

    }

}
