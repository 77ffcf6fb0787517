using UnityEngine;
using System;
using System.Collections;                                                       // List.
using System.Collections.Generic;                                       // List.

/// <summary>
/// 図鑑シリーズ達成確認.
/// </summary>
public class NWCollectionKakunin : NetWorkBase
{
	/// <summary>
	/// ClctSerieseRecord.
	/// </summary>
	[Serializable]
	public class Clctseriese_info_record
	{
		/// <summary>
		/// シリーズコード.
		/// </summary>
		public string	ClctSerieseID	{ get; set; }
	}

	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		// シリーズ情報リスト
		public List<Clctseriese_info_record>	ClctSerieseRecord	= new List<Clctseriese_info_record>();
	}
	/// <summary>
	/// Holds the series IDs the server reports as completed in Comp_info.
	/// </summary>
	[SerializeField]
	private Respons m_Respons = new Respons();

	/// <summary>
	/// レスポンス取得.
	/// </summary>
	public Respons GetRespons {
		get { return m_Respons; }
	}

	/// <summary>
	/// 設定可能なシリーズ数の最大値.
	/// </summary>
	private const int NUM = 15;

	/// <summary>
	/// 設定するシリーズID格納.
	/// </summary>
	private int[] m_ArgSerieseID = new int[NUM];

	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "kakunin_collection.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// 送信.
		for(int stream_num = 0; stream_num < m_ArgSerieseID.Length; stream_num++)
		{
			// Zero marks an unused slot and is not sent, so a partly filled array posts only its
			// nonzero IDs; for {3,0,7} two fields are sent.
			int serieseID = m_ArgSerieseID[stream_num];
			// Fields share the name with [] so the server can read them as one array, in array
			// order.
			if(serieseID != 0)
			{
				//リストに追加.
				m_Form.AddField ("sel_clctserieseid[]",  serieseID);
			}
		}
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		// Without Comp_info, PARAMNONE is set and no series are recorded.
		if(!m_MsgData.ContainsKey("Comp_info"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// 達成シリーズ情報リスト.
		IList ClctserieseInfoList = (IList)m_MsgData["Comp_info"];
		foreach(IDictionary ClctserieseInfoParam in ClctserieseInfoList)
		{
			// シリーズIDをLISTに格納
			m_Respons.ClctSerieseRecord.Add(new Clctseriese_info_record{
				ClctSerieseID						= ClctserieseInfoParam["clctseriese_id"].ToString()});
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns></returns>
	public NWCollectionKakunin Connect(int[] _clctSerieseID)
	{
		// 取得したシリーズIDを取得.
		this.m_ArgSerieseID = _clctSerieseID;

		// ネットに接続しにいく.
		Post();

		// The caller's array is held by reference, not copied, and may be any length; NUM only
		// sizes the default array.
		return this;
	}
}
