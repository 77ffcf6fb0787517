/*
 * Holds per-area progress and area start rewards parsed from two server responses. SetData
 * rebuilds the area list from home data, turning each string field into an int and each flag into
 * true only when it parses to 1; SetData_Reward does the same for rewards. Lookups go through
 * Find, a linear scan by ID, and fall back to fixed true or false answers when an area is missing.
 */
using UnityEngine;
using System;


/**
 * Area.bytes
 * エッセイの管理
 */
public class MenuDataArea:MenuDataBase
{
	[Serializable]
	public class Area{
		public int ID;				// EssayList.bytesのＩＤ 
		public int Score;			// 獲得スコア
		public bool[] Star;			// ★の獲得状態
		public int  StageNum;		// 獲得ステージ数
		public bool RewardAccept;	// 報酬の受け取りフラグ
		public int ClearReward;		// クリア報酬
		public bool ClearRewardAccept;	// クリア報酬の受け取り状態 trueで受け取りＯＫ、falseで受け取り済み
	}
	[SerializeField]
	private System.Collections.Generic.List<Area> data;


	[Serializable]
	public class AreaReward{
		public int Kind;	// 報酬種類 0 = アイテム	1 = 歌姫チケット
		public int ItemID;	// アイテムID
		public int ItemNum;	// アイテム個数
	}
	[SerializeField]
	private System.Collections.Generic.List<AreaReward> ARdata;





	protected override void Init()
	{
		// Both lists are created together only when the area list is absent; SetData and
		// SetData_Reward rely on them existing.
		if( data == null ) {
			data 	= new System.Collections.Generic.List<Area>();
			ARdata	= new System.Collections.Generic.List<AreaReward>();
		}
	}




	//{{{ 通信からデータをもらう
	public void SetData(NWUserDataHome nw)
	{
		data.Clear();
		for( int cnt = 0; cnt < nw.GetRespons.area_record.Count; cnt++ ){
			Area areadata = new Area();

			areadata.ID = StringConvert.GetInt(nw.GetRespons.area_record[cnt].area_id, 0);
			areadata.Score = StringConvert.GetInt(nw.GetRespons.area_record[cnt].area_score, 0);
			// Star gets one slot per entry in area_star, so its length follows the server data.
			areadata.Star = new bool[(nw.GetRespons.area_record[cnt].area_star.Length)];
			for( int s = 0; s < areadata.Star.Length; s++ ){
				areadata.Star[s] = (StringConvert.GetInt(nw.GetRespons.area_record[cnt].area_star[s], 0).Equals(1));
			}
			areadata.StageNum = StringConvert.GetInt(nw.GetRespons.area_record[cnt].stage_num, 0);
			areadata.RewardAccept = (StringConvert.GetInt(nw.GetRespons.area_record[cnt].reward_accept, 0).Equals(1));
			areadata.ClearReward = StringConvert.GetInt(nw.GetRespons.area_record[cnt].clear_reward, 0);
			areadata.ClearRewardAccept = (StringConvert.GetInt(nw.GetRespons.area_record[cnt].clear_reward_accept, 0).Equals(1));

			data.Add(areadata);
		}
	}
	// エリア開始時の報酬
	public void SetData_Reward(NWGameStart nw)
	{
		ARdata.Clear();
		for( int cnt = 0; cnt < nw.GetRespons.RewardRecord.Count; cnt++ ){
			AreaReward rdata = new AreaReward();

			rdata.Kind = StringConvert.GetInt(nw.GetRespons.RewardRecord[cnt].RewardKind, 0);
			rdata.ItemID = StringConvert.GetInt(nw.GetRespons.RewardRecord[cnt].RewardItemID, 0);
			rdata.ItemNum = StringConvert.GetInt(nw.GetRespons.RewardRecord[cnt].RewardItemNum, 0);

			ARdata.Add(rdata);
		}
	}
	//}}}


	// リストでもらう
	public System.Collections.Generic.List<Area> GetDataAll()
	{
		// Returns the stored list itself, so later SetData calls change what callers hold.
		return data;
	}

	// idで逆引き
	public Area Find(int id)
	{
		foreach( Area d in data ) {
			if( d.ID != id ) {
				continue;
			}
			return d;
		}

		return null;
	}

	// ★の獲得状態を返す
	public bool StageStar(int areaid, int stageid)
	{
		// stageid is 1-based: stage 1 reads Star[0], and 0 returns false without a lookup.
		if( stageid == 0 ) {
			return false;
		}

		Area area = Find(areaid);
		if( area == null ) {
			return false;
		}

		return area.Star[stageid-1];
	}

	// エリアの★が全獲得かどうか
	public bool IsStarComplete(int areaid)
	{
		if( areaid == 0 ) {
			return false;
		}

		Area area = Find(areaid);
		if( area == null ) {
			return false;
		}

		// Checks every slot without stopping early; an area with an empty Star array counts as
		// complete.
		bool isStarCom = true;
		for( int cnt = 0; cnt < area.Star.Length; cnt++){
			if( !area.Star[cnt] ) {
				isStarCom = false;
			}
		}
		return isStarCom;
	}

	// 報酬受け取り状態
	public bool RewardAccept(int areaid)
	{
		Area area = Find(areaid);
		if( area == null ) {
			// An unknown area reports its reward as accepted.
			return true;
		}

		return area.RewardAccept;
	}

	// 報酬リストでもらう
	public System.Collections.Generic.List<AreaReward> GetDataAll_Reward()
	{
		return ARdata;
	}
	public bool IsReward()
	{
		if( ARdata.Count > 0 ){
			return true;
		}

		return false;
	}
}
