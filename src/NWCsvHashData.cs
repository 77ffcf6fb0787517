/*
 * Requests get_csvhash.php and unpacks the reply into a name-to-hash table, an asset bundle table
 * and three version numbers kept on the base class. After the required Hash map is copied, the
 * optional AssetConf list fills AssetDic and registers each entry with AssetBundleManager, so both
 * receive the same entries in one pass. ApiVer, MapRev and MinMapRev are read last. The class
 * defines no SetPost of its own, and Connect just calls Post and returns the instance for reading
 * GetRespons.
 */
using UnityEngine;
using System;
using System.Collections;                                                       // List.
using System.Collections.Generic;                                       // List.

/// <summary>
/// CSVハッシュ値取得.
/// </summary>
public class NWCsvHashData : NetWorkBase
{
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public Dictionary<string, string> HashDic { get; set; }
		public Dictionary<string, AssetBundleListData> AssetDic = new Dictionary<string, AssetBundleListData>();
	}

	[Serializable]
	public class AssetBundleListData
	{
		/// <summary>
		/// ID.
		/// </summary>
		public string ID { get; set; }
		/// <summary>
		/// URL名.
		/// </summary>
		public string UrlName { get; set; }
		/// <summary>
		/// バージョン.
		/// </summary>
		public int Version { get; set; }
	}

	[SerializeField]
	private Respons m_Respons = new Respons();

	/// <summary>
	/// レスポンス取得.
	/// </summary>
	public Respons GetRespons {
		get {
			return m_Respons;
		}
	}

	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "get_csvhash.php";
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		if(!m_MsgData.ContainsKey("Hash"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// Hash must be a Dictionary<object,object>; each key and value is stored as its ToString
		// text, and each pair also adds one line to the logged text.
		Dictionary<object,object> HashList = (Dictionary<object,object>)m_MsgData["Hash"];

		// A new table replaces any previous one, so HashDic holds only the latest reply.
		m_Respons.HashDic = new Dictionary<string, string>();

		string logHash = string.Empty;

		foreach(var item in HashList)
		{
			m_Respons.HashDic.Add(item.Key.ToString(),item.Value.ToString());
			logHash += "Hash:"+item.Key.ToString()+":"+item.Value.ToString() + "\n";
		}
		DebugCommon.Log (logHash);

		// アセットバンドルリストの作成
		{
			// 前のリストをクリア
			m_Respons.AssetDic.Clear();

			// AssetConf is optional; without it AssetDic stays empty after the Clear.
			if(m_MsgData.ContainsKey("AssetConf"))
			{
				// アセットバンドル設定リスト.
				IList RetryList = (IList)m_MsgData["AssetConf"];

				foreach (IDictionary RetryParam in RetryList) 
				{
					AssetBundleListData abld = new AssetBundleListData();
					abld.ID = RetryParam["ID"].ToString();
					abld.UrlName = RetryParam["URLName"].ToString();
					// Version starts at 1 and is replaced only if the reply's Version parses as an
					// int: "3" gives 3, "abc" keeps 1.
					abld.Version = 1;

					// バージョン確認
					{
						int verTempInt;
						if(int.TryParse(RetryParam["Version"].ToString(),out verTempInt) == true)
						{
							abld.Version = verTempInt;
						}
					}

					// Dictionary.Add throws ArgumentException if two entries share an ID.
					m_Respons.AssetDic.Add(abld.ID,abld);

					// アセットバンドルマネージャーのリストに追加
					SingletonMonoBehaviour<AssetBundleManager>.Instance.AddList(abld.ID,abld.UrlName,abld.Version);

					DebugCommon.Log("AssetList(ID):"+abld.ID
						+" (URL):"+abld.UrlName
						+" (Version):"+abld.Version);
				}
			}
		}
		
		// APIバージョンチェック情報格納
		{
			if(m_MsgData.ContainsKey("ApiVer"))
			{
				m_ApiVer = (int)m_MsgData["ApiVer"];
			}
			else
			{
				m_ApiVer = 0;		// APIバージョンを入手できなかった場合はスマートフォン側エラーになるように0を設定しておく。
			}
		}

		// 現在のマスターデータレビジョン情報格納
		{
			if(m_MsgData.ContainsKey("MapRev"))
			{
				m_MapRev = (int)m_MsgData["MapRev"];
			}
			else
			{
				m_MapRev = 0;		// レビジョンを入手できなかった場合はスマートフォン側エラーになるように0を設定しておく。
			}
		}

		// 最小マスターデータレビジョン情報格納
		{
			if(m_MsgData.ContainsKey("MinMapRev"))
			{
				m_MinMapRev = (int)m_MsgData["MinMapRev"];
			}
			else
			{
				m_MinMapRev = 0;		// レビジョンを入手できなかった場合はスマートフォン側エラーになるように0を設定しておく。
			}
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns>取得処理</returns>
	public NWCsvHashData Connect()
	{
		// ネットに接続しにいく.
		Post();

		return this;
	}
}
