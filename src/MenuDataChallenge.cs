/*
 * Tracks daily and total challenges, each with a progress ratio out of 100, a state and a reward.
 * Each of the three SetData overloads sets the daily-reset flag, runs SetDataInit, rebuilds
 * DailyData, recomputes the special daily entries and then rebuilds TotalData. The three
 * SetDataSub overloads copy one record each and differ only in the record type they take.
 * GetChallengeRatio computes progress from MenuDataUser totals, AppSave flags or
 * DailyChallengeSave data, and GetState turns the ratio and the reward flag into a State.
 * IsClearChallenge recomputes a ratio on demand instead of reading the stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuDataChallenge : MenuDataBase
{
	/// <summary>
	/// One challenge as shown in the menu. Ratio runs from 0 to 100, and GetState derives State
	/// from Ratio and Reward.Accept.
	/// </summary>
	[Serializable]
	public class Challenge
	{
		public int ID;

		public string Title;

		public Category Category;

		public int SubCategory;

		public int Param;

		public Reward Reward;

		public State State;

		public int Ratio;
	}

	public enum DataType
	{
		DAILY,
		TOTAL
	}

	public enum Category
	{
		NONE,
		SCORE,
		NAKAMA,
		STEP,
		LOGIN,
		LOGIN_ROW,
		NICKNAME,
		LINK_FACEBOOK,
		SHARE_TWITTER,
		SHARE_LINE,
		SHARE_LOBIREC,
		EVENT_COMP,
		COLLECTION_GET,
		LINE_JUST,
		AVATAR_CHANGE,
		SEISHUNBALL_GET,
		SEISHUNPETIT_GET,
		SPECIAL
	}

	/// <summary>
	/// Reward is a value type held inside Challenge. SetDataSub can write its fields through
	/// dt.Reward only because Challenge is a class.
	/// </summary>
	[Serializable]
	public struct Reward
	{
		public GHData.PresentType Type;

		public int ID;

		public int Num;

		public bool Accept;
	}

	public enum State
	{
		NONE,
		COMPNOT,
		COMP,
		COMPREWARD
	}

	[SerializeField]
	private List<Challenge> DailyData;

	[SerializeField]
	private List<Challenge> TotalData;

	/// <summary>
	/// Set from the server's daily_challenge_reset field, where 1 means true. SetDataInit reads it
	/// to decide whether to clear saved daily progress.
	/// </summary>
	[SerializeField]
	private bool Daily_Reset;

	/// <summary>
	/// The ratio that means fully done; computed ratios are capped at this value.
	/// </summary>
	private readonly int m_MaxRatio = 100;

	private static Dictionary<string, int> vp;

	public bool Get_Daily_Reset
	{
		get
		{
			return Daily_Reset;
		}
	}

	protected override void Init()
	{
		if (DailyData == null)
		{
			DailyData = new List<Challenge>();
		}
		if (TotalData == null)
		{
			TotalData = new List<Challenge>();
		}
		Daily_Reset = false;
	}

	public void SetData(NWUserDataHome nw)
	{
		Daily_Reset = ((StringConvert.GetInt(nw.GetRespons.daily_challenge_reset) == 1) ? true : false);
		// Daily_Reset must be set before this call, because SetDataInit clears saved daily
		// progress when the flag is true. The ratios computed below then start from the cleared
		// data.
		SetDataInit();
		DailyData.Clear();
		int count = nw.GetRespons.daily_challenge_record.Count;
		for (int i = 0; i < count; i++)
		{
			Challenge challenge = new Challenge();
			SetDataSub(ref challenge, nw.GetRespons.daily_challenge_record[i]);
			challenge.State = GetState(challenge);
			DailyData.Add(challenge);
		}
		// Runs only after every daily record is built, because the special entries' ratio comes
		// from the states of the other entries.
		SetDailySpecial();
		TotalData.Clear();
		int count2 = nw.GetRespons.total_challenge_record.Count;
		for (int j = 0; j < count2; j++)
		{
			Challenge challenge2 = new Challenge();
			SetDataSub(ref challenge2, nw.GetRespons.total_challenge_record[j]);
			challenge2.State = GetState(challenge2);
			TotalData.Add(challenge2);
		}
	}

	public void SetDataSub(ref Challenge dt, NWUserDataHome.Challenge_info_record rec)
	{
		dt.ID = StringConvert.GetInt(rec.challenge_id);
		dt.Title = rec.title;
		dt.Category = CategoryConvert(rec.category);
		dt.SubCategory = SubCategoryConvert(dt.Category, rec.sub_category);
		dt.Param = StringConvert.GetInt(rec.param);
		dt.Reward.Type = (GHData.PresentType)StringConvert.GetInt(rec.reward_type);
		dt.Reward.ID = StringConvert.GetInt(rec.reward_id);
		dt.Reward.Num = StringConvert.GetInt(rec.reward_num);
		dt.Reward.Accept = StringConvert.GetInt(rec.reward_accept).Equals(1);
		// Computed last because it needs the Category, SubCategory and Param values set above.
		dt.Ratio = GetChallengeRatio(dt.Category, dt.SubCategory, dt.Param);
	}

	public void SetData(NWChallengeList nw)
	{
		Daily_Reset = ((StringConvert.GetInt(nw.GetRespons.daily_challenge_reset) == 1) ? true : false);
		SetDataInit();
		DailyData.Clear();
		int count = nw.GetRespons.daily_challenge_record.Count;
		for (int i = 0; i < count; i++)
		{
			Challenge challenge = new Challenge();
			SetDataSub(ref challenge, nw.GetRespons.daily_challenge_record[i]);
			challenge.State = GetState(challenge);
			DailyData.Add(challenge);
		}
		SetDailySpecial();
		TotalData.Clear();
		int count2 = nw.GetRespons.total_challenge_record.Count;
		for (int j = 0; j < count2; j++)
		{
			Challenge challenge2 = new Challenge();
			SetDataSub(ref challenge2, nw.GetRespons.total_challenge_record[j]);
			challenge2.State = GetState(challenge2);
			TotalData.Add(challenge2);
		}
	}

	public void SetDataSub(ref Challenge dt, NWChallengeList.Challenge_info_record rec)
	{
		dt.ID = StringConvert.GetInt(rec.challenge_id);
		dt.Title = rec.title;
		dt.Category = CategoryConvert(rec.category);
		dt.SubCategory = SubCategoryConvert(dt.Category, rec.sub_category);
		dt.Param = StringConvert.GetInt(rec.param);
		dt.Reward.Type = (GHData.PresentType)StringConvert.GetInt(rec.reward_type);
		dt.Reward.ID = StringConvert.GetInt(rec.reward_id);
		dt.Reward.Num = StringConvert.GetInt(rec.reward_num);
		dt.Reward.Accept = StringConvert.GetInt(rec.reward_accept).Equals(1);
		dt.Ratio = GetChallengeRatio(dt.Category, dt.SubCategory, dt.Param);
	}

	public void SetData(NWChallengeUpdate nw)
	{
		// An update response never triggers the daily reset, so saved daily progress is kept.
		Daily_Reset = false;
		SetDataInit();
		DailyData.Clear();
		int count = nw.GetRespons.daily_challenge_record.Count;
		for (int i = 0; i < count; i++)
		{
			Challenge challenge = new Challenge();
			SetDataSub(ref challenge, nw.GetRespons.daily_challenge_record[i]);
			challenge.State = GetState(challenge);
			DailyData.Add(challenge);
		}
		SetDailySpecial();
		TotalData.Clear();
		int count2 = nw.GetRespons.total_challenge_record.Count;
		for (int j = 0; j < count2; j++)
		{
			Challenge challenge2 = new Challenge();
			SetDataSub(ref challenge2, nw.GetRespons.total_challenge_record[j]);
			challenge2.State = GetState(challenge2);
			TotalData.Add(challenge2);
		}
	}

	public void SetDataSub(ref Challenge dt, NWChallengeUpdate.Challenge_info_record rec)
	{
		dt.ID = StringConvert.GetInt(rec.challenge_id);
		dt.Title = rec.title;
		dt.Category = CategoryConvert(rec.category);
		dt.SubCategory = SubCategoryConvert(dt.Category, rec.sub_category);
		dt.Param = StringConvert.GetInt(rec.param);
		dt.Reward.Type = (GHData.PresentType)StringConvert.GetInt(rec.reward_type);
		dt.Reward.ID = StringConvert.GetInt(rec.reward_id);
		dt.Reward.Num = StringConvert.GetInt(rec.reward_num);
		dt.Reward.Accept = StringConvert.GetInt(rec.reward_accept).Equals(1);
		dt.Ratio = GetChallengeRatio(dt.Category, dt.SubCategory, dt.Param);
	}

	public State GetState(Challenge dt)
	{
		// An accepted reward takes priority over the ratio. Ratio 100 with Accept false gives
		// COMP; with Accept true it gives COMPREWARD.
		if (dt.Reward.Accept)
		{
			return State.COMPREWARD;
		}
		if (dt.Ratio >= m_MaxRatio)
		{
			return State.COMP;
		}
		return State.COMPNOT;
	}

	public void SetDataInit()
	{
		if (Daily_Reset)
		{
			SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Clear();
			// The coroutine is started by name, so the method must keep the name
			// CDailyChallengeSave.
			StartCoroutine("CDailyChallengeSave");
		}
		SetFacebookLink();
	}

	public IEnumerator CDailyChallengeSave()
	{
		// Requests the save, waits one frame, then checks every frame until the save reports that
		// it is done.
		SingletonMonoBehaviour<DailyChallengeSave>.Instance.RequestSave();
		yield return 0;
		while (!SingletonMonoBehaviour<DailyChallengeSave>.Instance.IsDoneSave)
		{
			yield return 0;
		}
	}

	public List<Challenge> GetDataAll(DataType dataType = DataType.DAILY)
	{
		if (dataType == DataType.DAILY)
		{
			return DailyData;
		}
		return TotalData;
	}

	public Challenge FindData(int id, DataType dataType = DataType.DAILY)
	{
		if (dataType == DataType.DAILY)
		{
			foreach (Challenge datum in DailyData)
			{
				if (datum.ID.Equals(id))
				{
					return datum;
				}
			}
		}
		else
		{
			foreach (Challenge totalDatum in TotalData)
			{
				if (totalDatum.ID.Equals(id))
				{
					return totalDatum;
				}
			}
		}
		// Reached only when no entry matches. The miss is logged and the caller gets null.
		DebugCommon.Log("MenuDataChallenge FindData : ID Error. Select:" + id);
		return null;
	}

	public bool IsDailyChallengeComp()
	{
		List<Challenge> dataAll = GetDataAll(DataType.DAILY);
		if (dataAll == null)
		{
			return false;
		}
		for (int i = 0; i < dataAll.Count; i++)
		{
			// Only COMP counts, meaning done with the reward not yet accepted; COMPREWARD entries
			// do not count.
			if (dataAll[i].State.Equals(State.COMP))
			{
				return true;
			}
		}
		return false;
	}

	public bool SetDailySpecial()
	{
		List<Challenge> dataAll = GetDataAll(DataType.DAILY);
		if (dataAll == null)
		{
			return false;
		}
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		for (int i = 0; i < dataAll.Count; i++)
		{
			// Every non-special entry counts toward the total, and those in COMP or COMPREWARD
			// also count as done.
			if (dataAll[i].Category != Category.SPECIAL)
			{
				if (dataAll[i].State.Equals(State.COMP) || dataAll[i].State.Equals(State.COMPREWARD))
				{
					num2++;
				}
				num3++;
			}
		}
		if (num3 > 0)
		{
			// An integer percentage: 3 done out of 5 gives 60. With no non-special entries, the
			// ratio stays 0.
			num = num2 * 100 / num3;
			if (num > m_MaxRatio)
			{
				num = m_MaxRatio;
			}
		}
		for (int j = 0; j < dataAll.Count; j++)
		{
			if (dataAll[j].Category == Category.SPECIAL)
			{
				// Every special entry gets the same ratio, and its state is refreshed to match.
				dataAll[j].Ratio = num;
				dataAll[j].State = GetState(dataAll[j]);
			}
		}
		return true;
	}

	public bool IsTotalChallengeComp()
	{
		List<Challenge> dataAll = GetDataAll(DataType.TOTAL);
		if (dataAll == null)
		{
			return false;
		}
		for (int i = 0; i < dataAll.Count; i++)
		{
			if (dataAll[i].State.Equals(State.COMP))
			{
				return true;
			}
		}
		return false;
	}

	public Category CategoryConvert(string strcate)
	{
		switch (strcate)
		{
		case "ScoreTotal":
			return Category.SCORE;
		case "LineTotal":
			return Category.NAKAMA;
		case "SrepTotal":
			return Category.STEP;
		case "LoginTotal":
			return Category.LOGIN_ROW;
		case "Nickname":
			return Category.NICKNAME;
		case "Facebook":
			return Category.LINK_FACEBOOK;
		case "Twitter":
			return Category.SHARE_TWITTER;
		case "LINE":
			return Category.SHARE_LINE;
		case "Lobi":
			return Category.SHARE_LOBIREC;
		case "EventComplete":
			return Category.EVENT_COMP;
		case "CollectionGet":
			return Category.COLLECTION_GET;
		case "LineJust":
			return Category.LINE_JUST;
		case "AvatarChange":
			return Category.AVATAR_CHANGE;
		case "SeishunBallGet":
			return Category.SEISHUNBALL_GET;
		case "PetitSeishunBallGet":
			return Category.SEISHUNPETIT_GET;
		case "Special":
			return Category.SPECIAL;
		// Unknown strings map to NONE. LOGIN is never returned here, because LoginTotal maps to
		// LOGIN_ROW.
		default:
			return Category.NONE;
		}
	}

	public int SubCategoryConvert(Category cate, string strsubcate)
	{
		// Only EVENT_COMP and SEISHUNBALL_GET carry a subcategory, read with the CASU_EVD_ and
		// CASU_SB_ prefixes; every other category gets 0.
		switch (cate)
		{
		case Category.EVENT_COMP:
			return StringConvert.GetSym2Int(strsubcate, "CASU_EVD_");
		case Category.SEISHUNBALL_GET:
			return StringConvert.GetSym2Int(strsubcate, "CASU_SB_");
		default:
			return 0;
		}
	}

	public void SetFacebookLink()
	{
		// Records the Facebook link in AppSave, so a LINK_FACEBOOK ratio computed afterwards
		// reaches 100.
		if (SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() && AppData.Doc.IsFbLink())
		{
			AppSave.Doc.SetTotalChallenge(AppSave.ChallengeType.FACEBOOK_LINK);
		}
	}

	public int GetChallengeRatio(Category cate, int subcate, int param)
	{
		int num = 0;
		// num2 holds the current count for count-based categories. Flag-based categories return
		// 100 directly when their flag is set and otherwise leave num2 at 0.
		int num2 = 0;
		switch (cate)
		{
		case Category.SCORE:
			num2 = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalScore();
			break;
		case Category.NAKAMA:
			num2 = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalPeoples();
			break;
		case Category.STEP:
			num2 = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalSteps();
			break;
		case Category.LOGIN_ROW:
			num2 = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().ContinuousLogin();
			break;
		case Category.NICKNAME:
			if (AppSave.Doc.IsTotalChallenge(AppSave.ChallengeType.NICKNAME))
			{
				return m_MaxRatio;
			}
			break;
		case Category.LINK_FACEBOOK:
			if (AppSave.Doc.IsTotalChallenge(AppSave.ChallengeType.FACEBOOK_LINK))
			{
				return m_MaxRatio;
			}
			break;
		case Category.SHARE_TWITTER:
			if (AppSave.Doc.IsTotalChallenge(AppSave.ChallengeType.TWITTER))
			{
				return m_MaxRatio;
			}
			break;
		case Category.SHARE_LINE:
			if (AppSave.Doc.IsTotalChallenge(AppSave.ChallengeType.LINE))
			{
				return m_MaxRatio;
			}
			break;
		case Category.SHARE_LOBIREC:
			if (AppSave.Doc.IsTotalChallenge(AppSave.ChallengeType.LOBIREC))
			{
				return m_MaxRatio;
			}
			break;
		case Category.LINE_JUST:
			// param selects the slot: 10 to 50 map to slots 0 to 4, so 30 reads Nakama_lineGet(2).
			// Any other value falls through default to slot 0.
			switch (param)
			{
			case 10:
			default:
				if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Nakama_lineGet(0) > 0)
				{
					return m_MaxRatio;
				}
				break;
			case 20:
				if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Nakama_lineGet(1) > 0)
				{
					return m_MaxRatio;
				}
				break;
			case 30:
				if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Nakama_lineGet(2) > 0)
				{
					return m_MaxRatio;
				}
				break;
			case 40:
				if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Nakama_lineGet(3) > 0)
				{
					return m_MaxRatio;
				}
				break;
			case 50:
				if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Nakama_lineGet(4) > 0)
				{
					return m_MaxRatio;
				}
				break;
			}
			break;
		case Category.COLLECTION_GET:
			num2 = SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Collection;
			break;
		case Category.SEISHUNBALL_GET:
			// Subcategory 0 uses the SB_Get total; any other subcategory uses that subcategory's
			// own count.
			if (subcate == 0)
			{
				num2 = SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.SB_Get();
			}
			else
			{
				num2 = SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Seishun_ballGet(subcate);
			}
			break;
		case Category.SEISHUNPETIT_GET:
			num2 = SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Seishun_ballGet(9);
			break;
		case Category.EVENT_COMP:
			if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Event_clearGet(subcate) > 0)
			{
				return m_MaxRatio;
			}
			break;
		case Category.AVATAR_CHANGE:
			if (SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Avatar_Change > 0)
			{
				return m_MaxRatio;
			}
			break;
		}
		// The result is a percentage of param, capped at 100. A score of 4500 against a param of
		// 10000 gives 45, and 12000 gives 100. A param of 0 or less gives 0, as do NONE, LOGIN and
		// SPECIAL, which set no count.
		if (param > 0)
		{
			num = num2 * 100 / param;
			if (num > m_MaxRatio)
			{
				num = m_MaxRatio;
			}
		}
		return num;
	}

	public bool IsClearChallenge(int id, DataType dataType = DataType.DAILY)
	{
		Challenge challenge = FindData(id, dataType);
		if (challenge != null)
		{
			// Uses the live ratio rather than the stored Ratio, so it reflects save data changed
			// since the last SetData. An unknown ID gives false.
			return IsClearChallenge(challenge.Category, challenge.SubCategory, challenge.Param);
		}
		return false;
	}

	public bool IsClearChallenge(Category cate, int subcate, int param)
	{
		int challengeRatio = GetChallengeRatio(cate, subcate, param);
		if (challengeRatio >= m_MaxRatio)
		{
			return true;
		}
		return false;
	}
}
