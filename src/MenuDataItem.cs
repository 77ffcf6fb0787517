/*
 * Tracks the item inventory as ID, count and level, loaded from NWUserDataHome and then updated by
 * responses for buying, using, leveling up and reward choice, or changed locally through ItemAdd
 * and ItemRemove. Buy and use responses carry the new held count, which replaces Num rather than
 * adding to it, and they append an entry when the ID is unknown. Level-up and reward-choice
 * responses only update entries that already exist.
 */
using System.Collections.Generic;

public class MenuDataItem : MenuDataBase
{
	[System.Serializable]
	public class Item
	{
		public int	ID;
		public int	Num;
		public int	Lv;
	}

	[UnityEngine.SerializeField]
	private List<Item> data;

	protected override void Init()
	{
		if( data == null )
		{
			data = new List<Item>();
		}
	}

	public void SetData( NWUserDataHome nw )
	{
		data.Clear();

		for( int i = 0; i < nw.GetRespons.item_record.Count; i++ )
		{
			Item d = new Item();
			d.ID	= StringConvert.GetInt( nw.GetRespons.item_record[i].item_id, 0 );
			d.Num	= StringConvert.GetInt( nw.GetRespons.item_record[i].item_num, 0 );
			d.Lv	= StringConvert.GetInt( nw.GetRespons.item_record[i].item_level, 0 ); // for Boost Lv.
			data.Add( d );
		}
	}

	public void SetData_Start( NWGameStart mdata )
	{
		// Starting a game empties the inventory; mdata is not read.
		data.Clear();
	}

	// 購入
	public void SetData_Buy( NWItemBuy nw )
	{
		int tmp = StringConvert.GetInt( nw.GetRespons.BuyItemID, 0 );
		foreach( Item dt in data )
		{
			if( dt.ID != tmp ) continue;
			// The count the response reports replaces Num, so holding 2 with a BuyItemNum of 5
			// leaves Num at 5.
			dt.Num	= StringConvert.GetInt( nw.GetRespons.BuyItemNum, 0 );
			return;
		}

		DebugCommon.Log( "BuyItemID no matching. please check:" + nw.GetRespons.BuyItemID );
		Item d	= new Item();
		d.ID	= StringConvert.GetInt( nw.GetRespons.BuyItemID, 0 );
		d.Num	= StringConvert.GetInt( nw.GetRespons.BuyItemNum, 0 ); // for Have num.
		data.Add( d );
	}
	
	public void SetData_LevelUp( NWItemLevelUp mdata )
	{
		for( int i = 0; i < mdata.GetRespons.item_record.Count; i++ )
		{
			foreach( Item dt in data )
			{
				// IDs in the response that match no entry are ignored here, unlike in SetData_Buy
				// and SetData_Use.
				if( dt.ID != StringConvert.GetInt(mdata.GetRespons.item_record[i].item_id, 0) ) continue;

				dt.ID	= StringConvert.GetInt( mdata.GetRespons.item_record[i].item_id, 0 );
				dt.Num	= StringConvert.GetInt( mdata.GetRespons.item_record[i].item_num, 0 ); // for Have num.
				dt.Lv	= StringConvert.GetInt( mdata.GetRespons.item_record[i].item_level, 0 );
			}
		}
	}
	
	public void SetData_Use( NWItemUseGame nw )
	{
		int tmp = StringConvert.GetInt( nw.GetRespons.UsedItemID, 0 );
		foreach( Item dt in data )
		{
			if( dt.ID != tmp ) continue;

			// The reported count after use replaces Num rather than being subtracted from it.
			dt.Num	= StringConvert.GetInt( nw.GetRespons.UsedItemNum, 0 ); // for Have num.
			return;
		}

		DebugCommon.Log( "UsedItemID no matching. please check:" + nw.GetRespons.UsedItemID );
		Item d	= new Item();
		d.ID	= StringConvert.GetInt( nw.GetRespons.UsedItemID, 0 );
		d.Num	= StringConvert.GetInt( nw.GetRespons.UsedItemNum, 0 ); // for Have num.
		data.Add( d );
	}

	// アイテム複数獲得
	public void SetData_GameRewardChoice( NWGameRewardChoice nw )
	{
		for( int i = 0; i < nw.GetRespons.item_record.Count; i++ ){
			int id = StringConvert.GetInt( nw.GetRespons.item_record[i].item_id, 0 );
			for( int a = 0; a < data.Count; a++ ){
				if( id != data[a].ID ) continue;
				// Every entry with this ID gets the reported count; unknown IDs are ignored.
				data[a].Num = StringConvert.GetInt( nw.GetRespons.item_record[i].item_num, 0 );
			}
		}
	}

	public List<Item> GetDataAll()
	{
		return data;
	}

	// メニューデータ検索
	public Item FindData( int id )
	{
		foreach( Item dt in data )
		{
			if( dt.ID != id ) continue;
			return dt;
		}
		DebugCommon.Log( "FindData Error!  please check id:" + id );
		return null;
	}

	// 所持数を返す
	public int Num( int id )
	{
		// A missing ID is logged once by FindData and gives 0; a found ID is looked up a second
		// time to read Num.
		if( FindData( id ) == null ) return 0;
		return FindData(id).Num;
	}

	// ゲット
	public void ItemAdd( int id, int addnum )
	{
		foreach( Item dt in data )
		{
			if( dt.ID != id ) continue;
			// The change applies to every entry with this ID, and Num has no floor or ceiling.
			dt.Num += addnum;
		}
	}
	
	// 使う
	public void ItemRemove( int id, int rem )
	{
		foreach( Item dt in data )
		{
			if( dt.ID != id ) continue;
			// Num is not clamped, so removing 3 from a count of 1 leaves -2.
			dt.Num -= rem;
		}
	}
}
