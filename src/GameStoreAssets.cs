/*
 * Declares the Soomla store catalogue: no currencies, packs, categories or goods, and a single
 * non-consumable full-game unlock bought through the platform market. GetNonConsumableItems
 * returns the shared static item.
 */
using Soomla.Store;

public class GameStoreAssets : IStoreAssets {
	public int GetVersion () {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies () {
		return new VirtualCurrency[] {};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks () {
		return new VirtualCurrencyPack[] {};
	}

	public VirtualCategory[] GetCategories () {
		return new VirtualCategory[]{};
	}

	public VirtualGood[] GetGoods () {
		return new VirtualGood[] {};
	}

	/// <summary>
	/// Static so that the store setup and InAppPurchase's inventory check use one ItemId.
	/// FULLGAME_PRODUCT_ID is a const, so it is set before this initializer runs.
	/// </summary>
	public static NonConsumableItem FULLGAME_CONSUMABLE_ITEM=new NonConsumableItem("Full game", "Unlock full game", "fullgame",
	                                                                    new PurchaseWithMarket(
		new MarketItem(FULLGAME_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 1.99)));
	public const string FULLGAME_PRODUCT_ID="es.belsadex.shakeit.fullgame";
	public const string FULLGAME_ITEM_ID="fullgame";

	public NonConsumableItem[] GetNonConsumableItems () {
		return new NonConsumableItem[] {
			FULLGAME_CONSUMABLE_ITEM
		};
	}
}
