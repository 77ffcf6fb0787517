using UnityEngine;
using System;


/// <summary>
/// Menu data norikae.
/// 乗り換え用
/// </summary>
public class MenuDataNorikae : MenuDataBase {
	public enum RewardType {
		NONE = 0,
		GOLD, 
		BALL,
		ITEM,
		TICKET,
		COIN,
	}

	[Serializable]
	public class NorikaeBonus {
		public RewardType Kind;	// 種別
		public int ID;			// ID
		public int Num;			// 個数
	}

	[Serializable]
	public class Norikae {
		public int StarNum;		// スターの番号
		public int NormaStar;	// スターのノルマ数
		public int FriendNum;	// フレンド人数
		public int NormaFriend;	// フレンドのノルマ人数
		public string[] FriendID;	// フレンドのUserId
		public string[] FriendURL;	// フレンドのURL

		public DateTime FreeTime;	// 無料期限

		public NorikaeBonus[] Bonus;// ノルマをクリアしたときの報酬
	}

	[SerializeField]
	private Norikae data;

	/// <summary>
	/// The three bonus slots are created only together with the Norikae object, so the SetData_*
	/// methods can fill at most three rewards. The engine gives a new component its Norikae with no
	/// slots, so that one is made anew too.
	/// </summary>
	protected override void Init() {
		if (data == null || data.Bonus.Length == 0) {
			data = new Norikae();

			data.Bonus = new NorikaeBonus[3];
		}
	}

	// セットメソッド
	// ノルマ
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWNorikaeInfo nw) {
		// Init does nothing once data exists. It only covers SetData being the first call.
		Init();
		data.NormaStar			= StringConvert.GetInt(nw.GetRespons.ZoneNorma, 0);
		data.StarNum			= StringConvert.GetInt(nw.GetRespons.StarNum, 0);
		data.NormaFriend		= StringConvert.GetInt(nw.GetRespons.ZoneFriendNorma, 0);
		data.FriendNum			= StringConvert.GetInt(nw.GetRespons.AgreeFriendNum, 0);
		data.FriendID			= nw.GetRespons.FriendID;
		data.FriendURL			= nw.GetRespons.FriendUrl;

		// 無料時間
		if (nw.GetRespons.FreeTime != "0") {
			if (DateTime.TryParse(nw.GetRespons.FreeTime, out data.FreeTime) == false) {
				DebugCommon.LogWarning("data.FreeTime DateTime.Parse Error.");
				// An unparsable time falls back to the current local time.
				data.FreeTime = DateTime.Now;
			}
		}

		// Resets every slot to an empty reward; a later SetData_* call fills them in.
		for (int i = 0; i < data.Bonus.Length; i++) {
			// ボーナス
			data.Bonus[i] = new NorikaeBonus();
			data.Bonus[i].Kind = RewardType.NONE;
			data.Bonus[i].ID	= 0;
			data.Bonus[i].Num	= 0;
		}

	}
	public void SetData_Norma(NWNorikaeNorma nw) {
		// RewardKind and RewardNum must have at least as many entries as RewardItem, and
		// RewardItem no more than Bonus.Length, or indexing throws.
		for (int i = 0; i < nw.GetRespons.RewardItem.Length; i++) {
			if (data.Bonus[i] == null) {
				data.Bonus[i] = new NorikaeBonus();
			}
			// An unparsable kind becomes 0, which is RewardType.NONE.
			data.Bonus[i].Kind		= (RewardType)StringConvert.GetInt(nw.GetRespons.RewardKind[i], 0);
			data.Bonus[i].ID		= StringConvert.GetInt(nw.GetRespons.RewardItem[i], 0);
			data.Bonus[i].Num		= StringConvert.GetInt(nw.GetRespons.RewardNum[i], 0);
		}
	}

	public void SetData_Friend(NWNorikaeFriend nw) {
		for (int i = 0; i < nw.GetRespons.RewardItem.Length; i++) {
			if (data.Bonus[i] == null) {
				data.Bonus[i] = new NorikaeBonus();
			}
			data.Bonus[i].Kind		= (RewardType)StringConvert.GetInt(nw.GetRespons.RewardKind[i], 0);
			data.Bonus[i].ID		= StringConvert.GetInt(nw.GetRespons.RewardItem[i], 0);
			data.Bonus[i].Num		= StringConvert.GetInt(nw.GetRespons.RewardNum[i], 0);
		}
	}

	public void SetData_Scoin(NWNorikaeSeishunCoin nw) {
		for (int i = 0; i < nw.GetRespons.RewardItem.Length; i++) {
			if (data.Bonus[i] == null) {
				data.Bonus[i] = new NorikaeBonus();
			}
			data.Bonus[i].Kind		= (RewardType)StringConvert.GetInt(nw.GetRespons.RewardKind[i], 0);
			data.Bonus[i].ID		= StringConvert.GetInt(nw.GetRespons.RewardItem[i], 0);
			data.Bonus[i].Num		= StringConvert.GetInt(nw.GetRespons.RewardNum[i], 0);
		}
	}


	// ゲットメソッド
	public Norikae GetData() {
		return data;
	}
	public NorikaeBonus[] Bonus() {
		return data.Bonus;
	}
	public NorikaeBonus BonusSeq(int i) {
		if (i >= data.Bonus.Length) {
			return data.Bonus[0];
		}
		return data.Bonus[i];
	}
}
