/*
 * Base for share targets: it defines the event categories and the defaults that subclasses
 * override. Share does nothing and returns true, and the description is empty. GetSharePictureURL
 * is used by every target.
 */
using UnityEngine;

public class ShareBase : MonoBehaviour
{
	public enum Category
	{
		ROULETTE		= 0,
		COLLECTION		= 1,
		GACHA			= 2,
		SCORE			= 3,
		KOKOORE			= 4,
		RANKING			= 5,
		ONEDARI			= 6,
	}

	public virtual bool Share(string _caption, string _description, string _pictureUrl = "")
	{
		return true;	
	}

	public virtual string GetShareDescription( Category _category, string arg_01 = "", string arg_02 = "")
	{	//ルーレットならルーレットで「品物」GET!
		return string.Empty;
	}

	public virtual string GetShareCaption()
	{
		return "みんなもチャレンジしてみてね！https://www.facebook.com/examplegamepage";
	}

	public virtual string GetSharePictureURL(Category _category, int arg_01 = 0)
	{
		string pictureUrl = NetWorkURL.GetURLBaseImage();
		switch(_category)
		{
		case Category.COLLECTION:
			// For COLLECTION and ONEDARI, arg_01 picks the collection sprite whose name forms the
			// image file; other categories use one fixed image.
			pictureUrl = NetWorkURL.GetURLBaseImage() + GHData.Doc.CollectionSpriteName( arg_01) + ".png";
			break;
		case Category.ONEDARI:
			pictureUrl = NetWorkURL.GetURLBaseImage() + GHData.Doc.CollectionSpriteName( arg_01) + ".png";
			break;
		default:
			pictureUrl = NetWorkURL.GetURLBaseImage() + "share_001.png";
			break;
		}

		return pictureUrl;
	}
}
