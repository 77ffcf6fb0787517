/*
 * Root debug menu whose entries load a scene, open a submenu or show a value. The first onUpdate
 * only advances m_stat, and the second builds the root menu. A popup viewer steps a static text id
 * with arrow buttons and re-shows the system popup, choosing retry, yes/no or plain buttons by id;
 * an info submenu lists device, user and version data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMenu :DebugMenuBase
{
	/// <summary>
	/// Static, so the chosen id is shared by every instance of this class.
	/// </summary>
	private static TextUtility.ID s_textid;
	private static Dictionary<string, int> wb;

	public DebugMenu()
	{
	}

	void mn_000()
	{
		menu m=newmenu();
		m.add("タイトル画面","GameTitle",null,null);
		m.add(null,null,null,null);
		m.add("パラメータ変更","DebugParameter",null,null);
		m.add("テスト",null,null,mn_003);
		m.add("セーブデータ操作","debugsave",null,null);
		m.add("アバターテスト","debugavatar",null,null);
		// Empty caption with userID as lr, so the button shows the user id; it has neither scene
		// nor submenu, so pressing it only plays the click sound.
		m.add(string.Empty, null, userID, null);
	}

	void mn_001()
	{
		menu m=newmenu();
		m.add("ビュワー/システムpop",null,null,mn_002);
		m.add(null,null,null,null);
		m.add("１つ前に戻る",null,null,mn_000);
	}

	void mn_002()
	{
		menu m=newmenu();
		m.add("textid name",null,popLR,mn_002_0);
		m.add("１つ前に戻る",null,null,mn_002_1);
	}

	void mn_002_0()
	{
		// Closes any open popup first so each call leaves only the one for the current id.
		SingletonMonoBehaviour<SysPopManager>.Instance.Close();
		switch( s_textid )
		{
			case TextUtility.ID.NETWORK_ERROR:
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetry( s_textid, string.Empty );
				break;
			case TextUtility.ID.FB_UNLINK_CONFIRM:			// FB連携解除確認
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( s_textid, string.Empty );
				break;
			case TextUtility.ID.ALML_DISABLED_AUIDSETTING:	// auID決済設定をしていない旨通知（アプリ起動時）
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( s_textid, string.Empty );
				break;
			case TextUtility.ID.MESSAGEBOX_NOTBEEN_FBLINK:	// ミションクリア報酬受け取り(未Facebook連携)
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( s_textid, string.Empty );
				break;
			case TextUtility.ID.TICKET_JEWEL_NONE:			// チケット使用時に資金不足
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( s_textid, string.Empty );
				break;
			case TextUtility.ID.ITEMBUY_JEWEL_NONE:			// チケット購入時に資金不足
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( s_textid, string.Empty );
				break;
			default:
				SingletonMonoBehaviour<SysPopManager>.Instance.Show( s_textid, string.Empty );
				break;
		}
	}

	void mn_002_1()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.Close();
		mn_001();
	}

	/// <summary>
	/// Runs every GUI pass. Stepping below 0 jumps to ALML_OVER_CREDIT_LIMIT, and reaching 135 or
	/// more jumps to APP_DATA_ERROR; any change re-shows the popup. The label is the number, a
	/// colon and the enum name.
	/// </summary>
	string popLR(Rect R)
	{
		Rect Rl=R;
		Rect Rr=R;
		TextUtility.ID org;
		
		org = s_textid;
		float wh = 72 * Screen.width / 800;
		Rl.x-=(wh+wh/4);
		Rl.width=wh;
		if (button(Rl,"<")) 
		{
			s_textid--;
		}
		Rr.x+=(R.width+wh/4);
		Rr.width=wh;
		if (button(Rr,">")) 
		{
			s_textid++;
		}
		if ((int)s_textid < 0)
		{
			s_textid = TextUtility.ID.ALML_OVER_CREDIT_LIMIT;
		}
		if ((int)s_textid >= 135)
		{
			s_textid = TextUtility.ID.APP_DATA_ERROR;
		}

		if (s_textid != org)
		{
			// textidが変わって居たら、popリセット
			mn_002_0();
		}

		return string.Empty+((int)s_textid)+":"+((TextUtility.ID)s_textid);
	}

	void mn_003()
	{
		menu m=newmenu();
		m.add("通信テスト","comm",null,null);
		m.add("Facebookテスト","FacebookTest",null,null);
		m.add("LobiRecテスト","LobiRecTest",null,null);
		m.add("Purchaseテスト","PurchaseTest",null,null);
		m.add("Purchase(Au)テスト","PurchaseAuTest",null,null);
		m.add("WebViewテスト","WebViewTest",null,null);
		m.add("au Smartpassテスト","auMarketTest",null,null);
		m.add("Fiveテスト","AdFiveTest",null,null);
		m.add("お問い合わせ情報",null,null,mn_003_0);
		m.add("GPGSテスト","DebugGPGS",null,null);
		m.add(null,null,null,null);
		m.add("１つ前に戻る",null,null,mn_000);
	}

	void mn_003_0()
	{
		menu m=newmenu();
		string s;

		s = "デバイス：" + AppData.Doc.GetInfoDevice();
		// An empty scene name, unlike null, keeps "(工事中)" off the label, and pressing the line
		// does nothing because onSceneChange rejects empty names.
		m.add(s, string.Empty, null, null);

		s = "ユーザー：" + AppData.Doc.GetInfoUserID();
		m.add(s, string.Empty, null, null);

		s = "App Ver ：" + AppData.Doc.GetInfoAppVer();
		m.add(s, string.Empty, null, null);

		s = "OS Ver  ：" + AppData.Doc.GetInfoOsVer();
		m.add(s, string.Empty, null, null);

		m.add(null,null,null,null);

		m.add("１つ前に戻る",null,null,mn_003);
	}

	// Use this for initialization
	public override void onStart()
	{
		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
	}

	// Update is called once per frame
	public override void onUpdate()
	{
		switch (m_stat)
		{
			case 0:
				m_stat ++;
				break;
			case 1:
				mn_000();
				m_stat ++;
				break;

			case 2:
				break;
		}
	}

	/// <summary>
	/// Returns false for null or empty names so the base tries the submenu instead. GameHome sets a
	/// black fade colour and passes 0.3 to NextSceneFadeOut; any other scene loads through
	/// NextScene directly.
	/// </summary>
	public override bool onSceneChange(string scenename)
	{
		if (scenename == null) return false;
		if (scenename.Equals (string.Empty)) return false;
		switch( scenename )
		{
			case "GameHome":
				SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_Black();
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut(scenename, 0.3f);
				break;
			default:
				SingletonMonoBehaviour<SceneManager>.Instance.NextScene(scenename);
				break;
		}
		return true;
	}

	string userID(Rect R)
	{
		return AppData.Doc.GetInfoUserID();
	}
}
