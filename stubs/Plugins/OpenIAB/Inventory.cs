// Stand-in for OpenIAB's inventory: the listings of the asked products and the purchases not yet consumed.
using System.Collections.Generic;

namespace OnePF
{
	public class Inventory
	{
		private readonly Dictionary<string, SkuDetails> m_SkuMap = new Dictionary<string, SkuDetails>();
		private readonly List<Purchase> m_Purchases;

		internal Inventory(string[] skus, List<Purchase> purchases)
		{
			foreach (string sku in skus)
			{
				m_SkuMap[sku] = new SkuDetails(sku);
			}
			m_Purchases = purchases;
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(m_Purchases);
		}

		/// <summary>
		/// Null for a product that was not asked for.
		/// </summary>
		public SkuDetails GetSkuDetails(string sku)
		{
			SkuDetails details;
			m_SkuMap.TryGetValue(sku, out details);
			return details;
		}
	}
}
