/*
 * Holds one au purchase receipt. It is built either from a parsed library receipt plus its raw XML
 * and signature, or from JSON text produced by Serialize; both directions use the same twelve
 * keys. Term and date values are stored as text, so a JSON round trip keeps whatever ToString
 * produced when the receipt was first parsed. Properties have private setters, so a purchase does
 * not change after construction.
 */
using OnePF;

namespace AuMarketPF
{
    /// <summary>
    /// 支払情報(再購入対象のみ)
    /// </summary>
    public class AuPurchase
    {
        public AuPurchase(AuSmartPass.AlmlReceipt _almlReceipt, string _originalXml, string _signature)
        {
            ItemID = _almlReceipt.ItemID;		   /**<課金項目ID */
            PayInfoNo = _almlReceipt.PayInfoNo;		   /**<支払情報番号 */
            ValidityCount = _almlReceipt.ValidityCount;	   /**<購入時回数 */
            UsedCount = _almlReceipt.UsedCount;		   /**<利用後回数 */
            // Converted to text here so both constructors fill the same string properties.
            ValidityTerm = _almlReceipt.ValidityTerm.ToString();   /**<購入時有効期間 */
            PatyDate = _almlReceipt.PatyDate.ToString();         /**<購入日時 */
            IssueDate = _almlReceipt.IssueDate.ToString();	   /**<発行時刻 */
            IssueID = _almlReceipt.IssueID;		   /**<発行元ID */
            CommodityID = _almlReceipt.CommodityID;	   /**<課金商品ID */
            Summary = _almlReceipt.Summary;		   /**<付加情報 */
            OriginalXml = _originalXml;                   /**<レシートOriginalXml */
            Signature = _signature;                   /**<レシート署名 */
		}

		/// <summary>
		/// Reads back the keys that Serialize writes, using the same OnePF JSON class, so a
		/// serialized purchase can be rebuilt from stored text.
		/// </summary>
		public AuPurchase(string jsonString)
		{
			JSON jsonObject = new JSON(jsonString);
            ItemID = jsonObject.ToString("itemID");
            PayInfoNo = jsonObject.ToString("payInfoNo");
            ValidityCount = jsonObject.ToInt("validityCount");
            UsedCount = jsonObject.ToInt("usedCount");
            ValidityTerm = jsonObject.ToString("validityTerm");
			PatyDate = jsonObject.ToString("patyDate");
            IssueDate = jsonObject.ToString("issueDate");
			IssueID = jsonObject.ToString("issueID");
			CommodityID = jsonObject.ToString("commodityID");
			Summary = jsonObject.ToString("summary");
			OriginalXml = jsonObject.ToString("originalXml");
            Signature = jsonObject.ToString("signature");
		}

		/// <summary>
		/// Private, so instances come only from the two public constructors.
		/// </summary>
		private AuPurchase()
		{
		}

		public string ItemID { get; private set; }

		public string PayInfoNo { get; private set; }

		public int ValidityCount { get; private set; }

		public int UsedCount { get; private set; }

		public string ValidityTerm { get; private set; }

		public string PatyDate { get; private set; }

		public string IssueDate { get; private set; }

		public string IssueID { get; private set; }

		public string CommodityID { get; private set; }

		public string Summary { get; private set; }

		public string OriginalXml { get; private set; }

		public string Signature { get; private set; }

		/// <summary>
		/// The two counts are written as numbers and read back with ToInt; every other field is
		/// written and read as text.
		/// </summary>
		public string Serialize()
		{
			JSON jsonObject = new JSON();
			jsonObject["itemID"] = ItemID;
			jsonObject["payInfoNo"] = PayInfoNo;
			jsonObject["validityCount"] = ValidityCount;
			jsonObject["usedCount"] = UsedCount;
			jsonObject["validityTerm"] = ValidityTerm;
			jsonObject["patyDate"] = PatyDate;
			jsonObject["issueDate"] = IssueDate;
			jsonObject["issueID"] = IssueID;
			jsonObject["commodityID"] = CommodityID;
			jsonObject["summary"] = Summary;
			jsonObject["originalXml"] = OriginalXml;
            jsonObject["signature"] = Signature;
            return jsonObject.serialized;
		}
    }
}
