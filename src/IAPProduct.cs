/// <summary>
/// A store product as the store answered it: its id and its price text in the store's currency.
/// </summary>
public class IAPProduct {
	public string id;
	public string formattedPrice;

	public IAPProduct(string id, string formattedPrice) {
		this.id = id;
		this.formattedPrice = formattedPrice;
	}
}
