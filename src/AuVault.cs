/*
 * Keeps au Market purchase receipts in a local SQLite table so purchases can be restored later. It
 * listens to the market event manager and stores each reported purchase as unconsumed. It then
 * re-raises the inventory, purchase and consume events through its own static events. Rows are
 * keyed by the payment info number, and GetRecoveryQueue turns them back into a queue of purchases
 * with their consumed flags. All static members share one database handle, which is opened in
 * Awake.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// au決済ライブラリにはないオリジナルの情報を扱うのに使用する。
/// </summary>
public class AuVault : MonoBehaviour
{
	/// <summary>
	/// These are the database, table and column names used in every statement; the three column
	/// constants hold the key, the serialized purchase and the consumed state.
	/// </summary>
	private const string db_ = "auTVBs7n";
	private const string table_ = "YvzeJ9Dz";
	private const string id_ = "vLcC3g6k";
	private const string receipt_ = "BB2ChrcB";
	private const string state_ = "rGVn2kPi";

	public static event Action<AuMarketPF.AuInventory> queryInventorySucceededEvent;
	public static event Action<AuMarketPF.AuPurchase> purchaseSucceededEvent;
	public static event Action<AuMarketPF.AuPurchase> consumePurchaseSucceededEvent;

	/// <summary>
	/// This is assigned only in Awake, so the static methods need an AuVault to have awakened
	/// before they are called.
	/// </summary>
	private static SqliteDatabase m_database;

	void Awake()
	{
		m_database = new SqliteDatabase(db_);
		// The receipt table is made on first use; a database file that has it already is kept as it is.
		m_database.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS " + table_ + "(" + id_ + " TEXT PRIMARY KEY, " + receipt_ + " TEXT, " + state_ + " TEXT)");
		DebugCommon.Log("Database Create");
	}

	/// <summary>
	/// SQL文字列リテラル用にエスケープする。
	/// </summary>
	private static string EscapeSql(object value)
	{
		// Doubling each single quote keeps the value inside a quoted SQL literal, so it's becomes
		// it''s; null becomes an empty string.
		return value == null ? string.Empty : value.ToString().Replace("'", "''");
	}

	/// <summary>
	/// 課金情報を保存する。
	/// </summary>
	/// <param name="purchase">課金情報。</param>
	private static void SaveReceipt(AuMarketPF.AuPurchase purchase, bool consumed)
	{
		// REPLACE overwrites any row with the same PayInfoNo, so saving a purchase twice leaves
		// one row with the latest receipt and state. The state is stored as bool.ToString(), that
		// is True or False, which is what CreateRecoveryDetail compares against.
		string sql = "REPLACE INTO " + table_ + "(" + id_ + ", " + receipt_ + ", " + state_ + ") VALUES('" + EscapeSql(purchase.PayInfoNo) + "', '" + EscapeSql(purchase.Serialize()) + "', '" + consumed.ToString() + "')";

		DebugCommon.Log("SaveReceipt:" + consumed);
		DebugCommon.Log(sql);

		m_database.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// 保存された課金情報を削除する。
	/// </summary>
	public static void DeleteReceipt(AuMarketPF.AuPurchase purchase)
	{
		string sql = "DELETE FROM " + table_ + " WHERE " + id_ + "='" + EscapeSql(purchase.PayInfoNo) + "'";

		DebugCommon.Log("DeleteReceipt");
		DebugCommon.Log(sql);

		m_database.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// 保存された課金情報を全て削除する。
	/// </summary>
	public static void DeleteReceiptAll()
	{
		string sql = "DELETE FROM " + table_;

		DebugCommon.Log("DeleteReceiptAll");
		DebugCommon.Log(sql);

		m_database.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// 課金履歴復元処理用のキューを取得する。
	/// </summary>
	/// <returns>課金復元処理情報</returns>
	public static RecoveryQueue GetRecoveryQueue()
	{
		string sql = "SELECT * FROM " + table_;
		DebugCommon.Log("RecoveryQueue:" + sql);

		var data = m_database.ExecuteQuery(sql);
		var queue = new RecoveryQueue();
		// Rows that fail to convert come back as null and are left out, so Count can be lower than
		// the number of rows.
		foreach (DataRow row in data.Rows)
		{
			var detail = CreateRecoveryDetail(row);
			if (detail != null)
			{
				DebugCommon.Log("queue.Enqueue");
				queue.Enqueue(detail);
			}
		}

		return queue;
	}

	// 登録した購入情報取得
	public static void GetRecoveryQueueLog()
	{
		string sql = "SELECT * FROM " + table_;
		var data = m_database.ExecuteQuery(sql);
		foreach (DataRow row in data.Rows)
		{
			DebugCommon.Log("CreateRecoveryDetail(Purchase):" + (string)row[receipt_]);
			DebugCommon.Log("CreateRecoveryDetail(Consumed):" + (string)row[state_]);
		}

	}

	/// <summary>
	/// Any exception is caught and gives null, for example a null column failing the string cast or
	/// an exception from the AuPurchase constructor.
	/// </summary>
	private static RecoveryQueue.Detail CreateRecoveryDetail(DataRow row)
	{
		try
		{
			var detail = new RecoveryQueue.Detail();
			detail.m_purchase = new AuMarketPF.AuPurchase((string)row[receipt_]);
			// Only the exact text True counts as consumed; False or any other value gives false.
			detail.m_consumed = ((string)row[state_]) == true.ToString();

			DebugCommon.Log("CreateRecoveryDetail(Purchase):" + (string)row[receipt_]);
			DebugCommon.Log("CreateRecoveryDetail(Consumed):" + (string)row[state_]);

			return detail;
		}
		catch (Exception) {}

		return null;
	}

	#region イベントハンドラ

	private void OnEnable()
	{
		AuMarketEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent_;
		AuMarketEventManager.purchaseSucceededEvent += purchaseSucceededEvent_;
		AuMarketEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent_;

		DebugCommon.Log("Vault OnEnable");
	}

	private void OnDisable()
	{
		AuMarketEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent_;
		AuMarketEventManager.purchaseSucceededEvent -= purchaseSucceededEvent_;
		AuMarketEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent_;

		DebugCommon.Log("Vault OnDisable");
	}

	private void queryInventorySucceededEvent_(AuMarketPF.AuInventory inventory)
	{
		DebugCommon.Log("Vault InventorySucceededEvent");

		// 保存されているすべて未消化アイテムを保存する
		if (inventory != null)
		{
			var purchases = inventory.GetAllPurchases();
			foreach (var purchase in purchases)
			{
				// Every purchase still in the inventory is written as unconsumed, which resets the
				// state of any row already saved under the same key.
				SaveReceipt(purchase, false);
			}
		}

		// The event is raised even when inventory is null, after any rows have been saved.
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(inventory);
		}
	}

	private void purchaseSucceededEvent_(AuMarketPF.AuPurchase purchase)
	{
		DebugCommon.Log("Vault purchaseSucceededEvent_" + purchase);

		// 未消化で購入完了後に保存
		SaveReceipt(purchase, false);

		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	private void consumePurchaseSucceededEvent_(AuMarketPF.AuPurchase purchase)
	{
		DebugCommon.Log("Vault consumePurchaseSucceededEvent_");

		// This handler only forwards the event; no row is written or removed here.
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(purchase);
		}
	}

	#endregion

	/// <summary>
	/// A first-in, first-out list of restore work, kept in the order the rows were read. Dequeue on
	/// an empty queue throws InvalidOperationException, so check Count first.
	/// </summary>
	public class RecoveryQueue
	{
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
			get { return m_queue.Count; }
		}

		public class Detail
		{
			public AuMarketPF.AuPurchase m_purchase;
			public bool m_consumed;
		}
	}
}
