// Stand-in for the Unibill in-app purchase library: an item of its inventory. Its price stays
// unknown (0, null) unless a test calls Unibiller.Pay.
public class PurchasableItem
{
	internal PurchasableItem(string id)
	{
		Id = id;
	}

	public string Id { get; private set; }

	public decimal priceInLocalCurrency { get; internal set; }

	public string isoCurrencySymbol { get; internal set; }

	public string localizedPriceString { get; internal set; }
}
