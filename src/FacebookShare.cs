/*
 * Posts game events to Facebook through the FacebookManager singleton and builds the share texts.
 * Share refuses when not logged in; otherwise it forwards caption, description and picture URL to
 * ReqFeed, after which isRequest is polled for completion.
 */
using UnityEngine;

public class FacebookShare : ShareBase
{
	public void Login()
	{	//ログイン済みでなければログイン
		// Starts a login only when none is active; otherwise it just logs.
		if(!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{	DebugCommon.Log("ログインされていない");
			SingletonMonoBehaviour<FacebookManager>.Instance.Login();
		}
		else
		{	DebugCommon.Log("ログイン済み");
		}
	}

	public bool isLogin()
	{	//ログイン済みか
		if(!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{	DebugCommon.Log("ログインされていない");
			return false;
		}
		else
		{	DebugCommon.Log("ログイン済み");
			return true;
		}
	}

	public override bool Share(string _caption, string _description, string _pictureUrl = "")
	{	//送信失敗
		// Returns false before any request is made, so Login has to succeed first.
		if(!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())	{	return false;	}
		
		bool share = SingletonMonoBehaviour<FacebookManager>.Instance.ReqFeed(_caption,_description,_pictureUrl);

		if(!share)
		{	DebugCommon.Log("リクエストの送信失敗");	}
		else
		{	DebugCommon.Log("リクエストの送信成功");	}

		return share;
	}

	public bool isRequest()
	{	//リクエスト終わった
		// FeedState 2 means the post succeeded. State 4 is logged as an error and still returns
		// false, the same as pending.
		if(SingletonMonoBehaviour<FacebookManager>.Instance.FeedState == 2){		return true;	}
		if(SingletonMonoBehaviour<FacebookManager>.Instance.FeedState == 4){	DebugCommon.LogError("FEED_STATE_ERROR:リクエストエラー");	}

		return false;
	}

	public override string GetShareDescription(Category _category, string arg_01 = "", string arg_02 = "")
	{
		string description = string.Empty;

		string fbName = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserName();
		// The player's name is prefixed only when FacebookManager returns a non-empty one. A
		// category with no case below leaves just that prefix, or an empty string.
		if(fbName != string.Empty){ description = fbName + "さんが";}

		switch(_category)
		{
		case Category.ROULETTE:
			description += "デイリールーレットで" + arg_01 + "をGETしました！";
			break;
		case Category.COLLECTION:
			// For COLLECTION, arg_01 is the giver's name and arg_02 the item.
			description += arg_01 + "さんからコレクション「" + arg_02 + "」をもらいました！";
			break;
		case Category.GACHA:
			description += "コレクションガチャで「" + arg_01 + "」を手に入れたよ！";
			break;
		case Category.SCORE:
			description += arg_01 + "で" + arg_02 + "点を達成したよ！";
			break;
		case Category.KOKOORE:
			description += arg_01 + "さんの犠牲によってピンチを乗り越えたよ！" + arg_01 + "さん曰く「ココはオレに任せろ！」だって！";
			break;
		case Category.RANKING:
			description += "ステージ" + arg_01 + "でランキングのトップに躍り出たよ！";
			break;
		case Category.ONEDARI:
			description += "コレクションアイテム「" + arg_01 + "」を欲しがってるよ！";
			break;
		}

		return description;
	}

	public override string GetShareCaption()
	{
		return "みんなもチャレンジしてみてね！https://www.facebook.com/examplegamepage";
	}
}
