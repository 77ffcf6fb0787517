using UnityEngine;
using System;


/// <summary>
/// userデータ
/// MenuDataUser.
/// </summary>
public class MenuDataUser : MenuDataBase {
	/// <summary>
	/// Serialized so it can be inspected; Init only builds a fresh instance when this is still
	/// null.
	/// </summary>
	[SerializeField] User data;			//ユーザーデータ

	/// <summary>
	/// Server clock minus local clock, refreshed whenever a server time is parsed; SaleEnd adds it
	/// to DateTime.Now to get server-relative "now".
	/// </summary>
	TimeSpan difftime = new TimeSpan();

	/// <summary>
	/// 残り回復回数.
	/// </summary>
	int mdisTicket = 0;

	/// <summary>
	/// 回復数.
	/// </summary>
	int recdTicket = 0;

	/// <summary>
	/// Time.realtimeSinceStartup at the last InitTime, the base for counting elapsed refill time.
	/// </summary>
	float lastusetime = 0;

	/// <summary>
	/// Realtime at which the ticket count should reach Ticket_Max; Check_RecTime pulls it earlier
	/// when tickets are added.
	/// </summary>
	float allRecovertime = 0;

	/// <summary>
	/// Seconds from server time to the next single recovery; the first refill step, shorter than
	/// OneRecoveryTime.
	/// </summary>
	float firstRecovertime = 0;

	bool rec = false;

	[Serializable]
	public class User {
		public int SeishunCoin;					//コイン
		public int SeishunCoin_Charge;			//コイン有料図
		public int SeishunCoin_Free;			//コイン無料
		public int ChargeTicket;				//回数券
		public int Gold;						//ゴールド
		public int Ticket_Now;					//現在のチケット数
		public int Ticket_Max;					//回復するチケット最大数
		public int OneRecoveryTime;				//1回復自然時間。秒単位
		public bool IsLoginBonus;				//ログインボーナスの受取フラグ
		public bool IsDailyChallenge;			//デイリーチャレンジ実施済、or not
		public bool IsChargeTicketPresent;		//回数券受け取り済、or not
		public bool IsCollectionOnedariSend;	//コレクションおねだり実施済、or not
		public int CollectionPresentNum;		//プレゼント可能数
		public int IsCollectionComplete;		//コレクション報酬受け取り可能
		public int IsNewMessage;				//通常おしらせ
		public int IsNewCoopMessage;			//協力おしらせ
		public int TotalScore;					//総合得点
		public int TotalPeoples;				//総合人数
		public int TotalSteps;					//総合歩数
		public int Avatar_Head;					//アバター現在装備中
		public int Avatar_Top;					//アバター現在装備中
		public int Avatar_Bottom;				//アバター現在装備中
		public int Total_Login;					//累計ログイン日数
		public int Continuous_Login;			//連続ログイン日数
		public int Ad_Recovery;					//広告チケット回復使用回数
		public int Ad_Retry;					//広告リトライ
		public bool Ad_RecoveryUse;				//広告リトライ使用状況
		public float AllRecoveryTime;			//回復するまでの残り時間。秒単位
		public DateTime NextRecoveryTime;		//次の回復日付
		public DateTime SvTime;					//サーバー時間
		public int GoldRecoveryTime;			//ゴールド回復アイテム使用後にチケット回復がされるまでの時間（秒単位）, when -1 error
		public int GoldRecoveryPrice;			//回復(1つ回復)に必要なゴールド_Price_undisclosed
		public int Purchased_Monthly;			//月額購入回数
		public bool IsSale;						//タイムセール
		public DateTime SaleEnd;				//タイムセール終了日時
		public int SSEX_Lv;						//SS System EX カウントアップ_Episodes_Stepup
		public int PlayCycle_Ad;				//動画再生周期,AD count.
		public int PlayCycle_OnePoint;			//1ポイント取得周期,To 1 point.
		public int Before_Area_Flag;
		public int Before_Stage_Flag;
		public int Before_Play_Level;
		public int Before_Play_Mode;
		public int EvReawrd_Select;				//報酬
		public string NickName;					//ニックネーム
	}

	/// <summary>
	/// Only fills an empty placeholder; SetData overwrites it once the home response arrives.
	/// </summary>
	protected override void Init() {
		// temp
		if (data == null) {
			data = new User();
			data.SvTime = DateTime.Now;
			// Both sides read the clock, so the offset starts near zero until a server time is
			// parsed.
			difftime = data.SvTime.Subtract (DateTime.Now);
		}
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWUserDataHome nw) {
		// Full refresh from the home response; every other SetData_ variant updates only a subset
		// of fields.
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.seishun_coin);
		data.ChargeTicket = StringConvert.GetInt(nw.GetRespons.life_coin);
		data.Gold = StringConvert.GetInt(nw.GetRespons.gold);
		data.Ticket_Now = StringConvert.GetInt(nw.GetRespons.ticket);
		data.Ticket_Max = StringConvert.GetInt(nw.GetRespons.ticket_max);
		data.OneRecoveryTime = StringConvert.GetInt(nw.GetRespons.once_recovery_time);
		data.IsLoginBonus = StringConvert.GetInt(nw.GetRespons.login_bonus_flag).Equals(1);
		data.IsDailyChallenge = StringConvert.GetInt(nw.GetRespons.daily_challenge_reset).Equals(1);
		data.IsChargeTicketPresent = StringConvert.GetInt(nw.GetRespons.coin_present_flag).Equals(1);
		data.IsCollectionOnedariSend = StringConvert.GetInt(nw.GetRespons.onedari_send_flag).Equals(1);
		data.CollectionPresentNum = StringConvert.GetInt(nw.GetRespons.clct_present_count);
		data.IsCollectionComplete = StringConvert.GetInt(nw.GetRespons.comp_num);
		data.IsNewMessage = StringConvert.GetInt(nw.GetRespons.message_num);
		data.IsNewCoopMessage = StringConvert.GetInt(nw.GetRespons.ask_num);
		data.TotalScore = StringConvert.GetInt(nw.GetRespons.total_score);
		data.TotalPeoples = StringConvert.GetInt(nw.GetRespons.total_peoples);
		data.TotalSteps = StringConvert.GetInt(nw.GetRespons.total_steps);
		data.Avatar_Head = StringConvert.GetInt(nw.GetRespons.avatar_head);
		data.Avatar_Top = StringConvert.GetInt(nw.GetRespons.avatar_top);
		data.Avatar_Bottom = StringConvert.GetInt(nw.GetRespons.avatar_bottom);
		data.Total_Login = StringConvert.GetInt(nw.GetRespons.total_login);
		data.Continuous_Login = StringConvert.GetInt(nw.GetRespons.continuous_login);
		data.Ad_Recovery = StringConvert.GetInt(nw.GetRespons.ad_recovery_flag);
		data.Ad_Retry = StringConvert.GetInt(nw.GetRespons.ad_retry_count);
		// The home response carries no ad-recovery-use flag, so it is cleared here.
		data.Ad_RecoveryUse = false;
		data.Purchased_Monthly = StringConvert.GetInt(nw.GetRespons.purchased_monthly);
		data.IsSale = StringConvert.GetInt(nw.GetRespons.bargain_now).Equals(1);
		// Zeroed before InitTime so a past NextRecoveryTime leaves it at zero.
		data.AllRecoveryTime = 0;

		// An unparsable time falls back to the local clock, which makes the first recovery look
		// due immediately.
		if (!DateTime.TryParse (nw.GetRespons.next_recovery_time, out data.NextRecoveryTime)) {
			DebugCommon.Log ("data.nx_rectime DateTime.Parse Error.");
			data.NextRecoveryTime = DateTime.Now;
		}
		if (!DateTime.TryParse (nw.GetRespons.bargain_end, out data.SaleEnd)) {
			DebugCommon.Log ("data.SaleEnd DateTime.Parse Error.");
			data.SaleEnd = DateTime.Now;
		}
		if (!DateTime.TryParse (nw.GetRespons.server_time, out data.SvTime)) {
			DebugCommon.Log ("data.sv_time DateTime.Parse Error.");
			data.SvTime = DateTime.Now;
		}
		// Must follow the SvTime parse and precede InitTime, which measures against SvTime.
		difftime = data.SvTime.Subtract (DateTime.Now);
		
		InitTime();

		data.GoldRecoveryTime = StringConvert.GetInt(nw.GetRespons.gold_recovery_time);
		data.GoldRecoveryPrice = StringConvert.GetInt(nw.GetRespons.gold_recovery_price);
		data.SSEX_Lv = StringConvert.GetInt(nw.GetRespons.ssex_level);
		// Both play cycles are fixed at 4 here rather than read from the response.
		data.PlayCycle_Ad = 4;
		data.PlayCycle_OnePoint = 4;
		data.Before_Area_Flag = StringConvert.GetInt(nw.GetRespons.before_area_flag);
		data.Before_Stage_Flag = StringConvert.GetInt(nw.GetRespons.before_stage_flag);
		data.Before_Play_Level = StringConvert.GetInt(nw.GetRespons.before_play_level);
		data.Before_Play_Mode = StringConvert.GetInt(nw.GetRespons.before_play_mode);
		data.EvReawrd_Select = StringConvert.GetInt(nw.GetRespons.reward_select);
		data.NickName = nw.GetRespons.nickname;
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_Ticket(NWTicket nw) {
		data.Ticket_Now = StringConvert.GetInt(nw.GetRespons.UserTicket);
		data.Ticket_Max = StringConvert.GetInt(nw.GetRespons.UserTicketMax);
		data.OneRecoveryTime = StringConvert.GetInt(nw.GetRespons.OnceRecoveryTime);
		data.Ad_RecoveryUse = StringConvert.GetInt(nw.GetRespons.AdRecovery).Equals(1);
		data.AllRecoveryTime = 0;

		// "0" means no recovery is scheduled; NextRecoveryTime then keeps its previous value.
		if (!(nw.GetRespons.NextRecoveryTime.Equals ("0"))) {
			if (!DateTime.TryParse (nw.GetRespons.NextRecoveryTime, out data.NextRecoveryTime)) {
				DebugCommon.Log ("data.nx_rectime DateTime.Parse Error.");
				data.NextRecoveryTime = DateTime.Now;
			}
		}
		if (!DateTime.TryParse (nw.GetRespons.ServerTime, out data.SvTime)) {
			DebugCommon.Log ("data.sv_time DateTime.Parse Error.");
			data.SvTime = DateTime.Now;
		}
		difftime = data.SvTime.Subtract (DateTime.Now);

		InitTime();
	}

	/// <summary>
	/// Set the data retry.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_GameRetry(NWGameRetry nw) {
		data.Ticket_Now = StringConvert.GetInt(nw.GetRespons.UserTicket);
		data.Ticket_Max = StringConvert.GetInt(nw.GetRespons.UserTicketMax);
		data.ChargeTicket = StringConvert.GetInt(nw.GetRespons.LifeCoin);
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.SeishunCoin);
		data.OneRecoveryTime = StringConvert.GetInt(nw.GetRespons.OnceRecoveryTime);
		data.Ad_RecoveryUse = StringConvert.GetInt(nw.GetRespons.AdRecoveryFlag).Equals(1);
		data.AllRecoveryTime = 0;

		if (!(nw.GetRespons.NextRecoveryTime.Equals ("0"))) {
			if (!DateTime.TryParse (nw.GetRespons.NextRecoveryTime, out data.NextRecoveryTime)) {
				DebugCommon.Log ("data.nx_rectime DateTime.Parse Error.");
				data.NextRecoveryTime = DateTime.Now;
			}
		}
		if (!DateTime.TryParse (nw.GetRespons.ServerTime, out data.SvTime)) {
			DebugCommon.Log ("data.sv_time DateTime.Parse Error.");
			data.SvTime = DateTime.Now;
		}
		difftime = data.SvTime.Subtract (DateTime.Now);

		InitTime();
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetDat_SCoinNum(NWSeishunCoinNum nw) {
		data.SeishunCoin_Charge = StringConvert.GetInt(nw.GetRespons.SeishunCoinCharge);
		data.SeishunCoin_Free = StringConvert.GetInt(nw.GetRespons.SeishunCoinFree);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="mdata">Mdata.</param>
	public void SetData_Start(NWGameStart mdata) {
		data.Ticket_Now = StringConvert.GetInt(mdata.GetRespons.UserTicket);
		data.Ticket_Max = StringConvert.GetInt(mdata.GetRespons.UserTicketMax);
		data.OneRecoveryTime = StringConvert.GetInt(mdata.GetRespons.OnceRecoveryTime);
		if (!(mdata.GetRespons.NextRecoveryTime.Equals ("0"))) {
			if (!DateTime.TryParse (mdata.GetRespons.NextRecoveryTime, out data.NextRecoveryTime)) {
				DebugCommon.Log ("data.nx_rectime DateTime.Parse Error.");
				data.NextRecoveryTime = DateTime.Now;
			}
		}
		if (!DateTime.TryParse (mdata.GetRespons.ServerTime, out data.SvTime)) {
			DebugCommon.Log ("data.sv_time DateTime.Parse Error.");
			data.SvTime = DateTime.Now;
		}
		difftime = data.SvTime.Subtract (DateTime.Now);

		InitTime();
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_ItemBuy(NWItemBuy nw) {
		data.Gold = StringConvert.GetInt(nw.GetRespons.GoldNum);
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.SeishunCoinNum);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_ItemBuy_Game(NWItemBuyGame nw) {
		data.Gold = StringConvert.GetInt(nw.GetRespons.GoldNum);
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.SeishunCoinNum);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_Avatar(NWAvatarBuy nw) {
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.SeishunCoinNum);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_Event(NWEventList nw) {
		if (!DateTime.TryParse(nw.GetRespons.BaseTime, out data.SvTime)) {
			DebugCommon.Log ("SetData_Event : data.sv_time DateTime.Parse Error.  data:"+nw.GetRespons.BaseTime); return;
		}
		difftime = data.SvTime.Subtract (DateTime.Now);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_Avatarproduct(NWAvatarProductList nw) {
		if (!DateTime.TryParse(nw.GetRespons.BaseTime, out data.SvTime)) {
			DebugCommon.Log ("SetData_Avatarproduct : data.sv_time DateTime.Parse Error.  data:"+nw.GetRespons.BaseTime); return;
		}
		difftime = data.SvTime.Subtract (DateTime.Now);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_AdTicket(NWTicketRecoveryAd nw) {
		data.Ad_Recovery = StringConvert.GetInt(nw.GetRespons.ad_recovery_flag);
	}

	/// <summary>
	/// Set the data. NWTicketRecoveryGold
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_TicketRecoveryGold(NWTicketRecoveryGold nw) {
		data.Gold = StringConvert.GetInt(nw.GetRespons.gold);
		data.Ticket_Now = StringConvert.GetInt(nw.GetRespons.ticket);
		// Unlike the other ticket setters, difftime is not recomputed here, so it keeps the offset
		// from the last server time.
		if (!(nw.GetRespons.next_recovery_time.Equals ("0"))) {
			if (!DateTime.TryParse (nw.GetRespons.next_recovery_time, out data.NextRecoveryTime)) {
				DebugCommon.Log ("data.nx_rectime DateTime.Parse Error.");
				data.NextRecoveryTime = DateTime.Now;
			}
		}
		data.OneRecoveryTime = StringConvert.GetInt(nw.GetRespons.once_recovery_time);
		if (!DateTime.TryParse (nw.GetRespons.server_time, out data.SvTime)) {
			DebugCommon.Log ("data.sv_time DateTime.Parse Error.");
			data.SvTime = DateTime.Now;
		}
		// Recomputes the timer from the new ticket count, restarting the elapsed-time base.
		InitTime();
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_Exchange(NWExchange nw) {
		data.Gold = StringConvert.GetInt(nw.GetRespons.GoldNum);
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.SeishunCoinNum);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_SSEXLevelUp(NWSsexLevelUp nw) {
		data.SSEX_Lv = StringConvert.GetInt(nw.GetRespons.ssex_level);
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.seishun_coin);
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_GameRewardChoice(NWGameRewardChoice nw) {
		data.SeishunCoin = StringConvert.GetInt(nw.GetRespons.seishun_coin);
		data.ChargeTicket = StringConvert.GetInt(nw.GetRespons.life_coin);
		data.Gold = StringConvert.GetInt(nw.GetRespons.gold);
	}

	/// <summary>
	/// Gets the data.
	/// </summary>
	/// <returns>The data.</returns>
	public User GetData() {
		return data;
	}

	/// <summary>
	/// Inits the time.
	/// </summary>
	void InitTime() {
		mdisTicket = 0;
		recdTicket = 0;

		// Measured against server time, not local time, so device clock skew does not shift the
		// first recovery.
		TimeSpan sabun = data.NextRecoveryTime - data.SvTime;
		firstRecovertime = (float)sabun.TotalSeconds;

		// A recovery time already past means nothing is pending; the realtime anchors restart at
		// the current moment.
		if (firstRecovertime < 0) {
			data.AllRecoveryTime = 0;
			firstRecovertime = 0;
			lastusetime = Time.realtimeSinceStartup;
			allRecovertime = lastusetime;
			return;
		}
		else {
			// The first recovery is covered by firstRecovertime, so only the remaining Max - (Now
			// + 1) steps use the full interval.
			int t = (data.Ticket_Max) - (data.Ticket_Now + 1);
			int tt = data.OneRecoveryTime * t;
			// E.g. Max 5, Now 2, interval 300 s, first 120 s: 2 * 300 + 120 = 720 s until full.
			data.AllRecoveryTime = ((float)tt) + firstRecovertime;
		}
		Set_RecoverTime();
	}

	/// <summary>
	/// Sets the recover time.
	/// </summary>
	void Set_RecoverTime() {
		lastusetime = Time.realtimeSinceStartup;
		allRecovertime = lastusetime + data.AllRecoveryTime;
		// Number of tickets still to refill; Get_RecTime never credits more than this.
		mdisTicket = data.Ticket_Max - data.Ticket_Now;
	}

	/// <summary>
	/// Gets the recovery time.
	/// </summary>
	/// <returns>The recovery time.</returns>
	public int Get_RecTime() {
		float jikan = allRecovertime - Time.realtimeSinceStartup;
		// 1回復目 (20-18)&recTime
		int tt = (int)(jikan % data.OneRecoveryTime);
		// 経過時間取得
		float dtijkan = Time.realtimeSinceStartup - lastusetime;

		// Total recoveries earned since InitTime; only the surplus over recdTicket is added, so
		// repeated calls never double-count.
		int cnt = 0;
		// 1回復目 (20-18)&recTime
		dtijkan -= firstRecovertime;
		if (dtijkan >= 0 && mdisTicket > 0) {
			// 回復
			cnt++;
		}

		// Starts at 1 because the first recovery was counted above; caps cnt at mdisTicket.
		for (int i = 1; i < mdisTicket; i++) {
			dtijkan -= data.OneRecoveryTime;
			if (dtijkan < 0) {
				break;
			}
			cnt++;
		}

		if (cnt > recdTicket) {
			data.Ticket_Now += (cnt - recdTicket);
			recdTicket = cnt;
		}
		
		// Past the full-refill moment the countdown is clamped to 0.
		if (jikan < 0) {
			return (0);
		}

		return (tt);
	}

	/// <summary>
	/// Checks the recover time.
	/// </summary>
	public void Check_RecTime() {
		int now = data.Ticket_Max - data.Ticket_Now;
		// Positive when tickets were added since the last sync, e.g. missing 3 now 1 gives 2 *
		// OneRecoveryTime removed.
		int sa = mdisTicket - now;
		float tt = sa * data.OneRecoveryTime;
		allRecovertime = allRecovertime - tt;
		mdisTicket = now;
	}

	/// <summary>
	/// Diffs the time.
	/// </summary>
	/// <returns>The time.</returns>
	public TimeSpan DiffTime() {
		return (difftime);
	}

	/// <summary>
	/// Seishuns the coin.
	/// </summary>
	/// <returns>The coin.</returns>
	public int SeishunCoin() {
		return (data.SeishunCoin);
	}
	/// <summary>
	/// Seishuns the coin_ charge.
	/// </summary>
	/// <returns>The coin_ charge.</returns>
	public int SeishunCoin_Charge() {
		return (data.SeishunCoin_Charge);
	}
	/// <summary>
	/// Seishuns the coin_ free.
	/// </summary>
	/// <returns>The coin_ free.</returns>
	public int SeishunCoin_Free() {
		return (data.SeishunCoin_Free);
	}

	/// <summary>
	/// Charges the ticket.
	/// </summary>
	/// <returns>The ticket.</returns>
	public int ChargeTicket() {
		return (data.ChargeTicket);
	}

	/// <summary>
	/// Gold this instance.
	/// </summary>
	/// <returns>The gold.</returns>
	public int Gold() {
		return (data.Gold);
	}

	/// <summary>
	/// Ticket_s the now.
	/// </summary>
	/// <returns>The now.</returns>
	public int Ticket_Now() {
		return (data.Ticket_Now);
	}

	/// <summary>
	/// Ticket_s the max.
	/// </summary>
	/// <returns>The max.</returns>
	public int Ticket_Max() {
		return (data.Ticket_Max);
	}

	/// <summary>
	/// ログインボーナス.
	/// </summary>
	/// <returns><c>true</c>, if daily was ized, <c>false</c> otherwise.</returns>
	public bool IsDaily() {
		return (data.IsLoginBonus);
	}

	/// <summary>
	/// デイリーチャレンジ
	/// </summary>
	/// <returns><c>true</c>, if daily challenge was ized, <c>false</c> otherwise.</returns>
	public bool IsDailyChallenge() {
		return (data.IsDailyChallenge);
	}

	/// <summary>
	/// 回数券受け取り
	/// </summary>
	/// <returns><c>true</c>, if charge ticket present was ized, <c>false</c> otherwise.</returns>
	public bool IsChargeTicketPresent() {
		return (data.IsChargeTicketPresent);
	}

	/// <summary>
	/// Determines whether this instance is collection onedari.
	/// </summary>
	/// <returns><c>true</c> if this instance is collection onedari; otherwise, <c>false</c>.</returns>
	public bool IsCollectionOnedari() {
		return (data.IsCollectionOnedariSend);
	}

	/// <summary>
	/// Collections the present.
	/// </summary>
	/// <returns>The present.</returns>
	public int CollectionPresent() {
		return (data.CollectionPresentNum);
	}

	/// <summary>
	/// Determines whether this instance is collection complete.
	/// </summary>
	/// <returns><c>true</c> if this instance is collection complete; otherwise, <c>false</c>.</returns>
	public bool IsCollectionComplete() {
		if (data.IsCollectionComplete > 0) {
			return (true);
		} 
		return (false);
	}

	/// <summary>
	/// Determines whether this instance is message all.
	/// </summary>
	/// <returns><c>true</c> if this instance is message all; otherwise, <c>false</c>.</returns>
	public bool IsMessage_All() {
		if (data.IsNewMessage > 0) {
			return (true);
		} 
		if (data.IsNewCoopMessage > 0) {
			return (true);
		} 
		return (false);
	}

	/// <summary>
	/// Determines whether this instance is message.
	/// </summary>
	/// <returns><c>true</c> if this instance is message; otherwise, <c>false</c>.</returns>
	public bool IsMessage() {
		if (data.IsNewMessage > 0) {
			return (true);
		} 
		return (false);
	}

	/// <summary>
	/// Determines whether this instance is message coop.
	/// </summary>
	/// <returns><c>true</c> if this instance is message coop; otherwise, <c>false</c>.</returns>
	public bool IsMessage_Coop() {
		if (data.IsNewCoopMessage > 0) {
			return (true);
		} 
		return (false);
	}

	/// <summary>
	/// Avatars the head.
	/// </summary>
	/// <returns>The head.</returns>
	public int AvatarHead() {
		return (data.Avatar_Head);
	}

	/// <summary>
	/// Avatars the top.
	/// </summary>
	/// <returns>The top.</returns>
	public int AvatarTop() {
		return (data.Avatar_Top);
	}

	/// <summary>
	/// Avatars the bottom.
	/// </summary>
	/// <returns>The bottom.</returns>
	public int AvatarBottom() {
		return (data.Avatar_Bottom);
	}

	/// <summary>
	/// Totals the login.
	/// </summary>
	/// <returns>The login.</returns>
	public int TotalLogin() {
		return (data.Total_Login);
	}

	/// <summary>
	/// Continuouses the login.
	/// </summary>
	/// <returns>The login.</returns>
	public int ContinuousLogin() {
		return (data.Continuous_Login);
	}

	/// <summary>
	/// Ad回復.
	/// </summary>
	/// <returns>The recovery count.</returns>
	public int AdRecoveryCount() {
		return (data.Ad_Recovery);
	}

	/// <summary>
	/// Adリトライ.
	/// </summary>
	/// <returns>The retry count.</returns>
	public int AdRetryCount() {
		return (data.Ad_Retry);
	}

	/// <summary>
	/// Determines whether this instance is ad recovery use.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad recovery use; otherwise, <c>false</c>.</returns>
	public bool IsAdRecoveryUse() {
		return (data.Ad_RecoveryUse);
	}

	/// <summary>
	/// 総合得点を返します。
	/// Totals the score.
	/// </summary>
	/// <returns>The score.</returns>
	public int TotalScore() {
		return (data.TotalScore);
	}
	/// <summary>
	/// 総合人数を返します。
	/// Totals the peoples.
	/// </summary>
	/// <returns>The peoples.</returns>
	public int TotalPeoples() {
		return (data.TotalPeoples);
	}
	/// <summary>
	/// 総合歩数を返します。
	/// Totals the steps.
	/// </summary>
	/// <returns>The steps.</returns>
	public int TotalSteps() {
		return (data.TotalSteps);
	}

	public int PurchasedMonthly() {
		return (data.Purchased_Monthly);
	}

	/// <summary>
	/// Clears the sale flag once SaleEnd yields empty text, i.e. the end is reached in server time.
	/// </summary>
	public bool IsSale() {
		if (SaleEnd().Equals (string.Empty)) data.IsSale = false;
		return (data.IsSale);
	}

	/// <summary>
	/// Returns remaining time in the largest unit above zero, or empty when no sale or it is over.
	/// </summary>
	public string SaleEnd() {
		if (data.IsSale) {
			// Shifted by difftime so the comparison uses server time against the server-sent end.
			DateTime n = DateTime.Now.Add(difftime);
			if (data.SaleEnd > n) {
				TimeSpan diff = data.SaleEnd - n;
				if (diff.Days > 0) return ("あと" + diff.Days + "日");
				if (diff.Hours > 0) return ("あと" + diff.Hours + "時間");
				// Under a minute still shows "あと0分" because Minutes >= 0 is accepted.
				if (diff.Minutes >= 0) return ("あと" + diff.Minutes + "分");
			}
		}
		return (string.Empty);
	}

	public int SSEXLv() {
		return (data.SSEX_Lv);
	}

	public int PlayCycle_Ad() {
		return (data.PlayCycle_Ad);
	}

	public int PlayCycle_OnePoint() {
		return (data.PlayCycle_OnePoint);
	}

	public string NickName {
		get { return(data.NickName); }
		set { data.NickName = value; }
	}

	public int EventReawrdSelect() {
		return (data.EvReawrd_Select);
	}

	/// <summary>
	/// Avatars the head_ set.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void AvatarHeadSet(int id) {
		data.Avatar_Head = id;
	}

	/// <summary>
	/// Avatars the top_ set.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void AvatarTopSet(int id) {
		data.Avatar_Top = id;
	}

	/// <summary>
	/// Avatars the bottom_ set.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void AvatarBottomSet(int id) {
		data.Avatar_Bottom = id;
	}

	/// <summary>
	/// Seishuns the coin_ add.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SeishunCoin_Add(int value) {
		data.SeishunCoin += value;
	}

	/// <summary>
	/// Seishuns the coin_ remove.
	/// </summary> 
	/// <param name="value">Value.</param>
	public void SeishunCoin_Remove(int value) {
		data.SeishunCoin -= value;
	}

	/// <summary>
	/// Purchased the monthly_ set.
	/// </summary>
	/// <param name="val">Value.</param>
	public void PurchasedMonthly_Set(int val) {
		data.Purchased_Monthly = val;
	}

	/// <summary>
	/// Purchased the monthly_ add.
	/// </summary>
	/// <param name="val">Value.</param>
	public void PurchasedMonthly_Add(int val) {
		data.Purchased_Monthly += val;
	}

	/// <summary>
	/// Charges the ticket_ add.
	/// </summary>
	/// <param name="value">Value.</param>
	public void ChargeTicket_Add(int value) {
		data.ChargeTicket += value;
	}

	/// <summary>
	/// Charges the ticket_ remove.
	/// </summary>
	/// <param name="value">Value.</param>
	public void ChargeTicket_Remove(int value) {
		data.ChargeTicket -= value;
	}

	/// <summary>
	/// Ticket_s the set.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Ticket_Set(int value) {
		data.Ticket_Now = value;
	}

	/// <summary>
	/// Ticket_s the inc. ゲームスタートの時に呼び出されていた処理、追ってないけど影響大きそうだから
	/// </summary>
	public void Ticket_Inc() {
		data.Ticket_Now++;
	}

	/// <summary>
	/// Ticket_s the add.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Ticket_Add(int value) {
		data.Ticket_Now += value;
	}

	/// <summary>
	/// Ticket_s the add max.
	/// </summary>
	public void Ticket_AddMax() {
		data.Ticket_Now = data.Ticket_Max;
	}

	/// <summary>
	/// Ticket_s the dec.
	/// </summary>
	public void Ticket_Dec() {
		data.Ticket_Now--;
		// Clamped at zero so repeated decrements cannot go negative.
		if (data.Ticket_Now < 0) data.Ticket_Now = 0;
	}

	/// <summary>
	/// Golds the add.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Gold_Add(int value) {
		data.Gold += value;
	}

	/// <summary>
	/// Golds the remove.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Gold_Remove(int value) {
		data.Gold -= value;
	}
		
	/// <summary>
	/// Ads the recovery count_ inc.
	/// </summary>
	public void AdRecoveryCount_Inc() {
		data.Ad_Recovery++;
	}

	/// <summary>
	/// Logins the bonus_ end.
	/// </summary>
	public void LoginBonus_End() {
		data.IsLoginBonus = false;
	}

	/// <summary>
	/// Charges the ticket present_ end.
	/// </summary>
	public void ChargeTicketPresent_End() {
		data.IsChargeTicketPresent = true;
	}

	/// <summary>
	/// Collections the onedari send_ end.
	/// </summary>
	public void CollectionOnedariSend_End() {
		data.IsCollectionOnedariSend = true;
	}

	/// <summary>
	/// Collections the present_ reset.
	/// </summary>
	public void CollectionPresent_Reset() {
		data.CollectionPresentNum = 0;
	}

	/// <summary>
	/// Collections the present_ inc.
	/// </summary>
	public void CollectionPresent_Inc() {
		data.CollectionPresentNum++;
	}

	/// <summary>
	/// Collections the complete_ dec.
	/// </summary>
	public void CollectionComplete_Dec() {
		data.IsCollectionComplete--;
		// Counts how many collection rewards remain; clamped at zero.
		if (data.IsCollectionComplete < 0) data.IsCollectionComplete = 0;
	}

	/// <summary>
	/// Messages the inc.
	/// </summary>
	public void Message_Inc() {
		data.IsNewMessage++;
	}

	/// <summary>
	/// Messages the dec.
	/// </summary>
	public void Message_Dec() {
		data.IsNewMessage--;
		if (data.IsNewMessage < 0) data.IsNewMessage = 0;
	}

	/// <summary>
	/// Messages the end.
	/// </summary>
	public void Message_End() {
		data.IsNewMessage = 0;
	}

	/// <summary>
	/// Messages the coop_ add.
	/// </summary>
	/// <param name="val">Value.</param>
	public void MessageCoop_Add(int val) {
		data.IsNewCoopMessage += val;
	}

	/// <summary>
	/// Messages the coop_ dec.
	/// </summary>
	public void MessageCoop_Dec() {
		data.IsNewCoopMessage--;
		if (data.IsNewCoopMessage < 0) data.IsNewCoopMessage = 0;
	}

	/// <summary>
	/// Messages the coop_ end.
	/// </summary>
	public void MessageCoop_End() {
		data.IsNewCoopMessage = 0;
	}
}
