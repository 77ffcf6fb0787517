// Stand-in for OpenIAB's store listing of one product: the stand-in store lists every asked product with the sku as title and no price.
namespace OnePF
{
	public class SkuDetails
	{
		public string Title { get; private set; }
		public string Price { get; private set; }
		public string PriceValue { get; private set; }
		public string CurrencyCode { get; private set; }

		internal SkuDetails(string sku)
		{
			Title = sku;
			Price = "0";
			PriceValue = "0";
			CurrencyCode = "JPY";
		}
	}
}
