/*
 * Holds a list of campaign records copied from an NWCampaignList response and answers lookups by
 * campaign ID or by list position. SetData calls Init itself before clearing, so it can be the
 * first call made. The lookup methods treat a list that was never created as empty and return
 * null, zero or an empty string.
 */
using System.Collections.Generic;

public class MenuDataCode : MenuDataBase
{
	[System.Serializable]
	public class Code
	{
		public string c_id;
		public string c_name;
		public string c_priv;
		public string limfrom;
		public string limto;
		public int pretype;
		public int itemid;
		public int num;
	}

	[UnityEngine.SerializeField]
	private List<Code> data;

	protected override void Init()
	{
		if( data == null )
		{
			data = new List<Code>();
		}
	}

	public void SetData( NWCampaignList nw )
	{
		Init();
		data.Clear();

		for( int i = 0; i < nw.GetRespons.CampaignRecord.Count; i++ )
		{
			Code d = new Code();
			d.c_id		= nw.GetRespons.CampaignRecord[i].CampaignID;
			d.c_name	= nw.GetRespons.CampaignRecord[i].CampaignName;
			d.c_priv	= nw.GetRespons.CampaignRecord[i].CampaignPrivilege;
			d.limfrom	= nw.GetRespons.CampaignRecord[i].LimitFrom;
			d.limto		= nw.GetRespons.CampaignRecord[i].LimitTo;
			// Only the three present fields are converted to int; the other fields keep the
			// response strings unchanged.
			d.pretype	= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentType, 0 );
			d.itemid	= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentItemID, 0 );
			d.num		= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentNum, 0 );

			data.Add( d );
		}
	}

	public List<Code> GetDataAll()
	{
		if( data == null )
		{
			DebugCommon.Log( "Unfinished Setup!" );
			return null;
		}

		return data;
	}

	public int DataCount()
	{
		if( data == null ) return 0;
		return data.Count;
	}

	// メニューデータ検索
	public Code FindData( string id )
	{
		if( data == null ) return null;

		foreach( Code dt in data )
		{
			// The first match wins, so when the response holds duplicate IDs, later records are
			// reachable only through FindSeq.
			if( !dt.c_id.Equals( id ) ) continue;
			return dt;
		}

		DebugCommon.Log( "FindData Error!  please check id:" + id );
		return null;
	}

	// メニューデータ検索(順で)
	public Code FindSeq( int seq )
	{
		if( data == null ) return null;
		// Only the upper bound is checked, so seq must not be negative.
		if( seq >= data.Count ) return null;
		return data[ seq ];
	}

	// IDから名前
	public string CamName( string id )
	{
		Code tmp = FindData( id );
		// A missing ID gives an empty string rather than null, after FindData has logged the ID.
		if( tmp == null ) return string.Empty;
		return tmp.c_name;
	}

	// IDから権限
	public string CamPriv( string id )
	{
		Code tmp = FindData( id );
		if( tmp == null ) return string.Empty;
		return tmp.c_priv;
	}
}
