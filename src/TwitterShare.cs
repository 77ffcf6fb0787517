/*
 * Shares to Twitter by opening the browser on the tweet compose address, and builds the tweet body
 * for each share category.
 */
using UnityEngine;

public class TwitterShare : ShareBase {
	public TwitterShare(){
	}

	public override bool Share(string _caption, string _description, string _pictureUrl = "")
	{
		// The challenge counter is bumped before the browser opens. The tweet text is the
		// description, a space, then the caption, with each query value URL-escaped. True is
		// returned without knowing whether anything was posted.
		AppSave.Doc.SetTotalChallenge (AppSave.ChallengeType.TWITTER);

		//ツイートURL
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(_description + " " + _caption) + "&hashtags=" + WWW.EscapeURL("青春EXP") + "&url=" + WWW.EscapeURL("http://game-site.example/"));
		return true;
	}

	//ツイート文を作成 
	public override string GetShareDescription(Category _category , string arg_01 = "" , string arg_02 = "" )
	{
		string text = string.Empty;

		// Arguments fill each category's slots: COLLECTION uses arg_02, SCORE uses both, and
		// KOKOORE uses arg_01 twice. Unlisted categories return an empty string.
		switch (_category) {
		case ShareBase.Category.ROULETTE: {			//ルーレットで獲得した時メッセージ
			text += "デイリールーレットで" + arg_01 + "をGETしたよ！";
		} break;
		case ShareBase.Category.COLLECTION: {		//コレクションアイテム獲得時メッセージ
			text += "コレクション「" + arg_02 + "」をもらいました！";
		} break;
		case ShareBase.Category.GACHA: {			//ガチャで獲得した時メッセージ
			text += "コレクションガチャで「" + arg_01 + "」を手に入れたよ！";
		} break;
		case ShareBase.Category.SCORE: {			//スコア
			text += arg_01 + "で" + arg_02 + "点を達成したよ！";
		} break;
		case ShareBase.Category.KOKOORE: {			//特定状況でのツイートタイプ＋⑨＋先輩
			text += arg_01 + "さんの犠牲によってピンチを乗り越えたよ！" + arg_01 + "さん曰く「ココはオレに任せろ！」だって！";
		} break;
		case ShareBase.Category.RANKING: {			//ランキング（何位かを指定→はコードで対応）
			text += "ステージ" + arg_01 + "でランキングのトップに躍り出たよ！";
		} break;
		case ShareBase.Category.ONEDARI: {			//ワンダリ
			text += "コレクションアイテム「" + arg_01 + "」が欲しい！";
		} break;
		}

		return text;
	}

	public override string GetShareCaption()
	{
		return  "みんなもチャレンジしてみてね！";
	}

}
