/*
 * Loads the home-screen snapshot of a player from get_userdata_home.php. Connect stores the
 * account and token arguments and reads five KPI values from AppData.Doc, then calls Post. SetPost
 * sends all of these as form fields. GetReturnData checks the sections of the reply, copies scalar
 * sections into Respons fields and appends one typed record per entry of the list sections. It
 * also sets the special-user flag on AppData.Doc from the parsed user type.
 */
using System.Collections;
using System.Collections.Generic;	// List
using UnityEngine;

public class NWUserDataHome : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Active_info_record
	{
		public string world_id {get; set;}
		public string world_active_flag {get; set;}
		public string zone_active_no {get; set;}
		public string area_active_no {get; set;}
		public string area_max_no {get; set;}
	}

	[System.Serializable]
	public class Area_info_record
	{
		public string area_id {get; set;}
		public string area_score {get; set;}
		/// <summary>
		/// GetReturnData fills this with the first five entries of the server's area_star list.
		/// </summary>
		public string[] area_star;
		public string	stage_num {get; set;}
		public string	reward_accept {get; set;}
		public string	clear_reward {get; set;}
		public string	clear_reward_accept {get; set;}
	}

	[System.Serializable]
	public class Norikae_info_record
	{
		public string world_id {get; set;}
		public string zone_id {get; set;}
		public string open_flag {get; set;}
		public string clear_flag {get; set;}
		public string star_num {get; set;}
	}

	[System.Serializable]
	public class Item_info_record
	{
		public string item_id {get; set;}
		public string item_num {get; set;}
		public string item_level {get; set;}
		/// <summary>
		/// Holds six strings, taken in order from the keys tama_1 to tama_6 of an item entry.
		/// </summary>
		public string[] tama_num;
	}

	[System.Serializable]
	public class Clct_info_record
	{
		public string clctitem_id {get; set;}
		public string clctitem_num {get; set;}
	}

	[System.Serializable]
	public class Tama_info_record
	{
		public string tama_id {get; set;}
		public string tama_num {get; set;}
	}

	[System.Serializable]
	public class Friend_info_record
	{
		public string user_id {get; set;}
		public string picture {get; set;}
		public string new_world {get; set;}
		public string new_zone {get; set;}
		public string new_area {get; set;}
	}

	[System.Serializable]
	public class Telop_info_record
	{
		public string public_state {get; set;}
		public string message {get; set;}
		public string public_start {get; set;}
		public string public_end {get; set;}
	}

	[System.Serializable]
	public class Avatar_info_record
	{
		public string avatar_id {get; set;}
		public string purchased {get; set;}
	}

	[System.Serializable]
	public class Challenge_info_record
	{
		public string	challenge_id {get; set;}
		public string	title {get; set;}
		public string	category {get; set;}
		public string	sub_category {get; set;}
		public string	param {get; set;}
		public string	reward_type {get; set;}
		public string	reward_id {get; set;}
		public string	reward_num {get; set;}
		public string	reward_accept {get; set;}
	}

	[System.Serializable]
	public class Respons
	{
		////////////////////////////////////////////////////////
		public string user_type {get; set;}
		public string seishun_coin {get; set;}
		public string life_coin {get; set;}
		public string gold {get; set;}
		public string ticket {get; set;}
		public string ticket_max {get; set;}
		public string login_bonus_flag {get; set;}
		public string coin_present_flag {get; set;}
		public string onedari_send_flag {get; set;}		// 送信できるおねだり回数
		public string clct_present_count {get; set;}	// ライフコインを送信した回数(1日の上限になったら動画シアターで開放可能)
		public string ad_recovery_flag {get; set;}		// 1：動画シアターで回復可能	0：
		public string ad_retry_count {get; set;}		// 動画シアター見られる残り回数
		public string goto_area_flag {get; set;}	// 最初に遊びにいくエリアのフラグ
		public string goto_stage_flag {get; set;}	// 最初に遊びにいくスボットのフラグ
		public string play_level {get; set;}		// プレイ難易度
		public string play_mode {get; set;}			// プレイモード　通常、スキップ
		public string before_area_flag {get; set;}	// 前回遊んだエリアのフラグ
		public string before_stage_flag {get; set;}	// 前回遊んだステージのフラグ
		public string before_play_level {get; set;}	// 前回遊んだエリアのプレイ難易度
		public string before_play_mode {get; set;}	// 前回遊んだエリアのプレイモード
		public string reward_select {get; set;}	// 一つだけ贈る仕様
		public string ssex_level {get; set;}		// ステージ移動　レベル数
		public string total_score {get; set;}		// 通算獲得スコア
		public string total_peoples {get; set;}		// 通算顧客人数	これまで満足させた顧客の数。
		public string total_steps {get; set;}		// 通算行動数	ゲームプレイ中のすべてのステージで行なったダメコンをタップした回数など。
		public string avatar_head {get; set;}		// アバターパーツ　頭
		public string avatar_top {get; set;}		// アバターパーツ　上半身
		public string avatar_bottom {get; set;}		// アバターパーツ　下半身
		public string total_login {get; set;}		// 通算ログイン回数
		public string continuous_login {get; set;}	// 連続ログイン回数
		public string login_interval {get; set;}	// 1：継続　×：リセット
		public string purchased_monthly {get; set;}	// 1:ライフ10倍のサブスクに加入中
		public string nickname {get; set;}			//　取得タマゴのニックネーム
		public string	comp_num {get; set;}		// 未開封の手紙の数
		public string	message_num {get; set;}		// メッセージの数
		public string	ask_num {get; set;}			// お助けのもらえるライフの数
		public string	next_recovery_time {get; set;}	// 次回回復時間
		public string	once_recovery_time {get; set;}	// 1回の回復量(0は回復なし)
		public string	server_time {get; set;}			// サーバーの現在時間
		public string	gold_recovery_time {get; set;}		// 言ごと回復した残り時間
		public string	gold_recovery_price {get; set;}	// ゴールドで言ごと回復するコストを計算
		public string	bargain_now {get; set;}		// 1：セール中
		public string	bargain_end {get; set;}		// セール終了日time
		public string	ad_denom {get; set;}			// 広告報酬　打刻1
		public string	ad_max {get; set;}				// 広告報酬　打刻2
		public string	onepoint_denom {get; set;}		// おいたち動画　打刻
		public string	daily_challenge_reset {get; set;}	// デイリーチャレンジ残り時間

		/// <summary>
		/// GetReturnData only appends to these lists and never clears them, so a reused instance
		/// keeps the records of earlier replies.
		/// </summary>
		public List<Active_info_record>	act_record = new List<Active_info_record>();
		public List<Area_info_record>	area_record = new List<Area_info_record>();
		public List<Norikae_info_record> norikae_record = new List<Norikae_info_record>();
		public List<Item_info_record>	item_record = new List<Item_info_record>();
		public List<Clct_info_record>	clct_record = new List<Clct_info_record>();
		public List<Tama_info_record>	tama_record = new List<Tama_info_record>();
		public List<Friend_info_record>	friend_record = new List<Friend_info_record>();
		public List<Telop_info_record>	telop_record = new List<Telop_info_record>();
		public List<Avatar_info_record>	avatar_record = new List<Avatar_info_record>();
		/// <summary>
		/// The total and daily challenge lists share one record type. Daily entries come from a
		/// nested list inside DailyChallenge_info.
		/// </summary>
		public List<Challenge_info_record>	total_challenge_record = new List<Challenge_info_record>();
		public List<Challenge_info_record>	daily_challenge_record = new List<Challenge_info_record>();
	}

	////////////////////////////////////////////////////////
	// KPIに応じて実行するかどうか
	////////////////////////////////////////////////////////
	private string m_ArgFBAccount;
	/// <summary>
	/// Filled by Connect and sent as sel_access_token. It is an empty string when Connect gets no
	/// token.
	/// </summary>
	private string m_ArgAccessToken;
	/// <summary>
	/// These five KPI values are read from AppData.Doc in Connect, so the form sends the values as
	/// they were at that moment.
	/// </summary>
	private int m_KpiAdIcon;
	private int m_KpiAdBanner;
	private int m_KpiShareFB;
	private int m_KpiShareTW;
	private int m_KpiShareLine;

	// APIアクセス結果を返すhandler
	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWUserDataHome.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "get_userdata_home.php";
	}

	public override void SetPost()
	{
		// Values are sent as they are. With Connect's defaults, the account and token fields go
		// out as empty strings.
		m_Form.AddField("sel_fb_account", m_ArgFBAccount);
		m_Form.AddField("sel_access_token", m_ArgAccessToken);
		m_Form.AddField("sel_ad_icon", m_KpiAdIcon);
		m_Form.AddField("sel_ad_banner", m_KpiAdBanner);
		m_Form.AddField("sel_share_fb", m_KpiShareFB);
		m_Form.AddField("sel_share_tw", m_KpiShareTW);
		m_Form.AddField("sel_share_line", m_KpiShareLine);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

		// ユーザ情報
		if( m_MsgData.ContainsKey("User_info")==false ) {
			// User_info is one of the five required sections. Item_info, Tama_info,
			// TotalChallenge_info and DailyChallenge_info are the others. If any of them is
			// missing, the status is set to PARAMNONE and parsing stops with m_Respons untouched.
			DebugCommon.LogError("User_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		// アクティブ情報
		if( m_MsgData.ContainsKey("Active_info")==false ) {
			// Optional sections such as this one are only logged when missing. No error status is
			// set and parsing continues.
			DebugCommon.LogError("Active_info");
		}
		// エリア情報
		if( m_MsgData.ContainsKey("Area_info")==false ) {
			DebugCommon.LogError("Area_info");
		}
		// のりかえMAP情報
		if( m_MsgData.ContainsKey("Norikae_info")==false ) {
			DebugCommon.LogError("Norikae_info");
		}
		// 未開封取得品数
		if( m_MsgData.ContainsKey("Comp_num")==false ) {
			DebugCommon.LogError("Comp_num");
		}
		// メッセージ数
		if( m_MsgData.ContainsKey("Message_num")==false ) {
			DebugCommon.LogError("Message_num");
		}
		// 回復時間情報
		if( m_MsgData.ContainsKey("Recovery_time")==false ) {
			DebugCommon.LogError("Recovery_time");
		}
		// 所持アイテム情報
		if( m_MsgData.ContainsKey("Item_info")==false ) {
			DebugCommon.LogError("Item_info");
			// Returning here means no section is parsed, not even User_info, which was already
			// found.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		// 獲得取得品情報
		if( m_MsgData.ContainsKey("Clct_info")==false ) {
			DebugCommon.LogError("Clct_info");
		}
		// 取得取得品情報
		if( m_MsgData.ContainsKey("Tama_info")==false ) {
			DebugCommon.LogError("Tama_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		// フレンド情報
		if( m_MsgData.ContainsKey("Friend_info")==false ) {
			DebugCommon.LogError("Friend_info");
		}
		// テロップ情報
		if( m_MsgData.ContainsKey("Telop_info")==false ) {
			DebugCommon.LogError("Telop_info");
		}
		// アバター情報
		if( m_MsgData.ContainsKey("Avatar_info")==false ) {
			DebugCommon.LogError("Avatar_info");
		}
		// 広告視聴情報
		if( m_MsgData.ContainsKey("Ad_info")==false ) {
			DebugCommon.LogError("Ad_info");
		}
		// トータルチャレンジ情報
		if( m_MsgData.ContainsKey("TotalChallenge_info")==false ) {
			DebugCommon.LogError("TotalChallenge_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		// デイリーチャレンジ情報
		if( m_MsgData.ContainsKey("DailyChallenge_info")==false ) {
			DebugCommon.LogError("DailyChallenge_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// Every entry overwrites the same fields, so the last entry of User_info decides the
		// values.
		IList userData = (IList)m_MsgData["User_info"];
		foreach(IDictionary val in userData)
		{
			// The server key type goes into user_type.
			m_Respons.user_type  			= val["type"].ToString();
			m_Respons.seishun_coin			= val["seishun_coin"].ToString();
			m_Respons.life_coin				= val["life_coin"].ToString();
			m_Respons.gold					= val["gold"].ToString();
			m_Respons.ticket				= val["ticket"].ToString();
			m_Respons.ticket_max			= val["ticket_max"].ToString();
			m_Respons.login_bonus_flag  	= val["login_bonus_flag"].ToString();
			m_Respons.coin_present_flag  	= val["coin_present_flag"].ToString();
			// Several server keys differ from the field names: onedari_trans_flag goes to
			// onedari_send_flag and present_trans_flag goes to clct_present_count.
			m_Respons.onedari_send_flag  	= val["onedari_trans_flag"].ToString();
			m_Respons.clct_present_count  	= val["present_trans_flag"].ToString();
			m_Respons.ad_recovery_flag  	= val["ad_recovery_flag"].ToString();
			// ad_retry_flag is stored as ad_retry_count.
			m_Respons.ad_retry_count  		= val["ad_retry_flag"].ToString();
			m_Respons.goto_area_flag 		= val["goto_area_flag"].ToString();
			m_Respons.goto_stage_flag 		= val["goto_stage_flag"].ToString();
			m_Respons.play_level 			= val["play_level"].ToString();
			m_Respons.play_mode 			= val["play_mode"].ToString();
			m_Respons.before_area_flag 		= val["before_area_flag"].ToString();
			m_Respons.before_stage_flag 	= val["before_stage_flag"].ToString();
			m_Respons.before_play_level 	= val["before_play_level"].ToString();
			m_Respons.before_play_mode 		= val["before_play_mode"].ToString();
			m_Respons.reward_select 		= val["reward_select"].ToString();
			m_Respons.ssex_level 			= val["ssex_level"].ToString();
			m_Respons.total_score 			= val["total_score"].ToString();
			m_Respons.total_peoples 		= val["total_peoples"].ToString();
			m_Respons.total_steps 			= val["total_steps"].ToString();
			m_Respons.avatar_head 			= val["avatar_head"].ToString();
			m_Respons.avatar_top 			= val["avatar_top"].ToString();
			m_Respons.avatar_bottom 		= val["avatar_bottom"].ToString();
			m_Respons.total_login 			= val["total_login"].ToString();
			m_Respons.continuous_login 		= val["continuous_login"].ToString();
			m_Respons.login_interval 		= val["login_interval"].ToString();
			m_Respons.purchased_monthly 	= val["purchased_monthly"].ToString();
			m_Respons.nickname 				= val["nickname"].ToString();
		}

		// Each entry of Active_info becomes one Active_info_record, in server order.
		IList actData = (IList)m_MsgData["Active_info"];
		foreach(IDictionary val in actData)
		{
			m_Respons.act_record.Add(new Active_info_record{ world_id = val["world_id"].ToString(),
															 world_active_flag = val["world_active_flag"].ToString(),
															 zone_active_no = val["zone_active_no"].ToString(),
															 area_active_no = val["area_active_no"].ToString(),
															 area_max_no = val["area_max_no"].ToString()});
		}

		IList areaData = (IList)m_MsgData["Area_info"];
		foreach(IDictionary val in areaData)
		{
			// Indices 0 to 4 are read, so each area_star list needs at least five entries. Any
			// entries after the fifth are ignored.
			IList stdData = (IList)val["area_star"];
			string[] arrayData = {stdData[0].ToString(), stdData[1].ToString(), stdData[2].ToString(),stdData[3].ToString(),stdData[4].ToString()};
			m_Respons.area_record.Add(new Area_info_record{ area_id = val["area_id"].ToString(),
															area_score = val["area_score"].ToString(),
															area_star = arrayData,
															stage_num = val["stage_num"].ToString(),
															reward_accept = val["reward_accept"].ToString(),
															clear_reward = val["clear_reward"].ToString(),
															clear_reward_accept = val["clear_reward_accept"].ToString()});
		}


		IList norikaeData = (IList)m_MsgData["Norikae_info"];
		foreach(IDictionary val in norikaeData)
		{
			m_Respons.norikae_record.Add(new Norikae_info_record{ world_id = val["world_id"].ToString(),
															      zone_id = val["zone_id"].ToString(),
															      open_flag = val["open_flag"].ToString(),
															      clear_flag = val["clear_flag"].ToString(),
															      star_num = val["star_num"].ToString()});
		}

		// Comp_num is a list. Only the comp_num of the last entry is kept.
		IList compData = (IList)m_MsgData["Comp_num"];
		foreach(IDictionary val in compData)
		{
			m_Respons.comp_num = val["comp_num"].ToString();
		}

		// message_num and ask_num both come from the same entry, and the last entry wins.
		IList msgData = (IList)m_MsgData["Message_num"];
		foreach(IDictionary val in msgData)
		{
			m_Respons.message_num = val["message_num"].ToString();
			m_Respons.ask_num     = val["ask_num"].ToString();
		}

		// Besides the timer, this section carries the gold recovery time and price. The last
		// entry's values are kept.
		IList recoverytime = (IList)m_MsgData["Recovery_time"];
		foreach(IDictionary val in recoverytime)
		{
			m_Respons.next_recovery_time	= val["next_recovery_time"].ToString();
			m_Respons.once_recovery_time	= val["once_recovery_time"].ToString();
			m_Respons.server_time  			= val["server_time"].ToString();
			m_Respons.gold_recovery_time	= val["gold_recovery_time"].ToString();
			m_Respons.gold_recovery_price	= val["gold_recovery_price"].ToString();
		}

		IList itemData = (IList)m_MsgData["Item_info"];
		foreach(IDictionary val in itemData)
		{
			// For example, an entry with tama_1 set to 2 and tama_6 set to 0 gives tama_num[0] = 2
			// and tama_num[5] = 0.
			m_Respons.item_record.Add(new Item_info_record{ item_id = val["item_id"].ToString(),
															item_num = val["item_num"].ToString(),
															item_level = val["item_level"].ToString(),
															tama_num = new string[]{ val["tama_1"].ToString(),
																					 val["tama_2"].ToString(),
																					 val["tama_3"].ToString(),
																					 val["tama_4"].ToString(),
																					 val["tama_5"].ToString(),
																					 val["tama_6"].ToString() }
								});
		}
		// Entries are appended one record each, as for every list section below.
		IList clctitemData = (IList)m_MsgData["Clct_info"];
		foreach(IDictionary val in clctitemData)
		{
			m_Respons.clct_record.Add(new Clct_info_record{ clctitem_id = val["clctitem_id"].ToString(),
															clctitem_num = val["clctitem_num"].ToString() });
		}
		IList tamaData = (IList)m_MsgData["Tama_info"];
		foreach(IDictionary val in tamaData)
		{
			m_Respons.tama_record.Add(new Tama_info_record{ tama_id = val["tama_id"].ToString(),
															tama_num = val["tama_num"].ToString() });
		}
		IList friData = (IList)m_MsgData["Friend_info"];
		foreach(IDictionary val in friData)
		{
			m_Respons.friend_record.Add(new Friend_info_record{ user_id = val["user_id"].ToString(),
																picture = val["picture"].ToString(),
																new_world = val["new_world"].ToString(),
																new_zone = val["new_zone"].ToString(),
																new_area = val["new_area"].ToString() });
		}
		IList telopData = (IList)m_MsgData["Telop_info"];
		foreach(IDictionary val in telopData)
		{
			m_Respons.telop_record.Add(new Telop_info_record{ public_state = val["public_state"].ToString(),
															  message = val["message"].ToString(),
															  public_start = val["public_start"].ToString(),
															  public_end = val["public_end"].ToString() });
		}
		IList avaData = (IList)m_MsgData["Avatar_info"];
		foreach(IDictionary val in avaData)
		{
			m_Respons.avatar_record.Add(new Avatar_info_record{ avatar_id = val["avatar_id"].ToString(),
																purchased = val["purchased"].ToString() });
		}

		// Sale_info is not among the keys checked above, unlike the other sections read here.
		IList saleData = (IList)m_MsgData["Sale_info"];
		foreach(IDictionary val in saleData)
		{
			m_Respons.bargain_now = val["bargain_now"].ToString();
			// The last Sale_info entry decides bargain_now and bargain_end.
			m_Respons.bargain_end   	= val["bargain_end"].ToString();
		}

		// The flag is cleared first, so a player who no longer matches s_SpecialUserCode is reset.
		// It must run after User_info is parsed, since it compares the user_type set there.
		AppData.Doc.SetSpecialUser(false);
		if( m_Respons.user_type==AppData.s_SpecialUserCode ) {
			DebugCommon.Log("SpecialUser");
			AppData.Doc.SetSpecialUser(true);
		}

		// op_denom from the reply is stored as onepoint_denom. The last entry wins.
		IList adData = (IList)m_MsgData["Ad_info"];
		foreach(IDictionary val in adData)
		{
			m_Respons.ad_denom = val["ad_denom"].ToString();
			m_Respons.ad_max = val["ad_max"].ToString();
			m_Respons.onepoint_denom   	= val["op_denom"].ToString();
		}
		// Each TotalChallenge_info entry becomes one Challenge_info_record.
		IList totalData = (IList)m_MsgData["TotalChallenge_info"];
		foreach(IDictionary val in totalData)
		{
			m_Respons.total_challenge_record.Add(new Challenge_info_record{ challenge_id = val["challenge_id"].ToString(),
																			title = val["title"].ToString(),
																			category =	 val["category"].ToString(),
																			sub_category = val["sub_category"].ToString(),
																			param = val["param"].ToString(),
																			reward_type = val["reward_type"].ToString(),
																			reward_id = val["reward_id"].ToString(),
																			reward_num = val["reward_num"].ToString(),
																			reward_accept = val["reward_accept"].ToString() });
		}
		// Each DailyChallenge_info entry holds a reset value and a nested list. The last reset
		// value is kept, while the challenges of every entry are appended into a single
		// daily_challenge_record list.
		IList dailyData = (IList)m_MsgData["DailyChallenge_info"];
		foreach(IDictionary val in dailyData)
		{
			m_Respons.daily_challenge_reset = val["reset"].ToString();
			IList challengeList = (IList)val["list"];
			foreach( IDictionary val2 in challengeList)
			{
				m_Respons.daily_challenge_record.Add(new Challenge_info_record{	challenge_id = val2["challenge_id"].ToString(),
																				title = val2["title"].ToString(),
																				category =	 val2["category"].ToString(),
																				sub_category = val2["sub_category"].ToString(),
																				param = val2["param"].ToString(),
																				reward_type = val2["reward_type"].ToString(),
																				reward_id = val2["reward_id"].ToString(),
																				reward_num = val2["reward_num"].ToString(),
																				reward_accept = val2["reward_accept"].ToString() });
			}
		}

	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWUserDataHome Connect(string _FBAccount="", string _FBToken="")
	{
		// Both arguments default to empty strings, which SetPost sends as they are.
		m_ArgFBAccount = _FBAccount;
		m_ArgAccessToken = _FBToken;

		// The KPI values are taken before Post because SetPost reads these fields, not
		// AppData.Doc.
		m_KpiAdIcon		= AppData.Doc.GetKpi(AppData.KPI.TYPE.AdIcon);
		m_KpiAdBanner	= AppData.Doc.GetKpi(AppData.KPI.TYPE.AdBanner);
		m_KpiShareFB	= AppData.Doc.GetKpi(AppData.KPI.TYPE.ShareFB);
		m_KpiShareTW	= AppData.Doc.GetKpi(AppData.KPI.TYPE.ShareTW);
		m_KpiShareLine	= AppData.Doc.GetKpi(AppData.KPI.TYPE.ShareLine);

		// The caller gets this same instance back, and reads the results through GetRespons.
		Post();
		return this;
	}
}
