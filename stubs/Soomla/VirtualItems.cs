// Stand-in for the Soomla store SDK's item types (Soomla.Store): plain data, no billing service.
using System;

namespace Soomla.Store {

	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		VirtualGood[] GetGoods();
		NonConsumableItem[] GetNonConsumableItems();
	}

	// Named by the store assets and the event signatures only.
	public class VirtualCurrency {}
	public class VirtualCurrencyPack {}
	public class VirtualCategory {}
	public class VirtualGood {}
	public class EquippableVG : VirtualGood {}
	public class UpgradeVG : VirtualGood {}

	public class MarketItem {
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

		public string ProductId;
		public Consumable consumable;
		public double Price;
		// The market's price text; set when the market items are refreshed.
		public string MarketPrice;

		public MarketItem(string productId, Consumable consumable, double price) {
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
		}
	}

	public class PurchaseWithMarket {
		public MarketItem MarketItem;

		public PurchaseWithMarket(MarketItem marketItem) {
			MarketItem = marketItem;
		}
	}

	public class PurchasableVirtualItem {
		public string Name;
		public string Description;
		public string ItemId;
		public PurchaseWithMarket PurchaseType;

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType) {
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class NonConsumableItem : PurchasableVirtualItem {
		public NonConsumableItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}
}
