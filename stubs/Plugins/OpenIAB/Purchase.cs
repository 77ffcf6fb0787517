// Stand-in for OpenIAB's purchase record: what the store stand-in sold, kept as text by Serialize and read back by Purchase(string).
namespace OnePF
{
	/// <summary>
	/// OriginalJson is the store's purchase data; Signature is empty because the stand-in store signs nothing.
	/// </summary>
	public class Purchase
	{
		public string OrderId { get; private set; }
		public string Sku { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }

		internal Purchase(string orderId, string sku, string originalJson, string signature)
		{
			OrderId = orderId;
			Sku = sku;
			OriginalJson = originalJson;
			Signature = signature;
		}

		/// <summary>
		/// Reads what Serialize wrote.
		/// </summary>
		public Purchase(string json)
		{
			JSON jsonObject = new JSON(json);
			OrderId = jsonObject.ToString("orderId");
			Sku = jsonObject.ToString("sku");
			OriginalJson = jsonObject.ToString("originalJson");
			Signature = jsonObject.ToString("signature");
		}

		public string Serialize()
		{
			JSON jsonObject = new JSON();
			jsonObject["orderId"] = OrderId;
			jsonObject["sku"] = Sku;
			jsonObject["originalJson"] = OriginalJson;
			jsonObject["signature"] = Signature;
			return jsonObject.serialized;
		}
	}
}
