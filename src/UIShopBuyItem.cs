/*
 * Starts the shop manager purchase that matches the chosen store asset. Any value other than the
 * two coin packs does nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UIShopBuyItem : MonoBehaviour {

	public UIStoreAssets itemToBuy;

	public void OnClick()
	{
		switch (itemToBuy) {
		case UIStoreAssets.one_coin_pack_product_id:
			ShopManager.Instance.PurchaseOneCoin ();
		break;
		case UIStoreAssets.twelve_coin_pack_product_id:
			ShopManager.Instance.PurchaseTwelveCoins ();
		break;
		}
	}
}
