/*
 * Keeps a local SQLite record of billing purchases so that unfinished ones can be retried. It sits
 * between OpenIABEventManager and IABBindFenbeNo: each inventory, new or consumed purchase is
 * written to the receipt table, keyed by order id, before the matching static event is raised. The
 * row therefore exists before IABBindFenbeNo starts verifying. Rows are saved with state false
 * when bought and rewritten as true once consumed. IABBindFenbeNo deletes a row after the server
 * applies the purchase or rejects it as invalid. GetRecoveryQueue turns the remaining rows into a
 * queue of purchases and their consumed flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
// Android/iOS/WP8をひとまとめにして、保存を可能にするクラス
//
public class IABVault : MonoBehaviour
{
	public class RecoveryQueue
	{
		public class Detail
		{
			public OnePF.Purchase m_purchase;
			public bool m_consumed;

			public Detail()
			{

			}
		}

		private Queue<Detail> m_queue;

		public RecoveryQueue()
		{
			m_queue = new Queue<Detail>();
		}

		public void Enqueue(Detail _detail)
		{
			m_queue.Enqueue(_detail);
		}

		public Detail Dequeue()
		{
			return m_queue.Dequeue();
		}

		public int Count
		{
			get
			{
				return m_queue.Count;
			}
		}
	}

	/// <summary>
	/// The table and column constants are used in every statement. Renaming any of them leaves rows
	/// written under the old names unread.
	/// </summary>
	private const string db_ = "sbTVBs7n";

	private const string table_ = "YvzeJ9Dz";
	private const string id_ = "vLcC3g6k";
	private const string receipt_ = "BB2ChrcB";
	private const string state_ = "rGVn2kPi";

	static SqliteDatabase m_database;

	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;

	void Awake()
	{
		m_database = new SqliteDatabase(db_);
		// The receipt table is made on first use; a database file that has it already is kept as it is.
		m_database.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS " + table_ + "(" + id_ + " TEXT PRIMARY KEY, " + receipt_ + " TEXT, " + state_ + " TEXT)");

		DebugCommon.Log("Database Create");
	}

	private static string EscapeSql(string value)
	{
		// Doubles each single quote so the value can sit inside a single-quoted SQL literal, so
		// ab'c becomes ab''c. A null value stays null, and the callers' concatenation turns it
		// into an empty literal.
		return value == null ? null : value.Replace("'", "''");
	}

	private static void SaveReceipt(OnePF.Purchase purchase, bool consumed)
	{
		// REPLACE overwrites any row with the same order id, so a purchase saved first as false
		// and then as true keeps one row with the newer state. The consumed flag is stored as
		// bool.ToString().
		string sql = "REPLACE INTO " + table_ + "(" + id_ + ", " + receipt_ + ", " + state_ + ") VALUES('" + EscapeSql(purchase.OrderId) + "', '" + EscapeSql(purchase.Serialize()) + "', '" + consumed.ToString() + "')";
		DebugCommon.Log("SaveReceipt:" + consumed);
		DebugCommon.Log(sql);
		m_database.ExecuteNonQuery(sql);
	}

	public static void DeleteReceipt(OnePF.Purchase purchase)
	{
		string sql = "DELETE FROM " + table_ + " WHERE " + id_ + "='" + EscapeSql(purchase.OrderId) + "'";
		DebugCommon.Log("DeleteReceipt");
		DebugCommon.Log(sql);
		m_database.ExecuteNonQuery(sql);
	}

	public static void DeleteReceiptAll()
	{
		string sql = "DELETE FROM " + table_;
		DebugCommon.Log("DeleteReceiptAll");
		DebugCommon.Log(sql);
		m_database.ExecuteNonQuery(sql);
	}

	public static RecoveryQueue GetRecoveryQueue()
	{
		string sql = "SELECT * FROM " + table_;
		DebugCommon.Log("RecoveryQueue:" + sql);
		DataTable dt = m_database.ExecuteQuery(sql);

		RecoveryQueue queue = new RecoveryQueue();
		foreach (DataRow row in dt.Rows)
		{
			RecoveryQueue.Detail detail = CreateRecoveryDetail(row);
			if (detail != null)
			{
				DebugCommon.Log("queue.Enqueue");
				queue.Enqueue(detail);
			}
		}
		return queue;
	}

	private static RecoveryQueue.Detail CreateRecoveryDetail(DataRow row)
	{
		// A row whose receipt fails to parse, or whose columns are not strings, yields null.
		// GetRecoveryQueue skips it, but the row stays in the table.
		try
		{
			RecoveryQueue.Detail detail = new RecoveryQueue.Detail();

			detail.m_purchase = new OnePF.Purchase((string)row[receipt_]);
			// Compares against true.ToString(), the same text SaveReceipt writes. Any other value
			// reads as not consumed.
			detail.m_consumed = ((string)row[state_] == true.ToString()) ? true : false;
			DebugCommon.Log("CreateRecoveryDetail(Purchase):" + (string)row[receipt_]);
			DebugCommon.Log("CreateRecoveryDetail(Consumed):" + (string)row[state_]);

			return detail;
		}
		catch (Exception)
		{

		}
		return null;
	}

	// スクリプト有効時にハンドラを追加
	void OnEnable()
	{
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent_;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent_;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent_;
		DebugCommon.Log("Vault OnEnable");
	}

	// スクリプト無効時にハンドラを削除
	void OnDisable()
	{
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent_;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent_;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent_;
		DebugCommon.Log("Vault OnDisable");
	}

	void queryInventorySucceededEvent_(OnePF.Inventory inventory)
	{
		DebugCommon.Log("Vault InventorySucceededEvent");
		if(inventory != null)
		{
			List<OnePF.Purchase> purchases = inventory.GetAllPurchases();
			foreach (OnePF.Purchase data in purchases)
			{
				// Every purchase the inventory reports is stored as not consumed, so recovery
				// sends it through verification again.
				SaveReceipt(data, false);
			}
		}

		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
	}

	void purchaseSucceededEvent_(OnePF.Purchase purchase)
	{
		DebugCommon.Log("Vault purchaseSucceededEvent_" + purchase);
		SaveReceipt(purchase, false);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	void consumePurchaseSucceededEvent_(OnePF.Purchase purchase)
	{
		DebugCommon.Log("Vault consumePurchaseSucceededEvent_");
		SaveReceipt(purchase, true);
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}
}
