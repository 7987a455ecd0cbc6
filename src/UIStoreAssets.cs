/// <summary>
/// The store items a buy button can ask for, named after their product ids.
/// </summary>
public enum UIStoreAssets
{
	one_coin_pack_product_id,
	twelve_coin_pack_product_id
}
