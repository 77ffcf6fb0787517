// Stand-in for the au Smart Pass billing library: the licence check always refuses, binding succeeds, and a receipt
// request answers cancelled unless a test's own call set a receipt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Callbacks come on a later frame, as the library's do.
/// A receipt is XML: each element that has a pay_info_no child is one item, with the children item_id,
/// pay_info_no, validity_count, used_count, validity_term, paty_date, issue_date, issue_id, commodity_id
/// and summary.
/// </summary>
public class AuSmartPass : MonoBehaviour
{
	public delegate void AlmlCallback(AlmlResponce result);

	public enum AlmlResultCode
	{
		SUCCESS,
		SUCCESS_INTEGRATION,
		ERROR_AREADY_BOUND,
		ERROR_INTERNAL,
		ERROR_UNKNOWN,
		RESULT_PROHIBITED,
	}

	/// <summary>
	/// The ALML_CALLBACK_RESULTCODE_ names are the older codes that AuErrorCode maps; SUCCESS and CANCEL share
	/// their values with the older success and purchase-cancelled codes.
	/// </summary>
	public enum AlmlCallbackResultCode
	{
		SUCCESS = 0,
		SUCCESS_WITHOUT_RECEIPT = 1,
		CANCEL = ALML_CALLBACK_RESULTCODE_ITEM_BUY_CANCEL,
		ERROR_INTERNAL = -1,
		ERROR_INVALID_PARAM = -2,
		ERROR_INVALID_APP_VER = -3,
		ERROR_DOWNLOADING = -4,
		ERROR_INSTALLING = -5,
		ERROR_MARKET_STOP = -6,
		ERROR_NOT_BOUND = -7,
		ERROR_NETWORK = -8,
		ERROR_COMMUNICATION = -9,
		ERROR_CONCURRENT = -10,
		RESULT_PROHIBITED = -11,
		MAINTENANCE_OR_FORCEDOFF = -12,
		FORCED_WITHDRAWAL = -13,
		GDPR_UNCONSENTED = -14,
		INVALID_PARAM = -15,
		AULM_BILLING_CANCELED = -16,
		BIND_FAILED = -40,
		INVALIDIDPASS_RETRY_OVER = -93,
		ALML_CALLBACK_RESULTCODE_SUCCESS = SUCCESS,
		ALML_CALLBACK_RESULTCODE_CONNECTERR = 101,
		ALML_CALLBACK_RESULTCODE_AUTHERR = 102,
		ALML_CALLBACK_RESULTCODE_UPDATING = 103,
		ALML_CALLBACK_RESULTCODE_NEED_VERUP = 104,
		ALML_CALLBACK_RESULTCODE_ITEM_BUY_CANCEL = 105,
		ALML_CALLBACK_RESULTCODE_ITEM_ALREADY_BOUGHT = 106,
		ALML_CALLBACK_RESULTCODE_ITEM_USE_CANCEL = 107,
		ALML_CALLBACK_RESULTCODE_ITEM_NOT_UPDATE = 108,
		ALML_CALLBACK_RESULTCODE_ITEM_NOT_REGISTERED = 109,
		ALML_CALLBACK_RESULTCODE_ITEM_SETTING_EXCLUDED = 110,
		ALML_CALLBACK_RESULTCODE_ITEM_MISMATCH_COUNT = 111,
		ALML_CALLBACK_RESULTCODE_ERR_PC_RELATION = 112,
		ALML_CALLBACK_RESULTCODE_ERR_OVER_CREDIT_LIMIT = 113,
		ALML_CALLBACK_RESULTCODE_ERR_DISABLED_DEAUTH = 114,
		ALML_CALLBACK_RESULTCODE_INT_ERR = 120,
		ALML_CALLBACK_RESULTCODE_INT_ERR_ENGINE = 121,
		ALML_CALLBACK_RESULTCODE_INT_ERR_AUTH = 122,
		ALML_CALLBACK_RESULTCODE_INT_ERR_NO_MARKET = 123,
		ALML_CALLBACK_RESULTCODE_INT_ERR_COUTRY = 124,
		ALML_CALLBACK_RESULTCODE_INT_ERR_JAR_DELETE = 125,
		ALML_CALLBACK_RESULTCODE_INT_ERR_VERUP = 126,
		ALML_CALLBACK_RESULTCODE_INT_ERR_BROKEN = 127,
		ALML_CALLBACK_RESULTCODE_INT_ERR_MODEL = 128,
		ALML_CALLBACK_RESULTCODE_INT_ERR_OTHER = 129,
		ALML_CALLBACK_RESULTCODE_INT_ERR_TIMING = 130,
	}

	public enum AlmlItemValidityFlag
	{
		ONLY_INVALIDATED,
	}

	public class AlmlResponce
	{
		public AlmlCallbackResultCode Result;
	}

	public class AlmlReceiptResponce : AlmlResponce
	{
		public string mReceipt;
		public string Signature;

		public string Receipt
		{
			get { return mReceipt; }
		}
	}

	public class AlmlAuthorizeLicenseResponce : AlmlResponce
	{
		public string License;
		public DateTime CreateTime;
		public int AccountStatus;
		public int ApassStatus;
		public int LifelogStatus;
		public int LicenseCheckResult;
	}

	public class AlmlReceipt
	{
		public string ItemID;
		public string PayInfoNo;
		public int ValidityCount;
		public int UsedCount;
		public DateTime ValidityTerm;
		public DateTime PatyDate;
		public DateTime IssueDate;
		public string IssueID;
		public string mCommodityID;
		public string Summary;

		public string CommodityID
		{
			get { return mCommodityID; }
		}
	}

	private static AlmlReceiptResponce m_TestReceipt = null;

	/// <summary>
	/// Receipts issued and not yet invalidated, oldest first.
	/// </summary>
	private static readonly List<AlmlReceiptResponce> m_Pending = new List<AlmlReceiptResponce>();

	/// <summary>
	/// What a test's own call set lasts until the next EngineLoop.Reset.
	/// </summary>
	static AuSmartPass()
	{
		EngineLoop.AtReset(() =>
		{
			m_TestReceipt = null;
			m_Pending.Clear();
		});
	}

	/// <summary>
	/// For tests only: the next IssueReceipt succeeds with this receipt.
	/// </summary>
	public static void TestSetReceipt(string receipt, string signature)
	{
		m_TestReceipt = new AlmlReceiptResponce();
		m_TestReceipt.Result = AlmlCallbackResultCode.SUCCESS;
		m_TestReceipt.mReceipt = receipt;
		m_TestReceipt.Signature = signature;
	}

	public AlmlResultCode Bind()
	{
		Debug.Log("AuSmartPass Bind");
		return AlmlResultCode.SUCCESS;
	}

	public void Unbind()
	{
		Debug.Log("AuSmartPass Unbind");
	}

	public void EnableAUIDSetting()
	{
		Debug.Log("AuSmartPass EnableAUIDSetting");
	}

	/// <summary>
	/// The licence is refused as an authentication error.
	/// </summary>
	public void AuthorizeLicenseUncache(AlmlCallback callback, string seed)
	{
		AlmlAuthorizeLicenseResponce responce = new AlmlAuthorizeLicenseResponce();
		responce.Result = AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_AUTHERR;
		responce.License = string.Empty;
		responce.CreateTime = DateTime.Now;
		PluginMessenger.Post(() => callback(responce));
	}

	public AlmlResultCode IssueReceipt(AlmlCallback callback, string itemID, string commodityID, string summary)
	{
		Debug.Log("AuSmartPass IssueReceipt " + itemID);
		AlmlReceiptResponce responce = m_TestReceipt;
		m_TestReceipt = null;
		if (responce == null)
		{
			responce = new AlmlReceiptResponce();
			responce.Result = AlmlCallbackResultCode.CANCEL;
			responce.mReceipt = string.Empty;
			responce.Signature = string.Empty;
		}
		else
		{
			m_Pending.Add(responce);
		}
		// The caller may change mReceipt of what it gets, so it gets a copy.
		AlmlReceiptResponce answer = Copy(responce);
		PluginMessenger.Post(() => callback(answer));
		return AlmlResultCode.SUCCESS;
	}

	/// <summary>
	/// Answers the oldest receipt not yet invalidated, or no receipt.
	/// </summary>
	public void ConfirmReceipt(AlmlCallback callback, string id, string password, string commodityID, AlmlItemValidityFlag flag)
	{
		AlmlReceiptResponce answer;
		if (m_Pending.Count > 0)
		{
			answer = Copy(m_Pending[0]);
		}
		else
		{
			answer = new AlmlReceiptResponce();
			answer.Result = AlmlCallbackResultCode.SUCCESS_WITHOUT_RECEIPT;
			answer.mReceipt = string.Empty;
			answer.Signature = string.Empty;
		}
		PluginMessenger.Post(() => callback(answer));
	}

	/// <summary>
	/// Only an item of an issued receipt not yet invalidated can be invalidated.
	/// </summary>
	public void InvalidateItem(AlmlCallback callback, string itemID, string payInfoNo, string commodityID)
	{
		Debug.Log("AuSmartPass InvalidateItem " + itemID + " " + payInfoNo);
		AlmlResponce answer = new AlmlResponce();
		answer.Result = AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_NOT_REGISTERED;
		for (int i = 0; i < m_Pending.Count; i++)
		{
			if (Array.Exists(ReceiptParse(m_Pending[i].Receipt), receipt => receipt.PayInfoNo == payInfoNo))
			{
				m_Pending.RemoveAt(i);
				answer.Result = AlmlCallbackResultCode.SUCCESS;
				break;
			}
		}
		PluginMessenger.Post(() => callback(answer));
	}

	public AlmlReceipt[] ReceiptParse(string receipt)
	{
		List<AlmlReceipt> receipts = new List<AlmlReceipt>();
		if (string.IsNullOrEmpty(receipt))
		{
			return receipts.ToArray();
		}
		foreach (XElement item in XDocument.Parse(receipt).Descendants())
		{
			if (item.Element("pay_info_no") == null)
			{
				continue;
			}
			AlmlReceipt parsed = new AlmlReceipt();
			parsed.ItemID = Text(item, "item_id");
			parsed.PayInfoNo = Text(item, "pay_info_no");
			parsed.ValidityCount = Number(item, "validity_count");
			parsed.UsedCount = Number(item, "used_count");
			parsed.ValidityTerm = Date(item, "validity_term");
			parsed.PatyDate = Date(item, "paty_date");
			parsed.IssueDate = Date(item, "issue_date");
			parsed.IssueID = Text(item, "issue_id");
			parsed.mCommodityID = Text(item, "commodity_id");
			parsed.Summary = Text(item, "summary");
			receipts.Add(parsed);
		}
		return receipts.ToArray();
	}

	private static AlmlReceiptResponce Copy(AlmlReceiptResponce responce)
	{
		AlmlReceiptResponce copy = new AlmlReceiptResponce();
		copy.Result = responce.Result;
		copy.mReceipt = responce.mReceipt;
		copy.Signature = responce.Signature;
		return copy;
	}

	private static string Text(XElement item, string name)
	{
		XElement element = item.Element(name);
		return element == null ? string.Empty : element.Value.Trim();
	}

	private static int Number(XElement item, string name)
	{
		int value;
		int.TryParse(Text(item, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}

	private static DateTime Date(XElement item, string name)
	{
		DateTime value;
		DateTime.TryParse(Text(item, name), CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
		return value;
	}
}
