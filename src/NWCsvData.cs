using UnityEngine;
using System;
using System.Collections;                                                       // List.
using System.Collections.Generic;                                       // List.

/// <summary>
/// CSVデータ取得.
/// </summary>
public class NWCsvData : NetWorkBase
{
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public string CSVData {
			get;
			set;
		}
	}

	[SerializeField]
	private Respons m_Respons = new Respons();

	/// <summary>
	/// 取得するファイル名.
	/// </summary>
	private string m_ArgFileName = null;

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
		m_RequestAPI = "get_csvfile.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// Connect must set the file name first; it starts as null.
		m_Form.AddField ("sel_filename", this.m_ArgFileName);
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		// A missing CSV_info is reported as UNKNOWN, not PARAMNONE like the other requests.
		if(!m_MsgData.ContainsKey("CSV_info"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
			return;
		}

		// The whole file arrives as a single string value and is stored unparsed.
		m_Respons.CSVData = m_MsgData["CSV_info"].ToString();
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns>取得処理</returns>
	public NWCsvData Connect(string filename)
	{
		// Stored before Post so SetPost sends it as sel_filename.
		this.m_ArgFileName = filename;

		// ネットに接続しにいく.
		Post();

		return this;
	}
}
