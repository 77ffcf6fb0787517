/*
 * Holds login-bonus roulette awards and bonus schedules converted from an NWLoginBonus response,
 * so menus can read them as typed lists. SetData walks the response once. It turns each award
 * record into a RouletteAward and each bonus record into a Bonus with its today, next and weekly
 * item lists, passing the numeric strings through StringConvert.GetInt. The getters return the
 * stored lists directly. The finders search those lists by position, by bonus number, or for the
 * award flagged as the roulette result. Init creates each list only when it is null, so serialized
 * contents are kept.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuDataLoginBonus : MenuDataBase {
	/// <summary>
	/// One roulette slot. IsResult marks a slot whose ID matched the response's ResultNo, which
	/// AwardResult later looks up.
	/// </summary>
	[Serializable]
	public class RouletteAward {
		public int ID;
		public NWLoginBonus.AwardType Kind;
		public int ItemID;
		public int Num;
		public bool IsResult;
	}
	[Serializable]
	public class BonusItem {
		public NWLoginBonus.AwardType BonusKind;
		public int BonusItemID;
		public int BonusNum;
	}
	[Serializable]
	public class BonusDay {
		public int Day;
		public List<BonusItem> Items;
	}
	[Serializable]
	public class Bonus {
		public int BonusNo;
		public string BonusName;
		public string BonusComment;
		public int LoginCount;
		public List<BonusItem> Today;
		public List<BonusItem> Next;
		public List<BonusDay> Weekly;
		public bool state;
	}

	[SerializeField]
	private List<RouletteAward> AwardData;

	[SerializeField]
	private List<Bonus> BonusData;

	protected override void Init() {
		if (AwardData == null) {
			AwardData = new List<RouletteAward>();
		}
		if (BonusData == null) {
			BonusData = new List<Bonus>();
		}
	}

	// ===============================================
	// セットメソッド

	/// <summary>
	/// Data set.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWLoginBonus nw) {
		// ResultNo is parsed once so every award can be compared to it. For example, with ResultNo
		// "3" and awards numbered 1 to 5, only award 3 gets IsResult. If several awards share that
		// number, all are flagged and AwardResult returns the first.
		int resultId = StringConvert.GetInt(nw.GetRespons.ResultNo, 0);
		// アワード情報
		for (int i = 0; i < nw.GetRespons.AwardRecord.Count; i++) {
			RouletteAward data = new RouletteAward();
			data.ID		 = StringConvert.GetInt(nw.GetRespons.AwardRecord[i].AwardNo, 0);
			data.Kind	 = (NWLoginBonus.AwardType) StringConvert.GetInt(nw.GetRespons.AwardRecord[i].AwardKind, 0);
			data.ItemID	 = StringConvert.GetInt(nw.GetRespons.AwardRecord[i].AwardItemID, 0);
			data.Num	 = StringConvert.GetInt(nw.GetRespons.AwardRecord[i].AwardNum, 0);
			data.IsResult = data.ID.Equals(resultId);
			AwardData.Add(data);
		}

		// ボーナス情報
		for (int i = 0; i < nw.GetRespons.BonusRecord.Count; i++) {
			Bonus data = new Bonus();
			data.BonusNo			= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].BonusNo, 0);
			data.BonusName			= nw.GetRespons.BonusRecord[i].BonusName;
			data.BonusComment		= nw.GetRespons.BonusRecord[i].BonusComment;
			data.LoginCount			= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].LoginCount, 0);
			data.state				= false;

			// 今日のボーナス
			data.Today	= new List<BonusItem>();
			for (int j = 0; j < nw.GetRespons.BonusRecord[i].TodayBonusRecord.Count; j++) {
				BonusItem item = new BonusItem();
				item.BonusKind		= (NWLoginBonus.AwardType) StringConvert.GetInt(nw.GetRespons.BonusRecord[i].TodayBonusRecord[j].BonusKind, 0);
				item.BonusItemID	= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].TodayBonusRecord[j].BonusItemID, 0);
				item.BonusNum		= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].TodayBonusRecord[j].BonusNum, 0);

				data.Today.Add(item);
			}

			// 明日のボーナス
			data.Next	= new List<BonusItem>();
			for (int j = 0; j < nw.GetRespons.BonusRecord[i].NextBonusRecord.Count; j++) {
				BonusItem item = new BonusItem();
				item.BonusKind		= (NWLoginBonus.AwardType) StringConvert.GetInt(nw.GetRespons.BonusRecord[i].NextBonusRecord[j].BonusKind, 0);
				item.BonusItemID	= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].NextBonusRecord[j].BonusItemID, 0);
				item.BonusNum		= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].NextBonusRecord[j].BonusNum, 0);

				data.Next.Add(item);
			}

			// 週間ボーナス
			data.Weekly		= new List<BonusDay>();
			// Weekly days are copied with their nested item lists, and each keeps the day number
			// from its record rather than the loop index.
			for (int j = 0; j < nw.GetRespons.BonusRecord[i].WeeklyBonusRecord.Count; j++) {
				BonusDay day = new BonusDay();
				day.Day			= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].WeeklyBonusRecord[j].Day, 0);
				day.Items		= new List<BonusItem>();
				for (int k = 0; k < nw.GetRespons.BonusRecord[i].WeeklyBonusRecord[j].Items.Count; k++) {
					BonusItem item = new BonusItem();
					item.BonusKind		= (NWLoginBonus.AwardType) StringConvert.GetInt(nw.GetRespons.BonusRecord[i].WeeklyBonusRecord[j].Items[k].BonusKind, 0);
					item.BonusItemID	= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].WeeklyBonusRecord[j].Items[k].BonusItemID, 0);
					item.BonusNum		= StringConvert.GetInt(nw.GetRespons.BonusRecord[i].WeeklyBonusRecord[j].Items[k].BonusNum, 0);

					day.Items.Add(item);
				}

				data.Weekly.Add(day);
			}

			BonusData.Add(data);
		}
	}


	// ===============================================
	// ゲットメソッド
	/// <summary>
	/// ルーレットアワードリストを取得します
	/// </summary>
	/// <returns>The award data.</returns>
	public List<RouletteAward> GetAwardData() {
		return AwardData;
	}
	/// <summary>
	/// Returns the first award whose IsResult is set, or null when the list is missing or no award
	/// matched ResultNo.
	/// </summary>
	public RouletteAward AwardResult() {
		if (AwardData == null) {
			return null;
		}

		foreach (RouletteAward award in AwardData) {
			if (award.IsResult == false) {
				continue;
			}
			return award;
		}
		return null;
	}

	/// <summary>
	/// ボーナスデータリストを取得します
	/// </summary>
	/// <returns>The bonus data.</returns>
	public List<Bonus> GetBonusData() {
		return BonusData;
	}
	/// <summary>
	/// Finds the bonus_ seq.
	/// </summary>
	/// <returns>The bonus_ seq.</returns>
	/// <param name="seq">Seq.</param>
	public Bonus FindBonus_Seq(int seq) {
		if (BonusData == null) {
			return null;
		}

		// Positions at or beyond the count give null. For example, with two bonuses, seq 2 returns
		// null while seq 1 returns the second entry.
		if (BonusData.Count <= seq) {
			return null;
		}

		return BonusData[seq];
	}

	/// <summary>
	/// Finds the bonus.
	/// </summary>
	/// <returns>The bonus.</returns>
	/// <param name="id">Identifier.</param>
	public Bonus FindBonus(int id) {
		if (BonusData == null) {
			return null;
		}

		if (BonusData.Count <= 0) {
			return null;
		}

		// Linear search by BonusNo. If numbers repeat, the first match in list order is returned.
		foreach (Bonus bonus in BonusData) {
			if (bonus.BonusNo != id) {
				continue;
			}

			return bonus;
		}

		return null;
	}

	/// <summary>
	/// True as soon as at least one bonus has been stored, whatever that bonus contains.
	/// </summary>
	public bool IsLoginBonus() {
		if (BonusData == null) {
			return false;
		}
		if (BonusData.Count <= 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Checks only the upper bound against BonusData.Count, the same range test FindBonus_Seq uses.
	/// </summary>
	public bool IsBonusData(int seq) {
		if (seq >= BonusData.Count) {
			return false;
		}
		return true;
	}
}
