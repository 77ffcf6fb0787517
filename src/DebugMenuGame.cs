/*
 * Builds a debug menu page for picking a map, setting a companion count, and starting or resuming
 * a game. onStart launches DebugMenuStartSeq. That coroutine fetches the home user data from the
 * server and settles any unfinished area game as a game over. It then reloads three TSV tables,
 * passing AppData.Doc.DebugModeLocalData to each Add, and finally sets m_DebugMenuStartSeqSync.
 * onUpdate waits on that flag before building the menu once, so gameLR never reads an unloaded map
 * table. Choosing the game entry goes through onSceneChange to GameStartNew, which writes a new
 * save and then fades into GameMain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DebugMenuGame : DebugMenuBase
{
	private static TextUtility.ID s_textid;


	//-------------------------------
	// ローカルバージョン対応
	private TsvGameMapData m_TsvGameMapData = null;
	/// <summary>
	/// Becomes true only on the last step of DebugMenuStartSeq, and onUpdate stays in state 0 until
	/// it does.
	/// </summary>
	private bool m_DebugMenuStartSeqSync = false;

	/// <summary>
	/// Static, so the chosen map survives leaving and re-entering this page; gameLR wraps it into
	/// the range of MapEntryList, and onSceneChange reads it to pick the map code.
	/// </summary>
	private static System.Int32 s_index = 0;
	//-------------------------------

#region Submenu

	private void	mn_004( )
	{
		GameSaveData _gamesavedata = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		
		// gameLR supplies the first entry's live label, and selecting that entry sends "GameMain"
		// to onSceneChange; the all-null rows are spacers.
		menu _mm = newmenu();
		
		_mm.add( "ゲーム[map_001]", "GameMain", gameLR, null );
		_mm.add( "仲間の数", null, mn_004_LR, null );
		_mm.add(null, null, null, null);
		
		// The resume entry appears only when the saved GameState is nonzero; it goes to GameMain
		// through mn_004_0 without writing a new save.
		if(_gamesavedata.GameState!=0)
		{
			_mm.add( "ゲーム再開", null, null, mn_004_0 );
		}
		_mm.add(null, null, null, null);
		
		_mm.add( "１つ前に戻る", "DebugMenu", null, null );
	}
#endregion
	
	public override void onStart()
	{
		//-------------------------------
		// ローカルバージョン対応
		// Starseqの中に移動しないと、自己書き換えによりDEBUGMENU がDebugMenuGameと共有できない
		m_TsvGameMapData = null;

		// Loading spans many frames as a coroutine, and onUpdate polls m_DebugMenuStartSeqSync to
		// learn when it has finished.
		StartCoroutine(DebugMenuStartSeq());
		//-------------------------------
	}
	
	public override void onUpdate()
	{
		// State 0 waits for the start sequence, state 1 builds the menu exactly once, and state 2
		// idles.
		switch(m_stat)
		{
		case 0:
			if(!m_DebugMenuStartSeqSync)
			{
				break;
			}
			m_stat++;
			break;
		case 1:
			mn_004();
			m_stat++;
			break;
		case 2:
			break;
		}
	}

	//-------------------------------
	// ローカルバージョン対応
	/////////////////////////////////////////////////////////////////
	private IEnumerator DebugMenuStartSeq()
	{
		// Cleared first so onUpdate cannot build the menu while this run is still loading.
		m_DebugMenuStartSeqSync = false;

		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(true);

		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		
		// Facebook-linked accounts connect with the Facebook user ID and access token, each
		// replaced by an empty string when null; other accounts send two empty strings.
		if(AppData.Doc.IsFbLink())
		{
			string fb_ac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			string token = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
			if(fb_ac==null){fb_ac=string.Empty;}
			if(token==null){token=string.Empty;}
			nwUserDataHome.Connect( fb_ac, token );
		}
		else
		{
			nwUserDataHome.Connect( string.Empty, string.Empty );
		}
		
		// Yields one frame at a time until the request completes, whether it succeeds or fails.
		while(!nwUserDataHome.isDone())
		{
			yield return 0;
			continue;
		}
		
		// エリア移動イベントゲーム途中かの確認
		if( !nwUserDataHome.isError() &&
		    !nwUserDataHome.GetRespons.goto_area_flag.Equals("0") )
		{
			DebugCommon.LogWarning("ゲーム途中ですが、ゲームオーバーとして扱います。");
			
			NWGameResult nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameResult>();
			nw.Connect(0, 0, SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID, SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID,
						0, 0, 0,
						new uint[0] {}, 0, 0, new System.Int32[9], 0);
			
			while(!nw.isDone())
			{
				yield return 0;
				continue;
			}
			
			// Only a successful report clears the local save and waits for it to be written; the
			// request object is released either way.
			if(!nw.isError())
			{
				DebugCommon.Log("GameSave saving...");
				
				SingletonMonoBehaviour<GameSave>.Instance.GetData.Clear();
				SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
				yield return 0;
				while(!SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave)
				{
					yield return 0;
					continue;
				}
				
				DebugCommon.Log("GameSave save done!");
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameResult>();
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		
		// Drops cached copies of the three tables and re-adds them with DebugModeLocalData, so
		// each start of this page reloads them under the current flag.
		SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvGameMapData>();
		SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblMapque>();
		SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblRandomCharacter>();
		SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvGameMapData>(AppData.Doc.DebugModeLocalData);
		SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblMapque>(AppData.Doc.DebugModeLocalData);
		SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblRandomCharacter>(AppData.Doc.DebugModeLocalData);
		
		SingletonMonoBehaviour<TsvManager>.Instance.RequestGame();
		// Loops until GetCntNotLoad reports no tables left to load.
		while(SingletonMonoBehaviour<TsvManager>.Instance.GetCntNotLoad()>0)
		{
			yield return 0;
			continue;
		}
		
		// SetupMapEntryList fills MapEntryList, which gameLR, onSceneChange and mn_004_TsvPrint
		// index.
		m_TsvGameMapData = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>(false);
		m_TsvGameMapData.SetupMapEntryList();
		
		// マネージャ準備
		SingletonMonoBehaviour<AvatarManager>.Instance.PrepareHome();
		
		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
		
		// Setting the flag last lets onUpdate build the menu.
		m_DebugMenuStartSeqSync = true;
		
		yield break;
	}
	
	public override bool onSceneChange(string scenename)
	{
		if(scenename==null)
			return false;
		if(scenename.Equals(string.Empty))
			return false;

		// Fallback used only when s_index is negative; otherwise the selected entry's code is
		// used.
		string _MapCode = "map_0001_01";
		if(s_index>=0)
		{
			_MapCode = m_TsvGameMapData.MapEntryList[s_index].MapCode;
		}

		// GameMain starts a fresh game on the selected map; any other scene name unloads the map
		// table and switches scenes directly.
		switch(scenename)
		{
		case "GameMain":
			StartCoroutine(GameStartNew(_MapCode));
			return true;
		default:
			SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvGameMapData>();
			m_TsvGameMapData = null;


			SingletonMonoBehaviour<SceneManager>.Instance.NextScene(scenename);
			return true;
		}
	}

	private IEnumerator GameStartNew (String _MapCode) {

		// Splits the code on underscores, so "map_0001_01" gives tokens "map", "0001" and "01",
		// and GetInt receives "0001" as the area and "01" as the stage.
		String[] _Token = _MapCode.Split(new char[]{'_'});
		int _AreaID = StringConvert.GetInt(_Token[1],0);
		int _StageID = StringConvert.GetInt(_Token[2],0);

		GameSaveData _GameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		_GameSaveData.SetupNewGame (_AreaID,_StageID,1,0,0);
		// The new save is requested and confirmed before any table is unloaded or the scene
		// changes.
		SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
		yield return 0;
		while(!SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave)
		{
			yield return 0;
			continue;
		}
		
		// Unloads the same five tables as mn_004_0 before fading to GameMain.
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvGameMapData>();

		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblMapque>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblPlacement>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblCharacter>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblRandomCharacter>();
		
		SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_Black();
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain", 0.3f);
	}

	/// <summary>
	/// Draws step buttons beside the label rect R, applies any press to s_index, and returns the
	/// label for the selected map.
	/// </summary>
	private string gameLR( Rect R )
	{
		if(m_TsvGameMapData==null)
			return string.Empty;
		
		//==============================
		
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		// The multiply and divide are integer arithmetic done before the float conversion: at 1080
		// pixels wide, 51840/800 gives 64, not 64.8.
		float width = 48*Screen.width/800;
		
		// Left buttons step outward from R's left edge, each one width wide with a width/3.5 gap:
		// "<" sits nearest, then "<<", then "<<<".
		CR.x -= width + width/3.5f;
		CR.width = width;
		if(button(CR, "<")){ s_index--; }
		CR.x -= width + width/3.5f;
		if(button(CR, "<<")){ s_index-=5;}
		CR.x -= width + width/3.5f;
		if(button(CR, "<<<")){ s_index-=50;}
		DR.x += R.width + width/4.0f;
		DR.width = width;
		if(button(DR, ">")){ s_index++; }
		DR.x += width + width/3.5f;
		if(button(DR, ">>")){ s_index+=5; }
		DR.x += width + width/3.5f;
		if(button(DR, ">>>")){ s_index+=50; }
		
		// Out-of-range values wrap rather than clamp. From index 10, a -50 step gives -40, which
		// becomes Count-1; with 30 entries, 25+50 = 75 becomes 0.
		if(s_index<0){	s_index=m_TsvGameMapData.MapEntryList.Count-1;	}
		if(s_index>=m_TsvGameMapData.MapEntryList.Count){ s_index=0;	}
		
		return "ゲーム　" + m_TsvGameMapData.MapEntryList[s_index].MapCode;
	}

	/// <summary>
	/// Steps DebugModeNakamaNum by 1 or 5 and clamps it to 0..99 instead of wrapping; the button
	/// width uses the same integer division as gameLR.
	/// </summary>
	private string mn_004_LR( Rect R )
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72*Screen.width/800;
		
		CR.x -= width + width/4.0f;
		CR.width = width;
		if(button(CR, "<")){ AppData.Doc.DebugModeNakamaNum--; }
		CR.x -= width + width/4.0f;
		if(button(CR, "<<")){ AppData.Doc.DebugModeNakamaNum-=5;}
		DR.x += R.width + width/4.0f;
		DR.width = width;
		if(button(DR, ">")){ AppData.Doc.DebugModeNakamaNum++; }
		DR.x += width + width/4.0f;
		if(button(DR, ">>")){ AppData.Doc.DebugModeNakamaNum+=5; }
		
		if(AppData.Doc.DebugModeNakamaNum<0){	AppData.Doc.DebugModeNakamaNum=0;	}
		if(AppData.Doc.DebugModeNakamaNum>99){ AppData.Doc.DebugModeNakamaNum=99;	}
		
		return "仲間の数　" + AppData.Doc.DebugModeNakamaNum;
	}

	/// <summary>
	/// Either button flips DebugModeLocalData, which DebugMenuStartSeq reads when it re-adds the
	/// tables.
	/// </summary>
	private string mn_004_LocalData_LR( Rect R )
	{
		Rect CR;
		Rect DR;
		
		CR = R;
		DR = R;
		
		float width = 72*Screen.width/800;
		
		CR.x -= width + width/4.0f;
		CR.width = width;
		if(button(CR, "<")){ AppData.Doc.DebugModeLocalData=!AppData.Doc.DebugModeLocalData; }
		DR.x += R.width + width/4.0f;
		DR.width = width;
		if(button(DR, ">")){ AppData.Doc.DebugModeLocalData=!AppData.Doc.DebugModeLocalData; }
		
		if(AppData.Doc.DebugModeLocalData)
			return "ローカル参照";
		else
			return "サーバー参照";
	}

	/// <summary>
	/// Resumes the saved game: unlike GameStartNew it leaves the save untouched, unloading tables
	/// before fading to GameMain.
	/// </summary>
	private void mn_004_0()
	{
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvGameMapData>();

		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblMapque>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblPlacement>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblCharacter>();
		SingletonMonoBehaviour<TsvManager>.	Instance.RemoveOne <TsvTblRandomCharacter>();
		
		SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_Black();
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain", 0.3f);
	}
	
	private void mn_004_1()
	{
		// Sends onUpdate back to state 0. m_DebugMenuStartSeqSync is still true, so the menu is
		// rebuilt over the next two updates.
		m_stat=0;
	}
	
	/// <summary>
	/// Logs a line for each map with a running per-area total, the count of coin cells in its rows,
	/// and the summed Num of its random characters.
	/// </summary>
	private void mn_004_TsvPrint()
	{
		TsvTblRandomCharacter _TsvTblRandomCharacter = SingletonMonoBehaviour <TsvManager>.Instance.GetTsv <TsvTblRandomCharacter, TsvRecRandomCharacter>(false);
		TsvTblMapque _TsvTblMapque = SingletonMonoBehaviour <TsvManager>.Instance.GetTsv <TsvTblMapque, TsvRecMapque>(false);

		string _cr = string.Empty;
		
		int _sum = 0;
		string _sum_area = string.Empty;
		for(int i=0; i<m_TsvGameMapData.MapEntryList.Count ; i++)
		{
			TsvGameMapData.MapEntry _me = m_TsvGameMapData.MapEntryList[i];
			// Codes shorter than 11 characters are skipped, which guarantees Substring(4, 4)
			// exists; for "map_0001_01" the area key is "0001".
			if(_me.MapCode.Length<11)
				continue;
			
			string _area = _me.MapCode.Substring(4, 4);
			// The total resets whenever the area differs from the previous entry, so it
			// accumulates only across consecutive maps of one area.
			if(!_sum_area.Equals(_area))
			{ 
				_sum = 0;
			}
			_sum_area = _area;
			
			TsvRecMapque _TsvRecMapque = _TsvTblMapque.Find(_me.MapCode);
			
			int _coin = 0;
			// Scans rows strictly between TopRowIndex and EndRowIndex and counts cells that begin
			// with "C_".
			for(int j=_me.TopRowIndex+1; j<_me.EndRowIndex ; j++)
			{
				TsvGameMapDataRecord _GameMapDataRecord = m_TsvGameMapData.m_data[j];
				for(int k = 0 ; k < _GameMapDataRecord.m_Cells.Length ; k++)
				{
					string _cell = _GameMapDataRecord.m_Cells[k];
					if(_cell==null) continue;
					if(_cell.Length<2) continue;
					if(!_cell.Substring(0,2).Equals("C_")) continue;
					// コイン文字が出現していた場合
					_coin ++;
				}
			}

			int _notbonus = 0;
			TsvRecRandomCharacter _TsvRecRandomCharacter = _TsvTblRandomCharacter.Find(_TsvRecMapque.RandomID);
			
			for(int j=0; j<_TsvRecRandomCharacter.Chara.Length ; j++)
			{
				if(_TsvRecRandomCharacter.Chara[j]==null) continue;
				_notbonus += _TsvRecRandomCharacter.Chara[j].Num;
			}

			// Each map adds its coins, its character Num total and a fixed 5: 12 coins and 3
			// characters raise the area total by 20.
			_sum += _coin + _notbonus + 5;
			
			_cr = _cr + _me.MapCode + ":total=" + _sum + " (" + _coin + ", " + _notbonus + ")\n";
		}
		
		DebugCommon.Log(_cr);
	}
}
