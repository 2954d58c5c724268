using System.Collections.Generic;
using Alvedex;

/// <summary>
/// A shop item: how it is paid for, its price and what it gives.
/// </summary>
public class ShopItemConfig
{
	public ShopItemPurchaseType purchaseType;
	public string resourceType;
	public BigInteger resourceCost;
	public List<RewardConfig> rewards;
}
