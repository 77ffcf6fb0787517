/*
 * Shares to LINE by opening its message URL. The texts match FacebookShare's except that there is
 * no player-name prefix.
 */
using UnityEngine;

public class LineShare : ShareBase
{
	public override bool Share(string _caption, string _description, string _pictureUrl = "")
	{
		// Records the LINE challenge before opening the URL; SetTotalChallenge saves it at once.
		AppSave.Doc.SetTotalChallenge(AppSave.ChallengeType.LINE);
		// Description and caption are joined with a space and URL-escaped as UTF-8. The picture
		// URL is ignored, and the result is always true.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(_description + " " + _caption, System.Text.Encoding.UTF8));
		return true;
	}

	public override string GetShareDescription(Category _category, string arg_01 = "", string arg_02 = "")
	{
		string description = string.Empty;
		
		switch(_category)
		{
		case Category.ROULETTE:
			description += "デイリールーレットで" + arg_01 + "をGETしたよ！";
			break;
		case Category.COLLECTION:
			description += "コレクション「" + arg_02 + "」をもらいました！";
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
			description += "コレクションアイテム「" + arg_01 + "」が欲しい！";
			break;
		}
		
		return description;
	}
	
	public override string GetShareCaption()
	{
		return "みんなもチャレンジしてみてね！http://game.example/";
	}
}
