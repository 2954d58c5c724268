/// <summary>
/// How a shop item is paid for.
/// </summary>
public enum ShopItemPurchaseType
{
	Resource,
	OfferWall
}
