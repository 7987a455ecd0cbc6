using Soomla.Store;


/// <summary>
/// This class defines our game's economy and the assets variables that the user can interact with
/// This example defines one currency, two currency packs, and no virtual goods
/// </summary>

public class  ExampleAssets : IStoreAssets
{
    /// <summary>
    /// Soomla reads the currency, packs, goods and categories through the IStoreAssets methods
    /// below.
    /// </summary>
    public ExampleAssets() {}

    /** Currencies **/
    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
        "Coin currency",						// name
        "Collect coins to buy items", 	// description
        "currency_coin"					// item id
        );

    /** Virtual Currency Packs **/

    public static VirtualCurrencyPack TWELVE_COIN_PACK = new VirtualCurrencyPack(
        "12 Coins",									// name
        "This is a 12-coin pack", 					// description
        "coins_12",									// item id
        12,											// number of currencies in the pack
        "currency_coin",									// the currency associated with this pack
        new PurchaseWithMarket("twelve_coin_pack_product_id", 10.00)	// purchase type and value (in this case: $10.00)
        );
    /// <summary>
    /// Each pack's currency id must match COIN_CURRENCY's item id, so buying a pack credits that
    /// currency.
    /// </summary>
    public static VirtualCurrencyPack ONE_COIN_PACK = new VirtualCurrencyPack(
        "1 Coin",									// name
        "This is a 1-coin",							// description
        "coins_1",									// item id
        1,											// number of currencies in the pack
        "currency_coin",									// the currency associated with this pack
        new PurchaseWithMarket("one_coin_pack_product_id", 1.00)		// purchase type and value (in this case: $1.00)
        );

    // The currencies of the game
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{  COIN_CURRENCY  };
    }

    // The goods of the game
    public VirtualGood[] GetGoods() {
        // There are no virtual goods; an empty array is returned rather than null.
        return new VirtualGood[]{};
    }
      
    // The currency packs of the game
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // The packs are listed in this order: one coin, then twelve coins.
        return new VirtualCurrencyPack[]{
            ONE_COIN_PACK,
            TWELVE_COIN_PACK
        };
    }

    // The categories of the game
    public VirtualCategory[] GetCategories() {
        // There are no categories; an empty array is returned.
        return new VirtualCategory[]{};
    }

	// Function that returns the version of the game
	public int GetVersion() {
		// Soomla uses this number to tell whether the asset definitions have changed.
		return 0;
	}

}
