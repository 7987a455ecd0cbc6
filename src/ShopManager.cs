/*
 * Keeps the player's gold count, mirrors it to PlayerPrefs and the gold label, and credits market
 * purchases reported by the Soomla store. The store is only initialized and used off the Windows
 * player, while spending goes through SpendGold, which lowers the count and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soomla;
using Soomla.Highway;
using Soomla.Store;

public class ShopManager : MonoBehaviour {

	public const string russia_1_gold = "47.28RUB";
	public const string spain_1_gold = "100PST";

	public bool debug;

	public Text goldLabel;
	public Text oneGoldButton;
	public Text twelveGoldButton;
	private int gold;
	private static ShopManager instance;
	private static Dictionary<string, int> it;
	private string gold_1_price = "1€";

	public int Gold {
		get {
			return gold;
		}
	}

	public string Gold_1_price {
		get {
			return gold_1_price;
		}
	}

	public static ShopManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Debug mode removes the crown purchase and sets gold to 10000 before the normal load.
		if ( debug ) {
			PlayerPrefs.DeleteKey("KittyKing");
			PlayerPrefs.SetInt("KittyGameGold", 10000);
		}

		if ( ! PlayerPrefs.HasKey("KittyGameGold") ) {
			PlayerPrefs.SetInt("KittyGameGold", 0);
		}
		gold = PlayerPrefs.GetInt("KittyGameGold");
		RefreshGold();

		if ( Application.platform != RuntimePlatform.WindowsPlayer ) {
			SoomlaHighway.Initialize();
			SoomlaStore.Initialize(new ExampleAssets());
		}

		// Subscribed even on Windows, where no purchase can start from this class.
		StoreEvents.OnMarketPurchase += OnItemPurchased;
	}

	public string GetNumericPrice(VirtualCurrencyPack good) {
		return (good.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency;
	}

	public void PurchaseOneCoin() {
		if ( Application.platform != RuntimePlatform.WindowsPlayer)
			SoomlaStore.BuyMarketItem("one_coin_pack_product_id", "one_coin_pack_product_id");
	}

	public void PurchaseTwelveCoins() {
		if ( Application.platform != RuntimePlatform.WindowsPlayer)
			SoomlaStore.BuyMarketItem("twelve_coin_pack_product_id", "twelve_coin_pack_product_id");
	}

	private void OnItemPurchased(PurchasableVirtualItem item, string msg, Dictionary<string, string> extra) {
		Debug.Log("OnItemPurchased: " + msg);
		Debug.LogError(item.ItemId);

		// Credits by virtual item id; any other id adds nothing but still saves and refreshes.
		switch ( item.ItemId ) {
			case "coins_1" :
				gold = gold + 1;
				break;
			case "coins_12" :
				gold = gold + 12;
				break;
		}
		PlayerPrefs.SetInt("KittyGameGold", gold );
		RefreshGold();
	}


	public void RefreshGold() {
		goldLabel.text = string.Format("Gold: {0}", gold);
		PlayerPrefs.SetInt("KittyGameGold", gold );
	}

	public void SpendGold(int goldToSpend ) {
		// No lower bound here; UI1for20 checks the balance before spending.
		gold = gold - goldToSpend;
		RefreshGold();
	}

	public void SpendGoldOnKing(int goldToSpend) {
		SpendGold(goldToSpend);
		// KittyKing only needs to exist; Player checks HasKey, not the stored value.
		PlayerPrefs.SetInt("KittyKing", 0 );
	}

	public void SpendGoldOnSilver(int goldToSpend) {
		SpendGold(goldToSpend);
	}
}
