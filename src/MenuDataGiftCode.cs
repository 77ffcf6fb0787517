/*
 * Builds gift-code entries from the same NWCampaignList records that MenuDataCode reads, but
 * exposes them through properties and rewrites the limit dates for display. Find returns the first
 * entry whose ID matches, or null. SetData does not call Init, so Init must run before it.
 */
using System.Collections.Generic;

public class MenuDataGiftCode : MenuDataBase
{
	[System.Serializable]
	public class GiftCode
	{
		public string ID	{get;set;}
		public string Name	{get;set;}
		public string Privilege {get;set;}
		public string LimitFrom	{get;set;}
		public string LimitTo		{get;set;}
		public int PresentType	{get;set;}
		public int PresentItemID	{get;set;}
		public int PresentNum		{get;set;}
	}

	[UnityEngine.SerializeField]
	private List<GiftCode> data;

	protected override void Init()
	{
		if( data == null )
		{
			data			= new List<GiftCode>();
		}
	}

	public void SetData( NWCampaignList nw )
	{
		data.Clear();

		for( int i = 0; i < nw.GetRespons.CampaignRecord.Count; i++ )
		{
			GiftCode dt		= new GiftCode();
			dt.ID			= nw.GetRespons.CampaignRecord[i].CampaignID;
			dt.Name			= nw.GetRespons.CampaignRecord[i].CampaignName;
			dt.Privilege	= nw.GetRespons.CampaignRecord[i].CampaignPrivilege;
			dt.LimitFrom	= nw.GetRespons.CampaignRecord[i].LimitFrom;
			dt.LimitTo		= nw.GetRespons.CampaignRecord[i].LimitTo;
			dt.PresentType	= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentType, 0 );
			dt.PresentItemID= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentItemID, 0 );
			dt.PresentNum	= StringConvert.GetInt( nw.GetRespons.CampaignRecord[i].PresentNum, 0 );

			System.DateTime t;
			// Each limit keeps the raw response string unless it parses as a date, in which case
			// it becomes month/day hour:minute text without the year. The same t is reused for
			// both parses.
			if( System.DateTime.TryParse(nw.GetRespons.CampaignRecord[i].LimitFrom, out t) ){
				dt.LimitFrom = t.ToString("MM/dd HH:mm");
			}
			if( System.DateTime.TryParse(nw.GetRespons.CampaignRecord[i].LimitTo, out t) ){
				dt.LimitTo = t.ToString("MM/dd HH:mm");
			}
			data.Add( dt );
		}
	}

	public List<GiftCode> GetDataAll()
	{
		return data;
	}

	// Id Find
	public GiftCode Find( string id )
	{
		foreach( GiftCode dt in data )
		{
			if( dt.ID != id ) continue;
			return dt;
		}
		return null;
	}

}
