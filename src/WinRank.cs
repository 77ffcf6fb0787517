/*
 * Shows the player's rank in three categories (total score, people collected, steps walked), each
 * with a progress bar toward the next rank. Start builds rdt, which pairs each title label name
 * with a caption. OnOpen fills the totals from MenuDataUser and matches the rdt entries by index
 * with the category IDs from TsvTblRank. LabelInit collects the progress bar and number labels
 * under each known title label. SetLabelData finds the rank from the category's thresholds and
 * fills those widgets. The category list order must match rdt order: score, people, steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinRank : MenuBase
{
	private class RankData
	{
		public string ID;
		public int total;
		public string label;

		public RankData(string _ID, int _total, string _label)
		{
			ID = _ID;
			total = _total;
			label = _label;
		}
	}

	List<RankData> rdt = new List<RankData>();

	List<UISprite> m_SpriteList;

	class LabelData
	{
		public string ID;
		public UILabel Title = null;
		public UISlider Bar = null;
		public GameObject Rank = null;
		public UILabel RankNumber = null;

		public UILabel Total = null;
		public UILabel TotalNumber = null;
	}
	List<LabelData> m_LabelData;

	static Dictionary<string, int> tf;

	protected override void Start()
	{
		base.Start();

		rdt.Add(new RankData("Text_ScoreRank", 0, "スコア合計："));
		rdt.Add(new RankData("Text_PeopleRank", 0, "集めた人数："));
		rdt.Add(new RankData("Text_WalkRank", 0, "歩いた歩数："));

		SetSyspopCheck();

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		// Entry 0 is score, 1 is people and 2 is steps, matching the order of the Add calls in
		// Start.
		rdt[0].total = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalScore();
		rdt[1].total = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalPeoples();
		rdt[2].total = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().TotalSteps();

		List<string> idlist = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblRank, TsvRecRank>(false).CategoryIDList();
		for (int i = 0; i < idlist.Count; i++)
		{
			SetLabelData(rdt[i].ID, idlist[i], i);
		}
	}



	void Update()
	{
		AndroidEscape();

	}

	protected override void LabelInit()
	{
		if (m_LabelData != null)
		{
			return;
		}
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < labels.Length; i++)
		{
			GameObject par = null;

			switch (labels[i].name)
			{
				case "Text_ScoreRank":		par = labels[i].transform.FindChild("ProgressBar_Clear").gameObject;		break;
				case "Text_PeopleRank":		par = labels[i].transform.FindChild("ProgressBar_People").gameObject;	break;
				case "Text_WalkRank":		par = labels[i].transform.FindChild("ProgressBar_Walk").gameObject;		break;
			}
			// The list is created even when no label matches, so a later call returns at the null
			// check above instead of scanning again.
			if (m_LabelData == null)
			{
				m_LabelData = new List<LabelData>();
			}
			if (par == null)
			{
				// 設置したいラベルが表示に存在しない場合はスキップ
				continue;
			}

			LabelData wkData = new LabelData();
			wkData.ID = labels[i].name;
			wkData.Title = labels[i];
			wkData.Bar = par.GetComponent<UISlider>();
			wkData.Rank = FindObj("Label_RankNumber", par);
			wkData.RankNumber = FindAny<UILabel>("Text_RankNumber", wkData.Rank);

			wkData.Total = FindAny<UILabel>("Label_TotalScore", par);
			// Label_TotalScore has to exist under the bar, because its gameObject is used here.
			wkData.TotalNumber = FindAny<UILabel>("Text_TotalScore", wkData.Total.gameObject);
			m_LabelData.Add(wkData);
		}
	}

	private void SetLabelData(string lblname, string categoryID, int index)
	{
		if (m_LabelList == null)
		{
			return;
		}
		if (lblname.Equals(string.Empty))
		{
			return;
		}

		LabelData SetLbl = null;

		foreach (LabelData dt in m_LabelData)
		{
			if (!dt.ID.Equals(lblname))
			{
				continue;
			}
			SetLbl = dt;
			break;
		}

		if (SetLbl == null)
		{
			DebugCommon.LogWarning("WinRank : SetLabelData [ " + lblname + " ] was not found.");
			return;
		}

		List<TsvRecRank> dt2 = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblRank, TsvRecRank>(false).FindCategoryID(categoryID);
		int i;
		// Finds the last threshold not above the player's total. With thresholds 0, 100 and 300, a
		// total of 150 stops at 300 and steps back to index 1, giving rank 2. A total of 500 runs
		// off the end and is clamped below to index 2, giving rank 3.
		for (i = 0; i < dt2.Count; i++)
		{
			if(dt2[i].Total > rdt[index].total)
			{
				i -= 1;
				break;
			}
		}
		if (i >= dt2.Count)
		{
			i = dt2.Count - 1;
		}

		SetLbl.Title.text = dt2[i].Title;
		SetLbl.Rank.SetActive(true);
		SetLbl.RankNumber.text = (i + 1).ToString();
		SetLbl.Total.text = rdt[index].label;
		SetLbl.TotalNumber.text = rdt[index].total.ToString();

		int n = 0; int d = 0;
		// The bar shows progress through the current interval. With 150 in 100–300, n=50 and
		// d=200, giving 0.25. At the top rank the previous interval is used: with 500 and 100–300,
		// the result is 2.0, clamped to 1.
		if (i < dt2.Count - 1)
		{
			n = rdt[index].total - dt2[i].Total;
			d = dt2[i + 1].Total - dt2[i].Total;
		}
		else
		{
			n = rdt[index].total - dt2[i - 1].Total;
			d = dt2[i].Total - dt2[i - 1].Total;
		}

		float dd = (float)n / (float)d;

		// Clamps the result to the slider's range of 0 to 1.
		if (dd < 0)
			dd = 0f;
		if (dd > 1f)
			dd = 1f;

		SetLbl.Bar.value = dd;
	}
}
