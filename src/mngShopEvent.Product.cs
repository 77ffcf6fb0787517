/*
 * Declares the product record that both store back ends fill from their native product lists, plus
 * the result codes for product fetches and purchases; both result enums begin with Wait, which a
 * request sets until a callback replaces it.
 */
using UnityEngine;
//
//_/_/_/_/_/_/_/_/_/_/_/_/_/
//
// [SINGLETON CLASS]
//  mngShopEvent.cs
//
//  mngShopEvent.Product.cs
//_/_/_/_/_/_/_/_/_/_/_/_/_/
//
public partial class mngShopEvent : SingletonMonoBehaviour<mngShopEvent> {
	
		public class Product {
			public bool valid;
			public string sku;
			public string id;
			public int quantity;
			public int discount;
			public int sale;
			public string title;
			public string price;
			public string priceValue;
			public string currency;
			public int priveValueJPY;
			public string saleEnd;
		}

		public enum GETPRODUCT_RESULT {
			Wait,
			Success,
			Unknown,
			Error,
			Maintenance,
			NotSupport,
			Failed,
			ErrAuml,
			ErrAuml_AUIDSETTING,
		}

		public enum PURCHASE_RESULT {
			Wait,
			Success,
			Canceled,
			Maintenance,
			Failed,
			ErrAuml,
			ErrAuml_AUIDSETTING,
		}
}
