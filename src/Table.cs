/*
 * Defines record and table classes that load rows of game data and look them up. Each record class
 * overrides Import to copy one row's string cells into properties by column position. Each table
 * class names its data file in its constructor through m_filename and m_rowheadder. Lookups read
 * the records held in the inherited m_data list, either by linear scans or with List.Find and
 * FindAll. Several Find methods also store the matched record in the inherited _cur before
 * returning it, and leave _cur untouched on a miss. Import reads columns in a fixed order through
 * a shared index i, so adding or moving a column shifts every later field.
 */
using UnityEngine;
using System.Collections.Generic;


public class TsvRecMission : TsvRecBase {
    public string MissionID { get; set; }
    public string MissionCategoryID { get; set; }
    public int Num { get; set; }
    public string Fugo { get; set; }
    public string Message { get; set; }
    public bool AfterGameClear { get; set; }

    public TsvRecMission() {
    }

    /// <summary>
    /// Reads six cells in order: ID, category ID, Num, Fugo, Message and a flag. AfterGameClear is
    /// true only when the last cell converts to the integer 1, so 0, 2 or any other value gives
    /// false.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        MissionID = cells[i++];
        MissionCategoryID = cells[i++];
        Num = StringConvert.GetInt( cells[i++] );
        Fugo = cells[i++];
        Message = StringConvert.GetRepEscape( cells[i++] );
        this.AfterGameClear = StringConvert.GetInt( cells[i++] ).Equals( 1 );
        return true;
    }
}
    
public class TsvTblMission : TsvTbl<TsvRecMission> {
    public TsvTblMission() {
        m_filename = "app/csvdata/Mission";
        m_rowheadder = 1;
    }

    /// <summary>
    /// Returns the first record whose MissionID equals the argument under string ==, or null when
    /// none matches, because List.Find gives the default value for a reference type.
    /// </summary>
    public TsvRecMission Find( string missionID )
    {
        TsvRecMission mission = m_data.Find(
                x => x.MissionID == missionID
            );
        return mission;
    }
}
public class TsvRecPointChange : TsvRecBase {
    public int ID { get; set; }
    public string WorldID { get; set; }
    public string Area00 { get; set; }
    public string Area01 { get; set; }
    public int Quota { get; set; }
    public int FriendQuota { get; set; }
    public readonly int REWARD_ITEM_MAX = 3;
    /// <summary>
    /// The array is sized with a literal 3, while the Import loop runs to REWARD_ITEM_MAX. The two
    /// must stay equal, or the loop overruns the array or leaves slots null.
    /// </summary>
    public RewardItem[] Reward = new RewardItem[ 3 ];
    public bool State { get; set; }

    public class RewardItem {
        public string TypeID { get; set; }
        public string ParamID { get; set; }
        public int Num { get; set; }
        public RewardItem() {}
    }


    public TsvRecPointChange() {
    }

    /// <summary>
    /// Expects 16 cells. ID, WorldID, the two area IDs, Quota and FriendQuota sit at 0 to 5. The
    /// three reward triples sit at 6 to 14, and the State flag is at 15.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.ID = StringConvert.GetInt(cells[i++]);
        WorldID = cells[ i++ ];
        Area00 = cells[ i++ ];
        Area01 = cells[ i++ ];
        this.Quota = StringConvert.GetInt(cells[i++]);
        this.FriendQuota = StringConvert.GetInt(cells[i++]);

        for ( int id = 0; id < REWARD_ITEM_MAX; id++ )
        {
            // Each pass creates a fresh RewardItem and consumes three cells. Reward 0 reads cells
            // 6-8, reward 1 reads 9-11 and reward 2 reads 12-14.
            Reward[ id ] = new RewardItem();
            Reward[ id ].TypeID = cells[i++];
            Reward[ id ].ParamID = cells[i++];
            Reward[ id ].Num = StringConvert.GetInt(cells[i++]);
        }

        // State is true only when the cell converts to 1.
        this.State = StringConvert.GetInt( cells[ i++ ] ).Equals( 1 );
        return true;
    }
}

public class TsvTblPointChange : TsvTbl<TsvRecPointChange> {
    public TsvTblPointChange() {
        m_filename = "app/csvdata/PointChange";
        m_rowheadder = 1;
    }
    
    public TsvRecPointChange Find( int id ) {
        TsvRecPointChange rec = m_data.Find(
            x => x.ID == id
        );
        return rec;
    }

    /// <summary>
    /// Builds a new list, in table order, of records that match worldID and whose State is true. A
    /// record with State false is left out even when its world matches. An unknown world gives an
    /// empty list.
    /// </summary>
    public List<TsvRecPointChange> FindWorld( string worldID ) {
        List<TsvRecPointChange> pointList = new List<TsvRecPointChange>();
        foreach ( TsvRecPointChange x in m_data )
        {
            if ( x.WorldID != worldID ) { continue; }
            if ( x.State == false ) { continue; }
            pointList.Add( x );
        }
        return pointList;
    }
}
public class TsvRecSeishunBall : TsvRecBase {
    public string ID { get; set; }
    public string Name { get; set; }
    public int GageUp { get; set; }

    public TsvRecSeishunBall() {
    }

    /// <summary>
    /// Reads three cells: ID, Name and the integer GageUp.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.ID = cells[i++];
        this.Name = cells[i++];
        this.GageUp = StringConvert.GetInt(cells[i++]);
        return true;
    }
}

public class TsvTblSeishunBall : TsvTbl<TsvRecSeishunBall> {
    public TsvTblSeishunBall() {
        m_filename = "app/csvdata/SeishunBall";
        m_rowheadder = 1;
    }
    
    /// <summary>
    /// Returns the first record with a matching ID, or null.
    /// </summary>
    public TsvRecSeishunBall Find( string id ) {
        TsvRecSeishunBall rec = m_data.Find(
            x => x.ID == id
        );
        return rec;
    }
}
public class TsvRecExchange : TsvRecBase {
    public string ExchangeID { get; set; }
    public int Jewel { get; set; }
    public int Gold { get; set; }
    public string Discount { get; set; }

    public TsvRecExchange() {
    }

    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.ExchangeID = cells[i++];
        this.Jewel = StringConvert.GetInt(cells[i++]);
        this.Gold = StringConvert.GetInt(cells[i++]);
        this.Discount = cells[i++];
        return true;
    }
}

public class TsvTblExchange : TsvTbl<TsvRecExchange> {
    public TsvTblExchange() {
        m_filename = "app/csvdata/Exchange";
        m_rowheadder = 1;
    }
    
    /// <summary>
    /// Matches on the Jewel amount rather than on ExchangeID, and returns the first record with
    /// that value or null.
    /// </summary>
    public TsvRecExchange Find( int jewel ) {
        TsvRecExchange rec = m_data.Find(
            x => x.Jewel == jewel
        );
        return rec;
    }

    /// <summary>
    /// Copies every record reference into a new list, in table order. Adding to or removing from
    /// the result leaves the table unchanged, but the records themselves are shared with it.
    /// </summary>
    public List<TsvRecExchange> FindList()
    {
        List<TsvRecExchange> recList = new List<TsvRecExchange>();
        foreach ( TsvRecExchange rec in m_data )
        {
            recList.Add( rec );
        }
        return recList;
    }
}
public class TsvRecStageList : TsvRecBase {
    public string StageID { get; set; }
    public string StageName { get; set; }
    public string AreaID { get; set; }
    public string EventID { get; set; }
    public string RuleID { get; set; }
    public string WorldID { get; set; }
    public string MissionID { get; set; }
    public string AreaName { get; set; }
    public string ZoneName { get; set; }
    public string ZoneID { get; set; }
    public string MapBGID { get; set; }
    public string MapGroundID { get; set; }
    public string MapEncloseID { get; set; }
    public string MapSkyboxID { get; set; }
    public string OpenDate { get; set; }
    public string OpenTime { get; set; }
    public int StageFriend_S { get; set; }
    public int StageFriend_M { get; set; }
    public int StageFriend_L { get; set; }
    public int FriendPrice_S { get; set; }
    public int FriendPrice_M { get; set; }
    public int FriendPrice_L { get; set; }

    public TsvRecStageList() {
    }

    /// <summary>
    /// Reads 22 cells. The first 16 are kept as strings. The last six are converted to integers in
    /// the order StageFriend S, M, L, then FriendPrice S, M, L.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.StageID = cells[i++];
        this.StageName = cells[i++];
        this.AreaID = cells[i++];
        this.EventID = cells[i++];
        this.RuleID = cells[i++];
        this.WorldID = cells[i++];
        this.MissionID = cells[i++];
        this.AreaName = cells[i++];
        this.ZoneName = cells[i++];
        this.ZoneID = cells[i++];
        this.MapBGID = cells[i++];
        this.MapGroundID = cells[i++];
        this.MapEncloseID = cells[i++];
        this.MapSkyboxID = cells[i++];
        this.OpenDate = cells[i++];
        this.OpenTime = cells[i++];
        this.StageFriend_S = StringConvert.GetInt(cells[i++]);
        this.StageFriend_M = StringConvert.GetInt(cells[i++]);
        this.StageFriend_L = StringConvert.GetInt(cells[i++]);
        this.FriendPrice_S = StringConvert.GetInt(cells[i++]);
        this.FriendPrice_M = StringConvert.GetInt(cells[i++]);
        this.FriendPrice_L = StringConvert.GetInt(cells[i++]);
        return true;
    }
}

public class TsvTblStageList : TsvTbl<TsvRecStageList> {
    public TsvTblStageList() {
        m_filename = "app/csvdata/StageList";
        // Set to 2 here, while the other tables in this file use 0 or 1.
        m_rowheadder = 2;
    }
    
    public TsvRecStageList Find( string stageID ) {
        TsvRecStageList rec = m_data.Find(
            x => x.StageID == stageID
        );
        return rec;
    }

    /// <summary>
    /// Returns every stage whose AreaID matches, in table order, as an array. The array is empty
    /// when no stage matches.
    /// </summary>
    public TsvRecStageList[] FindArea( string areaID ) {
        List<TsvRecStageList> rec = m_data.FindAll(
            x => x.AreaID == areaID
        );
        return rec.ToArray();
    }

    /// <summary>
    /// Collects the AreaID of each stage in worldID, one entry per stage, then passes them through
    /// a HashSet so each area appears once. For example, stages in areas A, A and B give A and B.
    /// The result follows HashSet enumeration order, which is not guaranteed to match table order.
    /// </summary>
    public List<string> AreaIDList( string worldID )
    {
        List<string> areaList = new List<string>();
        foreach ( TsvRecStageList x in m_data )
        {
            if ( x.WorldID != worldID ) { continue; } 
            areaList.Add( x.AreaID );
        }
        // 重複削除
        HashSet<string> ret = new HashSet<string>( areaList );
        string[] rec = new string[ret.Count];
        ret.CopyTo(rec);
        return new List<string>( rec );
    }

    /// <summary>
    /// Works like AreaIDList, but a stage counts only when both its WorldID and its ZoneID match.
    /// </summary>
    public List<string> AreaIDList_Z( string zoneID, string worldID )
    {
        List<string> areaList = new List<string>();
        foreach ( TsvRecStageList x in m_data )
        {
            if ( x.WorldID != worldID ) { continue; } 
            if ( x.ZoneID != zoneID ) { continue; }
            areaList.Add( x.AreaID );
        }
        // 重複削除
        HashSet<string> ret = new HashSet<string>( areaList );
        string[] rec = new string[ret.Count];
        ret.CopyTo(rec);
        return new List<string>( rec );
    }

    /// <summary>
    /// Gathers the ZoneID of each stage in worldID and reduces them to distinct values. The order
    /// follows the HashSet, as in AreaIDList.
    /// </summary>
    public List<string> ZoneIDList( string worldID )
    {
        List<string> areaList = new List<string>();
        foreach ( TsvRecStageList x in m_data )
        {
            if ( x.WorldID != worldID ) { continue; } 
            areaList.Add( x.ZoneID );
        }
        // 重複削除
        HashSet<string> ret = new HashSet<string>( areaList );
        string[] rec = new string[ret.Count];
        ret.CopyTo(rec);
        return new List<string>( rec );
    }
}

/// <summary>
/// One bonus slot of an area level, filled by TsvRecAreaMaster.Import.
/// </summary>
public class AreaBonus
{
    public string AwardType;
    public string ItemID;
    public int Num;
};

/// <summary>
/// Settings for one level of an area. Import numbers the levels from 1.
/// </summary>
public class AreaLevelData
{
    public AreaLevelData() { }
    
    public int Level { get; set; }
    public AreaBonus[] bonus { get; set; }
    public int StageNum { get; set; }
    public int UseTicket { get; set; }
};

public class TsvRecAreaMaster : TsvRecBase
{
    public TsvRecAreaMaster() {}

    public string AreaID { get; set; }
    public string[] StageID { get; set; }
    public AreaLevelData[] LevelData { get; set; }
    
    /// <summary>
    /// Expects 27 cells. AreaID is at 0 and the five stage IDs at 1-5. Three bonus groups of five
    /// cells take 6-20. StageNum for levels 1 to 3 is at 21-23, and UseTicket for levels 1 to 3 at
    /// 24-26.
    /// </summary>
    public override bool Import( int index, string[] cells )
    {
        // エリアマスター
        int i = 0;
        AreaID = cells[i++];
       
        StageID = new string[5];
        StageID[0] = cells[i++];
        StageID[1] = cells[i++];
        StageID[2] = cells[i++];
        StageID[3] = cells[i++];
        StageID[4] = cells[i++];
        
        // 各レベルのデータ作成
        LevelData = new AreaLevelData[3];
        // Builds three levels with Level set to 1, 2 and 3, each with an empty three-slot bonus
        // array. This happens before any bonus cell is read, so the next loop can fill all levels
        // side by side.
        for (int j = 0; j < LevelData.Length; j++)
        {
            LevelData[j] = new AreaLevelData();
            LevelData[j].Level = j + 1;
            LevelData[j].bonus = new AreaBonus[ 3 ];
        }
        
        // レベルアップごとにアイテム内容が変更になることはない
        for (int j = 0; j < LevelData.Length; j++)
        {
            // j indexes bonus slots here but is bounded by LevelData.Length. That works only
            // because both arrays have three entries. Each level gets its own AreaBonus object, so
            // the levels can hold different Num values.
            LevelData[0].bonus[j] = new AreaBonus();
            LevelData[1].bonus[j] = new AreaBonus();
            LevelData[2].bonus[j] = new AreaBonus();
            string awardType = cells [ i++ ];
            LevelData [ 0 ].bonus [ j ].AwardType = awardType;
            LevelData [ 1 ].bonus [ j ].AwardType = awardType;
            LevelData [ 2 ].bonus [ j ].AwardType = awardType;
            string itemPara = cells [ i++ ];
            LevelData [ 0 ].bonus [ j ].ItemID = itemPara;
            LevelData [ 1 ].bonus [ j ].ItemID = itemPara;
            LevelData [ 2 ].bonus [ j ].ItemID = itemPara;
            // Num is read once per level. One bonus group is therefore laid out as type, item,
            // then Num for levels 1, 2 and 3. For the first bonus these are cells 6 to 10.
            LevelData [ 0 ].bonus [ j ].Num = StringConvert.GetInt(cells[i++]);
            LevelData [ 1 ].bonus [ j ].Num = StringConvert.GetInt(cells[i++]);
            LevelData [ 2 ].bonus [ j ].Num = StringConvert.GetInt(cells[i++]);
        }
        // StageNum and then UseTicket each take three consecutive cells, for level 1, 2 and 3 in
        // turn.
        LevelData [ 0 ].StageNum = StringConvert.GetInt(cells[i++]);
        LevelData [ 1 ].StageNum = StringConvert.GetInt(cells[i++]);
        LevelData [ 2 ].StageNum = StringConvert.GetInt(cells[i++]);
        LevelData [ 0 ].UseTicket = StringConvert.GetInt(cells[i++]);
        LevelData [ 1 ].UseTicket = StringConvert.GetInt(cells[i++]);
        LevelData [ 2 ].UseTicket = StringConvert.GetInt(cells[i++]);

        return true;
    }
}

public class TsvTblAreaMaster : TsvTbl<TsvRecAreaMaster>
{
    public TsvTblAreaMaster() {
        m_filename = "menu/csvdata/AreaMaster";
        m_rowheadder = 1;
    }

    /// <summary>
    /// Returns the first area with a matching AreaID, or null.
    /// </summary>
    public TsvRecAreaMaster Find( string AreaID ) {
        TsvRecAreaMaster rec = m_data.Find(
            x => x.AreaID == AreaID );
        return rec;
    }

    /// <summary>
    /// Returns the level entry whose Level equals lv. When none matches, for example lv 0 or 5, the
    /// loop falls through and returns the last entry, which is level 3. The area ID must be present
    /// in the table for rec to be non-null.
    /// </summary>
    public AreaLevelData Find_LevelData( string AreaID, int lv )
    {
        TsvRecAreaMaster rec = m_data.Find(
            x => x.AreaID == AreaID );

        for ( int i =0;i < rec.LevelData.Length; i ++ )
        {
            if ( rec.LevelData[ i ].Level != lv )
            {
                continue;
            }

            return rec.LevelData[ i ];
        }
        return rec.LevelData[ rec.LevelData.Length - 1 ];
    }
    public AreaLevelData Find_LevelData( int areaid, int lv )
    {
        // Formats the number as "area_" plus at least four zero-padded digits: 7 becomes
        // "area_0007" and 12345 becomes "area_12345". The same level search as the string overload
        // then runs.
        string AreaID = string.Format("area_{0:0000}", areaid);
        TsvRecAreaMaster rec = m_data.Find(
            x => x.AreaID == AreaID );

        for ( int i =0;i < rec.LevelData.Length; i ++ )
        {
            if ( rec.LevelData[ i ].Level != lv )
            {
                continue;
            }

            return rec.LevelData[ i ];
        }
        return rec.LevelData[ rec.LevelData.Length - 1 ];
    }
}
public class TsvRecWorldMap : TsvRecBase
{
    public string ZoneID { get; set; }
    public string WorldID { get; set; }
    public string AtlasID { get; set; }
    public int Type { get; set; }

    public TsvRecWorldMap() {
    }

    /// <summary>
    /// Reads four cells: zone, world and atlas IDs, then Type as an integer.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.ZoneID = cells[i++];
        this.WorldID = cells[i++];
        this.AtlasID = cells[i++];
        this.Type = StringConvert.GetInt(cells[i++]);
        return true;
    }
}

public class TsvTblWorldMap : TsvTbl<TsvRecWorldMap>
{
    public TsvTblWorldMap() {
        m_filename = "menu/csvdata/WorldMap";
        m_rowheadder = 1;
    }

    /// <summary>
    /// Returns every record with the given AtlasID. List.FindAll gives an empty list, not null,
    /// when nothing matches.
    /// </summary>
    public List<TsvRecWorldMap> Find( string AtlasID ) {
        List<TsvRecWorldMap> rec = m_data.FindAll(
            x => x.AtlasID == AtlasID );
        return rec;
    }
    
    public List<TsvRecWorldMap> FindWorld( string WorldID ) {
        List<TsvRecWorldMap> rec = m_data.FindAll(
            x => x.WorldID == WorldID );
        return rec;
    }
    
    /// <summary>
    /// Returns the first record with the given ZoneID, or null.
    /// </summary>
    public TsvRecWorldMap FindZone( string ZoneID ) {
        TsvRecWorldMap rec = m_data.Find(
            x => x.ZoneID == ZoneID );
        return rec;
    }
}
public class TsvRecTutorial : TsvRecBase {
    public string TutorialID { get; set; }
    public string StageID { get; set; }
    public string ImageID { get; set; }
    public string AtlasID { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public bool State { get; set; }
    public int Order { get; set; }
    public string Trigger { get; set; }
    public int ListOrder { get; set; }

    public TsvRecTutorial() {
    }

    /// <summary>
    /// Reads ten cells. Every field is assigned before the State check, so a row whose flag is not
    /// 1 still yields a filled record, while Import returns false for it.
    /// </summary>
    public override bool Import( int index, string[] cells ) {
        int i = 0;
        this.TutorialID = cells[i++];
        this.StageID = cells[i++];
        this.ImageID = cells[i++];
        this.AtlasID = cells[i++];
        this.Title = cells[i++];
        this.Message = StringConvert.GetRepEscape(cells[i++]);
        this.State = StringConvert.GetInt( cells[ i++] ).Equals( 1 );
        this.Order = StringConvert.GetInt(cells[i++]);
        this.Trigger = cells[i++];
        this.ListOrder = StringConvert.GetInt(cells[i++]);
        
        if ( this.State == false) { return false; }
        return true;
    }
}

public class TsvTblTutorial : TsvTbl<TsvRecTutorial>
{
    public TsvTblTutorial() {
        m_filename = "app/csvdata/Tutorial";
        m_rowheadder = 1;
    }

    public TsvRecTutorial Find( string tutorialID ) {
        TsvRecTutorial rec = m_data.Find(
            x => x.TutorialID == tutorialID
        );
        return rec;
    }

    /// <summary>
    /// Sorts m_data itself, not a copy, by ascending ListOrder and returns that same list, so the
    /// table's stored order changes for later reads. List.Sort is not stable, so records with equal
    /// ListOrder may swap.
    /// </summary>
    public List<TsvRecTutorial> ListOrderFind()
    {
        List<TsvRecTutorial> recList = m_data;
        recList.Sort( delegate(TsvRecTutorial a, TsvRecTutorial b) { return a.ListOrder - b.ListOrder;} );
        return recList;        
    }
}
public class mstitem : global::TsvTbl< tsv_mstitem >
{
	public mstitem() {
		m_filename = "app/csvdata/Item";
		m_rowheadder = 1;
	}


	/// <summary>
	/// Returns null at once for a null id. Otherwise it scans in table order and stores the first
	/// match in _cur before returning it.
	/// </summary>
	public tsv_mstitem Find( string mstitem_id )
	{
		if (mstitem_id == null) {
			return null;
		}
		foreach (tsv_mstitem tsv in m_data)
		{
			if( mstitem_id.Equals(tsv._mstitem_id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
}

public class tsv_mstitem : global::TsvRecBase
{
	public string	_mstitem_id	{ get; set; }
	public int		_image_no	{ get; set; }
	public bool		_buytype	{ get; set; }
	public int		_coin		{ get; set; }
	public int		_buynum		{ get; set; }
	public bool		_isactive	{ get; set; }
	public string	_name { get; set; }
	public string	_explain	{ get; set; }
	public bool     _state      { get; set; }
	public int      _order      { get; set; }


	public tsv_mstitem() { }

	/// <summary>
	/// Reads only the id and the name, from cells 0 and 1. The other properties keep their defaults
	/// of false, 0 or null.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		_mstitem_id = cells [ 0 ];
		_name		= cells [ 1 ];
		return true;
	}
}
public class clctitem : global::TsvTbl< tsv_clctitem >
{
	public clctitem() {
		m_filename = "app/csvdata/CollectionItem";
		m_rowheadder = 1;
	}

	/// <summary>
	/// The id must be non-null, because Equals is called on it. The first match is stored in _cur.
	/// </summary>
	public tsv_clctitem Find( string clctitem_id )
	{
		foreach (tsv_clctitem tsv in m_data)
		{
			if( clctitem_id.Equals(tsv._clctitem_id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns all items whose series ID equals the argument, in table order. The list is empty
	/// when none match.
	/// </summary>
	public List<tsv_clctitem> FindSeriese( string clctseriese_id )
	{
		List<tsv_clctitem> list = new List<tsv_clctitem>();
		foreach (tsv_clctitem tsv in m_data)
		{
			if( clctseriese_id.Equals(tsv._clctseriese_id)) {
				list.Add(tsv);
			}
		}
		return list;
	}
}

public class tsv_clctitem : global::TsvRecBase
{
	public string	_clctitem_id	{ get; set; }
	public int		_image_no	{ get; set; }
	public string	_name { get; set; }
	public string	_clctseriese_id	{ get; set; }
	public string	_info	{ get; set; }

	public tsv_clctitem() { }

	/// <summary>
	/// Reads five cells at fixed positions. The image number goes through GetInt with 0 as its
	/// second argument, and the name goes through GetRepEscape.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		_clctitem_id = cells [ 0 ];
		_image_no = StringConvert.GetInt(cells[ 1 ], 0);
		_name		= StringConvert.GetRepEscape (cells [ 2 ]);
		_clctseriese_id		= cells [ 3 ];
		_info		= cells [ 4 ];
		return true;
	}
}
public class clctseriese : global::TsvTbl< tsv_clctseriese >
{
	public clctseriese() {
		m_filename = "app/csvdata/CollectionSeriese";
		m_rowheadder = 1;
	}

	/// <summary>
	/// Linear scan by series ID. The match is stored in _cur, and a null id is not allowed.
	/// </summary>
	public tsv_clctseriese Find( string clctseriese_id )
	{
		foreach (tsv_clctseriese tsv in m_data)
		{
			if( clctseriese_id.Equals(tsv._clctseriese_id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
}

public class tsv_clctseriese : global::TsvRecBase
{
	public string	_clctseriese_id	{ get; set; }
	public string	_name { get; set; }
	public int		_enabled	{ get; set; }
	/// <summary>
	/// Starts empty from the constructor. Nothing in this class's Import adds to it.
	/// </summary>
	public List<tsv_clctitem> _itemlist;

	public tsv_clctseriese () { 
		_itemlist = new List<tsv_clctitem>();
	}

	public override bool Import( int index, string[] cells )
	{
		// pinが0設定なら取得対象外
		if (StringConvert.GetInt(cells[ 6 ], 0) != 1)
		{
			// Any value other than 1, not only 0, ends Import here. This happens before the id and
			// name are assigned, so such a record keeps null strings and an _enabled of 0.
			return false;
		}

		_clctseriese_id = cells [ 0 ];
		_name		= cells [ 1 ];
		// Cell 6 is the same column tested above. Cells 2 to 5 are not read.
		_enabled		= _i (cells [ 6 ]);
		return true;
	}
}
public class TutorialData : global::TsvTbl< tsv_TutorialData >
{
	public TutorialData() {
		m_filename = "app/csvdata/TutorialData";
		m_rowheadder = 0;
	}

	/// <summary>
	/// Scans by _id and stores the first match in _cur. The id must be non-null.
	/// </summary>
	public tsv_TutorialData Find( string TutorialData_id )
	{
		foreach (tsv_TutorialData tsv in m_data)
		{
			if( TutorialData_id.Equals(tsv._id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
	/// <summary>
	/// Positional lookup in m_data order. A seq equal to or above Count logs a message and returns
	/// null: with 4 records, seq 4 returns null.
	/// </summary>
	public tsv_TutorialData FindSeq( int seq )
	{
		if (seq >= m_data.Count) {
			DebugCommon.Log("tsv_TutorialData FindSeq : m_data.Count over. seq:" + seq);
			return null;
		}

		return m_data[seq];
	}
	public int Count()
	{
		return m_data.Count;
	}
}

public class tsv_TutorialData : global::TsvRecBase
{
	public string	_id	{ get; set; }
	public int		_type	{ get; set; }
	public string	_title	{ get; set; }
	public string	_explain	{ get; set; }
	public int		_valid	{ get; set; }

	public tsv_TutorialData() { }

	/// <summary>
	/// Reads five cells. The type and valid columns are integers read with GetInt(cell, 0), and the
	/// explanation is passed through GetRepEscape.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		_id = cells [ 0 ];
		_type		= StringConvert.GetInt(cells[ 1 ],0);
		_title		= cells [ 2 ];
		_explain		= StringConvert.GetRepEscape(cells [ 3 ]);
		_valid		= StringConvert.GetInt(cells[ 4 ],0);
		return true;
	}
}
public class TutorialAtlas : global::TsvTbl< tsv_TutorialAtlas >
{
	public TutorialAtlas() {
		m_filename = "app/csvdata/TutorialAtlas";
		m_rowheadder = 0;
	}

	public tsv_TutorialAtlas Find( string tut_id )
	{
		foreach (tsv_TutorialAtlas tsv in m_data)
		{
			if( tut_id.Equals(tsv._id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
}

public class tsv_TutorialAtlas : global::TsvRecBase
{
	public string	_id	{ get; set; }
	public int		_main_a	{ get; set; }
	public string	_main_s	{ get; set; }
	public int		_title_a	{ get; set; }
	public string	_title_s	{ get; set; }
	public int		_cmnt_a	{ get; set; }
	public string	_cmnt_s	{ get; set; }
	public int		_cmnt_x	{ get; set; }
	public int		_cmnt_y	{ get; set; }

	public tsv_TutorialAtlas() { }

	/// <summary>
	/// Reads nine cells. Integers sit at 1, 3, 5, 7 and 8, read with GetInt(cell, 0), and strings
	/// at 0, 2, 4 and 6.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		_id = cells [ 0 ];
		_main_a		= StringConvert.GetInt(cells[ 1 ],0);
		_main_s		= cells [ 2 ];
		_title_a		= StringConvert.GetInt(cells[ 3 ],0);
		_title_s		= cells [ 4 ];
		_cmnt_a		= StringConvert.GetInt(cells[ 5 ],0);
		_cmnt_s		= cells [ 6 ];
		_cmnt_x		= StringConvert.GetInt(cells[ 7 ],0);
		_cmnt_y		= StringConvert.GetInt(cells[ 8 ],0);
		return true;
	}
}
public class TipsMessage : global::TsvTbl< TsvTipsMessage >
{
	public TipsMessage() {
		m_filename = "app/csvdata/TipsMessage";
		m_rowheadder = 0;
	}

	/// <summary>
	/// Compares integer IDs through int.Equals and stores the match in _cur.
	/// </summary>
	public TsvTipsMessage Find( int _id )
	{
		foreach (TsvTipsMessage tsv in m_data)
		{
			if( _id.Equals(tsv._id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
}

public class TsvTipsMessage : global::TsvRecBase
{
	public int		_id	{ get; set; }
	public string	_message	{ get; set; }

	public TsvTipsMessage() { }

	/// <summary>
	/// Cell 0 becomes the integer id via GetInt(cell, 0), and cell 1 is the message after
	/// GetRepEscape.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		_id = StringConvert.GetInt(cells [ 0 ],0);
		_message		= StringConvert.GetRepEscape(cells [ 1 ]);
		return true;
	}
}
public class TsvTblAvatarParts : global::TsvTbl< TsvRecAvatarParts >
{
	public TsvTblAvatarParts() {
		m_filename = "app/csvdata/AvatarParts";
		m_rowheadder = 1;
	}

	public TsvRecAvatarParts Find( string Id )
	{
		foreach (TsvRecAvatarParts tsv in m_data)
		{
			if( Id.Equals(tsv.Id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns only the Id strings of parts whose Part equals type, in table order.
	/// </summary>
	public List<string> FindType( AvatarDef.AvatarPart type )
	{
		List<TsvRecAvatarParts> tsv = m_data.FindAll(
			x => x.Part == type		
		);
		List<string> StringTsv = new List<string>();
		for( int i = 0; i < tsv.Count; i++)
		{
			StringTsv.Add( tsv[i].Id );
		}
		return StringTsv;
	}
	/// <summary>
	/// Performs up to three lookups, in head, top, bottom order. An empty ID is skipped, which
	/// shortens the list. A non-empty ID with no matching record adds null, so callers may see null
	/// entries. All three arguments must be non-null, since Equals is called on each.
	/// </summary>
	public List<TsvRecAvatarParts> FindAvatarSet( string headID, string topID, string bottomID )
	{
		List<TsvRecAvatarParts> tsv = new List<TsvRecAvatarParts>();
		
		// データ存在チェック
		if( !headID.Equals(string.Empty) ){
			tsv.Add
			(
				m_data.Find(
					x => x.Id == headID
				)
			);
		}
		// データ存在チェック
		if( !topID.Equals(string.Empty) ){
			tsv.Add
			(
				m_data.Find(
					x => x.Id == topID
				)
			);
		}
		// データ存在チェック
		if( !bottomID.Equals(string.Empty) ){
			tsv.Add
			(
				m_data.Find(
					x => x.Id == bottomID
				)
			);
		}
		return tsv;
	}
}

public class TsvRecAvatarParts : global::TsvRecBase
{
	public string					Id { get; set; }
	public string					Name { get; set; }
	public AvatarDef.AvatarPart		Part { get; set; }
	public string					EffectID { get; set; }
	public string					Explain { get; set; }
	public string					ModelNameMain { get; set; }
	public string					ModelNameAccR { get; set; }
	public string					ModelNameAccL { get; set; }

	public TsvRecAvatarParts() { }

	/// <summary>
	/// Reads eight cells. Part is converted with GetSym2Int using the prefix "AVT_P_" and 0, then
	/// cast to AvatarDef.AvatarPart.
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		int i = 0;
		Id				= cells [ i++ ];
		Name			= cells [ i++ ];
		Part			= (AvatarDef.AvatarPart)StringConvert.GetSym2Int( cells[ i++ ], "AVT_P_", 0 );
		EffectID		= cells [ i++ ];
		Explain			= cells [ i++ ];
		ModelNameMain	= cells [ i++ ];
		ModelNameAccR	= cells [ i++ ];
		ModelNameAccL	= cells [ i++ ];
		return true;
	}
}
public class TsvTblAvatarSet : global::TsvTbl< TsvRecAvatarSet >
{
	public TsvTblAvatarSet() {
		m_filename = "app/csvdata/AvatarSet";
		m_rowheadder = 1;
	}

	/// <summary>
	/// Linear scan by Id. The match is stored in _cur, and the Id must be non-null.
	/// </summary>
	public TsvRecAvatarSet Find( string Id )
	{
		foreach (TsvRecAvatarSet tsv in m_data)
		{
			if( Id.Equals(tsv.Id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}

	/// <summary>
	/// Sorts m_data in place by ascending Order and returns the same list. Later reads of the table
	/// see the sorted order.
	/// </summary>
	public List<TsvRecAvatarSet> ListOrderFind()
	{
		List<TsvRecAvatarSet> recList = m_data;
		recList.Sort( delegate(TsvRecAvatarSet a, TsvRecAvatarSet b) { return a.Order - b.Order;} );
		return recList;        
	}

	/// <summary>
	/// Returns the first set whose head, body or leg ID equals id, or null when none does.
	/// </summary>
	public TsvRecAvatarSet FindParts( string id ){
		TsvRecAvatarSet tsv = m_data.Find(
			x => x.AvatarIdHead == id ||
				 x.AvatarIdBody == id || 
				 x.AvatarIdLeg == id
		);
		return tsv;

	}

	/// <summary>
	/// Returns the Id of each set in the current m_data order. That order reflects any earlier
	/// ListOrderFind call.
	/// </summary>
	public List<string> FindIDList(){
		List<string> idList = new List<string>();
		// IDのみをリスト形式で返す
		for ( int i = 0; i < m_data.Count; i++ ){
			idList.Add( m_data[i].Id );
		}
		return idList;
	}
}

public class TsvRecAvatarSet : global::TsvRecBase
{
	public string	Id { get; set; }
	public string	Name { get; set; }
	public string	Explain { get; set; }
	public string	AvatarIdHead { get; set; }
	public string	AvatarIdBody { get; set; }
	public string	AvatarIdLeg { get; set; }
	public bool		SetFlag { get; set; }
	public int		Order { get; set; }
	public int		Price { get; set; }
	public bool		SellFlag { get; set; }

	public TsvRecAvatarSet() { }

	/// <summary>
	/// Reads ten cells. SetFlag and SellFlag are true only when their cells convert to 1, while
	/// Order and Price default through GetInt(cell, 0).
	/// </summary>
	public override bool Import( int index, string[] cells )
	{
		int i = 0;
		Id			= cells [ i++ ];
		Name		= cells [ i++ ];
		Explain		= StringConvert.GetRepEscape(cells [ i++ ]);
		AvatarIdHead	= cells [ i++ ];
		AvatarIdBody	= cells [ i++ ];
		AvatarIdLeg	= cells [ i++ ];
		SetFlag	= StringConvert.GetInt(cells [ i++ ], 0) == 1;
		Order	= StringConvert.GetInt(cells [ i++ ], 0);
		Price	= StringConvert.GetInt(cells [ i++ ], 0);
		SellFlag	= StringConvert.GetInt(cells [ i++ ], 0) == 1;
		return true;
	}
}

public class TsvTblAvatarEffect : global::TsvTbl< TsvRecAvatarEffect >
{
	public TsvTblAvatarEffect() {
		m_filename = "app/csvdata/AvatarEffect";
		m_rowheadder = 1;
	}

	/// <summary>
	/// Linear scan by Id that stores the first match in _cur. Id must be non-null.
	/// </summary>
	public TsvRecAvatarEffect Find( string Id )
	{
		foreach (TsvRecAvatarEffect tsv in m_data)
		{
			if( Id.Equals(tsv.Id)) {
				_cur = tsv;
				return tsv;
			}
		}
		return null;
	}

}
