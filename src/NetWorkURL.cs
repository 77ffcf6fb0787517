/*
 * Centralizes the server addresses the app uses and builds derived paths from them. The DEV and
 * STG checks both return false, so IsMasterServer returns true. Notice info paths add a platform
 * folder: smartpass when the app runs on the au Market and android otherwise, giving the notice
 * base followed by info/smartpass/, for example.
 */
using UnityEngine;

public class NetWorkURL 
{
	// サーバーが変わったらここを変更する.
	static readonly string URLBase = "http://app.game.example/";		// サーバのURL

	// URL情報.
	static readonly string URLWebSite = "http://web.game.example/";
	static readonly string URLNotice = "http://notice.game.example/";
	
	// アプリからのアクセスURL.
	public static string GetURLBase()
	{
		return URLBase;
	}
	
	// 画像アクセスURL.
	public static string GetURLBaseImage()
	{
		return URLBase + "img/";
	}
	
	// サーバーの状態
	public static bool IsDEVServer()
	{
		return false;
	}
	
	public static bool IsSTGServer()
	{
		return false;
	}
	
	public static bool IsMasterServer()
	{
		if(IsDEVServer()){
			return false;
		}
		if(IsSTGServer()){
			return false;
		}
		return true;
	}
	
	// Web.
	public static string GetURLWebSite()
	{
		return URLWebSite;
	}
	
	public static string GetURLOfficialSite()
	{
		return "http://www.game.example/";
	}
	
	public static string GetPlatformFolder()
	{
		if( AppData.Doc.IsAuMarket() == false ){
			return "android";
		}else{
			return "smartpass";
		}
	}

	// Notice.
	public static string GetURLNotice()
	{
		return URLNotice;
	}

	public static string GetURLNoticeInfo()
	{
		return URLNotice + "info/" + GetPlatformFolder() + "/"; 

	}

	public static string GetURLNoticeAgreement()
	{
		return URLNotice + "agreement/";

	}

	public static string GetURLMaintenance()
	{
		// The maintenance status API sits under api/ on the notice host, not on the app host.
		return URLNotice + "api/";
	}
	public static string GetURLAuSmartPassPolicy(){
		return "http://img.au-market.com/mapi/policy/YOUR_APP_ID";
	}
}
