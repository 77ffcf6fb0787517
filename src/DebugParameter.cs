/*
 * Provides a debug page that sets the player's free gems, gold, and the count of one of nine tama
 * kinds on the server. onStart runs GetNum, which reads current amounts from the home user data
 * into the display strings _COIN, _GOLD and _TAMA. Each sub-page's arrow row edits a static
 * target, clamped to its limit. Its confirm action starts a coroutine that sends the target
 * through a debug request. The coroutine then replaces the display string with the amount the
 * server returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugParameter : DebugMenuBase
{
	private static TextUtility.ID s_textid;

#region Submenu
	private void mn_000()
	{
		menu _mm = newmenu();
		
		_mm.add("無料宝石数設定", null, null, mn_002);
		_mm.add(null, null, null, null);
		
		_mm.add("ゴールド数設定", null, null, mn_003);
		_mm.add(null, null, null, null);
		
		_mm.add("青春玉所持数設定", null, null, mn_004);
		_mm.add(null, null, null, null);
		
		_mm.add("１つ前に戻る", "DebugMenu", null, null);
	}
	
	private void mn_002()
	{
		menu _mm = newmenu();
		
		_mm.add("無料宝石数設定", null, mn_002_LR, mn_002_comm);
		_mm.add("無料宝石数最小", null, null, mn_002_min);
		_mm.add("無料宝石数最大", null, null, mn_002_max);
		_mm.add(null, null, null, null);
		_mm.add(string.Empty + _COIN, null, mn_002_now, null);
		_mm.add(null, null, null, null);
		_mm.add("１つ前に戻る", null, null, mn_000);
	}
	
	private void mn_003()
	{
		menu _mm = newmenu();
		
		_mm.add("ゴールド数設定", null, mn_003_LR, mn_003_comm);
		_mm.add("ゴールド数最小", null, null, mn_003_min);
		_mm.add("ゴールド数最大", null, null, mn_003_max);
		_mm.add(null, null, null, null);
		_mm.add(string.Empty + _GOLD, null, mn_003_now, null);
		_mm.add(null, null, null, null);
		_mm.add("１つ前に戻る", null, null, mn_000);
	}
	
	private void mn_004()
	{
		menu _mm = newmenu();
		
		_mm.add("青春玉　種類", null, mn_004_IDLR, null);
		_mm.add("青春玉数設定", null, mn_004_LR, mn_004_comm);
		_mm.add("青春玉数最小", null, null, mn_004_min);
		_mm.add("青春玉数最大", null, null, mn_004_max);
		_mm.add(null, null, null, null);
		// _TAMA may hold fewer entries than the nine kinds, or none before GetNum has finished, so
		// the index is checked before reading.
		_mm.add(string.Empty + (_TamaID < _TAMA.Count ? _TAMA[_TamaID] : null), null, mn_004_now, null);
		_mm.add("１つ前に戻る", null, null, mn_000);
	}
#endregion

#region DebugFunction
	//kanri用
	private static int DebugCoinNum = 0;
	/// <summary>
	/// Text of the last known free-gem count, written by GetNum and _update_coin.
	/// </summary>
	private static string _COIN;
	
	private static int DebugGoldNum = 0;
	private static string _GOLD;
	
	private static int DebugTamaNum = 0;
	/// <summary>
	/// One display string per tama_record entry, in server order and indexed by _TamaID.
	/// </summary>
	private static List<string> _TAMA = new List<string>();
	/// <summary>
	/// Zero-based kind index, held in 0..8 by mn_004_IDLR.
	/// </summary>
	private static int _TamaID = 0;
	
	//コイン用
	private void mn_002_comm()
	{
		StartCoroutine("Coinchange");
	}
	
	private void mn_002_min()
	{
		DebugCoinNum = 0;
	}
	private void mn_002_max()
	{
		DebugCoinNum = 999999;
	}
	private string mn_002_now(Rect R)
	{
		return _COIN;
	}
	
	
	//ゴールド用
	private void mn_003_comm()
	{
		StartCoroutine("Goldchange");
	}
	
	private void mn_003_min()
	{
		DebugGoldNum = 0;
	}
	private void mn_003_max()
	{
		DebugGoldNum = 9999999;
	}
	private string mn_003_now(Rect R)
	{
		return _GOLD;
	}
	
	//青春玉用
	private string mn_004_IDLR(Rect R)
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72 * Screen.width / 800;
		
		CR.x -= width + width / 4.0f;
		CR.width = width;
		if(button(CR, "<"))
		{
			_TamaID--;
		}
		DR.x += R.width + width / 4.0f;
		DR.width = width;
		if(button(DR, ">"))
		{
			_TamaID++;
		}
		
		// Clamped rather than wrapped, to the nine kinds 0..8 named in the switch below.
		if(_TamaID < 0)
		{
			_TamaID = 0;
		}
		if(_TamaID > 8)
		{
			_TamaID = 8;
		}

		switch(_TamaID)
		{
		case 0:
			return "虹色青春玉";
		case 1:
			return "熱血の青春玉";
		case 2:
			return "青空の青春玉";
		case 3:
			return "若葉の青春玉";
		case 4:
			return "大地の青春玉";
		case 5:
			return "夜明けの青春玉";
		case 6:
			return "夕日の青春玉";
		case 7:
			return "涙の青春玉";
		case 8:
			return "プチ青春玉";
		}
		return null;

	}
	
	private void mn_004_comm()
	{
		// The request takes one-based kind IDs, so kind 0 is sent as 1; this string-named overload
		// of StartCoroutine passes the single argument to Tamachange.
		StartCoroutine("Tamachange",(_TamaID+1));
	}
	
	private void mn_004_min()
	{
		DebugTamaNum = 0;
	}
	private void mn_004_max()
	{
		DebugTamaNum = 9999;
	}
	private string mn_004_now(Rect R)
	{
		return _TamaID < _TAMA.Count ? _TAMA[_TamaID] : null;
	}
	
	// テンプレート
	private string mn_002_LR(Rect R)
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72 * Screen.width / 800;
		
		CR.x -= width + width / 4.0f;
		CR.width = width;
		if(button(CR, "<"))
		{
			DebugCoinNum--;
		}
		CR.x -= width + width / 4.0f;
		if(button(CR, "<<"))
		{
			DebugCoinNum -= 10;
		}
		DR.x += R.width + width / 4.0f;
		DR.width = width;
		if(button(DR, ">"))
		{
			DebugCoinNum++;
		}
		DR.x += width + width / 4.0f;
		if(button(DR, ">>"))
		{
			DebugCoinNum += 10;
		}
		
		// Clamping after the steps means "<<" pressed at 5 lands on 0, not -5. The gold and tama
		// editors differ only in their upper limits, 9999999 and 9999.
		if(DebugCoinNum < 0)
		{
			DebugCoinNum = 0;
		}
		if(DebugCoinNum > 999999)
		{
			DebugCoinNum = 999999;
		}
		
		return "無料宝石所持数　" + DebugCoinNum;
	}
	
	private string mn_003_LR(Rect R)
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72 * Screen.width / 800;
		
		CR.x -= width + width / 4.0f;
		CR.width = width;
		if(button(CR, "<"))
		{
			DebugGoldNum--;
		}
		CR.x -= width + width / 4.0f;
		if(button(CR, "<<"))
		{
			DebugGoldNum -= 10;
		}
		DR.x += R.width + width / 4.0f;
		DR.width = width;
		if(button(DR, ">"))
		{
			DebugGoldNum++;
		}
		DR.x += width + width / 4.0f;
		if(button(DR, ">>"))
		{
			DebugGoldNum += 10;
		}
		
		if(DebugGoldNum < 0)
		{
			DebugGoldNum = 0;
		}
		if(DebugGoldNum > 9999999)
		{
			DebugGoldNum = 9999999;
		}
		
		return "ゴールド所持数　" + DebugGoldNum;
	}
	
	private string mn_004_LR(Rect R)
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72 * Screen.width / 800;
		
		CR.x -= width + width / 4.0f;
		CR.width = width;
		if(button(CR, "<"))
		{
			DebugTamaNum--;
		}
		CR.x -= width + width / 4.0f;
		if(button(CR, "<<"))
		{
			DebugTamaNum -= 10;
		}
		DR.x += R.width + width / 4.0f;
		DR.width = width;
		if(button(DR, ">"))
		{
			DebugTamaNum++;
		}
		DR.x += width + width / 4.0f;
		if(button(DR, ">>"))
		{
			DebugTamaNum += 10;
		}
		
		if(DebugTamaNum < 0)
		{
			DebugTamaNum = 0;
		}
		if(DebugTamaNum > 9999)
		{
			DebugTamaNum = 9999;
		}
		
		return "所持数　" + DebugTamaNum;
	}

	private void _update_coin()
	{
		// Reads the response of the request that Coinchange has just completed, before Coinchange
		// releases it.
		NWDebugCoin _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugCoin>();
		_COIN = "現在の所持数　" + _NW.GetRespons.SeishunCoinFree;
	}

	private void _update_gold()
	{
		NWDebugGold _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugGold>();
		_GOLD = "現在の所持数　" + _NW.GetRespons.GoldNum;
	}

	private void _update_tama()
	{
		NWDebugTama _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugTama>();
		// Updates only the current kind's slot, and only if GetNum created that slot.
		if (_TamaID < _TAMA.Count) _TAMA[_TamaID] = "現在の所持数　" + _NW.GetRespons.TamaNum;
	}
#endregion

	public override void onStart()
	{
		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
		
		StartCoroutine(GetNum());
	}
	
	public override void onUpdate()
	{
		switch(m_stat)
		{
		case 0:
			// The menu is built on the first update without waiting for GetNum, so the display
			// strings may not be filled yet.
			mn_000();
			m_stat++;
			break;
		case 1:
			m_stat++;
			break;
		case 2:
			break;
		}
	}
	
	public override bool onSceneChange(string scenename)
	{
		if(scenename==null)
			return false;
		if(scenename.Equals(string.Empty))
			return false;
		
		switch(scenename)
		{
		// GameHome is entered with a black fade; any other scene switches immediately.
		case "GameHome":
			SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_Black();
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut(scenename, 0.3f);
			return true;
		default:
			SingletonMonoBehaviour<SceneManager>.Instance.NextScene(scenename);
			return true;
		}
	}

	private IEnumerator GetNum()
	{
		NWUserDataHome user = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		// Connects with empty strings where DebugMenuGame passes the Facebook ID and token.
		user.Connect("","");
		while(!user.isDone())
		{
			yield return 0;
			continue;
		}
		_COIN = "現在の所持数　" + user.GetRespons.seishun_coin;
		_GOLD = "現在の所持数　" + user.GetRespons.gold;
		// Cleared before refilling, so a revisit does not append duplicate entries.
		_TAMA.Clear();
		for(int i = 0 ; i < user.GetRespons.tama_record.Count ; ++i)
		{
			_TAMA.Add("現在の所持数　" + user.GetRespons.tama_record[i].tama_num);
		}
		
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
	}

	private IEnumerator Coinchange()
	{
		NWDebugCoin _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugCoin>();
		_NW.Connect(DebugCoinNum);
		while(!_NW.isDone())
		{
			yield return 0;
		}
		_update_coin();
		// Released only after _update_coin has read the response, the same order as in Goldchange
		// and Tamachange.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDebugCoin>();
	}
	
	private IEnumerator Goldchange()
	{
		NWDebugGold _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugGold>();
		_NW.Connect(DebugGoldNum);
		while(!_NW.isDone())
		{
			yield return 0;
		}
		_update_gold();
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDebugGold>();
	}
	
	private IEnumerator Tamachange(int _id)
	{
		NWDebugTama _NW = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDebugTama>();
		_NW.Connect(_id, DebugTamaNum);
		while(!_NW.isDone())
		{
			yield return 0;
		}
		_update_tama();
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDebugTama>();
	}
}
