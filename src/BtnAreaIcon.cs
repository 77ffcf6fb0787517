/*
 * Drives one area button on a world map. Awake caches the child labels, the reward sprite, five
 * star sprites and the continue marker. OnInit then reads the area master table, per-area menu
 * data and save data to pick one of three button states, the stars and the markers. The state is
 * kept as the button's sprite name from btnname (index 0 locked, 1 playable, 2 cleared), and
 * AreaStateSet, ValAreaIcon and IsIcon read it back later. OnInit must follow Awake, only the
 * first OnInit registers the tap handler and validators, and friend, own and avatar icons are
 * added as child objects on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnAreaIcon : MonoBehaviour
{
	/// <summary>
	/// Invoked by OnTapAreaIcon after the area id is stored, so it must be assigned before the
	/// first tap.
	/// </summary>
	public EventDelegate.Callback OpenAreaDetail;

	/// <summary>
	/// Holds the friend icon prefab until IconInit first instantiates it; from then on the field
	/// holds the instance.
	/// </summary>
	public GameObject m_PltFriendIcon = null;
	private PltFriendIcon m_FriendIcon = null;

	public GameObject m_PltMyIcon = null;
	public GameObject m_PltAvatarIcon = null;

	/// <summary>
	/// Sprite names for the three states; m_LblNo uses the same indices (0 locked, 1 playable, 2
	/// cleared).
	/// </summary>
	private readonly string[] btnname = { "StageButton1", "StageButton3", "StageButton2" };
	/// <summary>
	/// Number of star sprites, StarGroup/SprStar1 to SprStar5.
	/// </summary>
	private readonly int	  m_stageMax = 5;
	private GameObject 		m_SprAreaReward = null;
	private UISprite 		m_SprIcon				= null;			// 王冠、宝石
	private GameObject		m_SprShadow				= null;
	private GameObject 		m_SprStarGroup			= null;			// 星
	private GameObject[]	m_SprStar				= null;			// 星
	private GameObject		m_SprContinue			= null;			// つづきから

	/// <summary>
	/// sprname and iconsize are indexed together: 0 is the Jewel icon at 32x27, 1 is Star1 at
	/// 32x32.
	/// </summary>
	readonly string[] sprname = { "Jewel", "Star1" };
	readonly Vector2[] iconsize = { new Vector2(32, 27), new Vector2(32, 32) };

	/// <summary>
	/// Empty until the first OnInit; the empty check there decides whether the tap and validator
	/// delegates are registered.
	/// </summary>
	private string	  		m_Id				= string.Empty;
	private UILabel[] 		m_LblNo					= null;
	private ButtonBase		m_Btn					= null;
	private bool			IsFriendIcon			= false;
	private bool			IsMyIcon				= false;

	private static Dictionary<string, int> td;

    void Awake()
	{
		m_Id = string.Empty;

		IsFriendIcon	= false;
		IsMyIcon		= false;

		m_Btn = gameObject.GetComponent<ButtonBase>();

		// Inactive children are included (true) so labels that start hidden are still found.
		UILabel[] lbls = gameObject.GetComponentsInChildren<UILabel>(true);
		m_LblNo	= new UILabel[btnname.Length];

		// Labels are matched by name into the state slots; a name that is not found leaves its
		// slot null.
		for( int i = 0;i < lbls.Length;i++ ) {
			if( lbls[i].name.Equals("LblNoDisable") )	{ m_LblNo[0] = lbls[i]; }
			if( lbls[i].name.Equals("LblNoNormal") )	{ m_LblNo[1] = lbls[i]; }
			if( lbls[i].name.Equals("LblNoGetStar") )	{ m_LblNo[2] = lbls[i]; }
		}

		// 王冠、宝石
		m_SprAreaReward		= transform.FindChild("BtnSprAreaIcon/SprAreaReward").gameObject;

		// 王冠、宝石
		GameObject iconBase = m_SprAreaReward.transform.FindChild("SprIcon").gameObject;
		m_SprIcon			= iconBase.GetComponent<UISprite>();
		m_SprShadow         = iconBase.transform.FindChild("SprShadow").gameObject;

		// 星
		m_SprStarGroup	= transform.FindChild("BtnSprAreaIcon/StarGroup").gameObject;
		m_SprStar		= new GameObject[m_stageMax];
		m_SprStar[0]	= m_SprStarGroup.transform.FindChild("SprStar1").gameObject;
		m_SprStar[1]	= m_SprStarGroup.transform.FindChild("SprStar2").gameObject;
		m_SprStar[2]	= m_SprStarGroup.transform.FindChild("SprStar3").gameObject;
		m_SprStar[3]	= m_SprStarGroup.transform.FindChild("SprStar4").gameObject;
		m_SprStar[4]	= m_SprStarGroup.transform.FindChild("SprStar5").gameObject;

		m_SprContinue	= transform.FindChild("BtnSprAreaIcon/SprContinue").gameObject;
	}

	/// <summary>
	/// areaid is parsed with the area_ prefix into the number eid. _AID names the area whose score
	/// unlocks this one, and empty means no requirement.
	/// </summary>
	public void OnInit( string areaid, string _AID )
    {
		// 初回だけ
		if( m_Id.Equals(string.Empty) ) {
			m_Btn.AddOnTapEvent(new EventDelegate.Callback(OnTapAreaIcon));
			m_Btn.SetValidEvent(new ButtonBase.valid(ValAreaIcon));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsComm));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSceneChange));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSysPopShow));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsShare));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsTutorial));
		}

		m_Id	= areaid;

		int	eid = StringConvert.GetSym2Int(areaid, "area_");
		// All three labels get the area number and start hidden; the state chosen below activates
		// just one of them.
		for( int i = 0;i < m_LblNo.Length;i++ ) {
			m_LblNo[i].text = eid.ToString();

			m_LblNo[i].gameObject.SetActive(false);
		}
        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_");
		IconInit(wid, eid);

		TsvTblAreaMaster tbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster>(false); 
		TsvRecAreaMaster rec = tbl.Find(m_Id);

		int dmy = 0;
		// Icon index 0 (Jewel, with shadow) is used when the first bonus of the first level has
		// award type PC_005; otherwise index 1 (Star1, no shadow).
		if( rec.LevelData[0].bonus[0].AwardType.Equals("PC_005") == false ) { dmy = 1; }
		m_SprIcon.spriteName	= sprname[dmy];
		m_SprIcon.width			= (int)iconsize[dmy].x;
		m_SprIcon.height		= (int)iconsize[dmy].y;
		// ダミーの場合は影表示しない
		m_SprShadow.SetActive( (dmy == 0)?true:false );

		// メニューデータ
		MenuDataArea mda = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>();
		// No menu data for this area means it is locked: locked label and sprite, no stars and no
		// continue marker.
		MenuDataArea.Area ad = mda.Find(eid);
		if( ad == null ) {
			m_LblNo[0].gameObject.SetActive(true);
			m_Btn.SetBtnSprite(btnname[0]);
			m_Btn.SetBtnSprite_Disable(btnname[0]);

			m_SprStarGroup.SetActive(false);
			m_SprContinue.SetActive(false);
			return;
		}

		// The reward icon shows until its reward has been accepted, and never for area 1.
		m_SprAreaReward.SetActive((ad.RewardAccept == false));

		if (eid == 1) {
			m_SprAreaReward.SetActive(false);
		}

        int zid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_");
		int na = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea( zid );
		// The continue marker needs no active window, a saved game in this area in the GameStart
		// or GameRetry state, and a saved area number below the world's newest area from NewArea.
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() == false ) {
			if(	SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == eid &&
				(SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart ||
				 SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry) &&
				SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID < na ) {
				m_SprContinue.SetActive(true);
			}
			else
			{
				m_SprContinue.SetActive(false);
			}
		}
		else
		{
			m_SprContinue.SetActive(false);
		}

		// 星
		bool view = true;
		// Star i shows only when the area has that many entries and entry i is true; e.g. Star
		// {true, true, false} shows stars 1 and 2 and hides 3 to 5.
		for( int i = 0;i < m_stageMax;i++ ) {
			view = true;

			if( i >= ad.Star.Length )	{
				view = false;
			}
			else if( ad.Star[i] == false )	{
				view = false;
			}

			m_SprStar[i].SetActive(view);
		}

		// 攻略済み
		bool cmp = true;
		// Cleared means every Star entry is true, so an empty Star array also counts as cleared.
		// The cleared state hides the star group and skips the later checks.
		for( int i = 0;i < ad.Star.Length;i++ ) { if( ad.Star[i] == false ) { cmp = false; } }
		if( cmp == true ) {
			m_LblNo[2].gameObject.SetActive(true);
			m_Btn.SetBtnSprite(btnname[2]);
			m_Btn.SetBtnSprite_Disable(btnname[2]);

			m_SprStarGroup.SetActive(false);
			return;
		}

		// A score above zero means the area has been played, so it is playable.
		if( ad.Score > 0 ) {
			m_LblNo[1].gameObject.SetActive(true);
			m_Btn.SetBtnSprite(btnname[1]);
			m_Btn.SetBtnSprite_Disable(btnname[1]);
			return;
		}

		// 初期状態　遊べるエリアの直前はOK
		if( _AID.Equals(string.Empty) ) {
			m_LblNo[1].gameObject.SetActive(true);
			m_Btn.SetBtnSprite(btnname[1]);
			m_Btn.SetBtnSprite_Disable(btnname[1]);
		}
		else {
			int	beid = StringConvert.GetSym2Int(_AID, "area_");
			MenuDataArea.Area bf = mda.Find(beid);
			int bs = bf.Score;
			if( bs > 0 ) {
				m_LblNo[1].gameObject.SetActive(true);
				m_Btn.SetBtnSprite(btnname[1]);
				m_Btn.SetBtnSprite_Disable(btnname[1]);
			}
			else {
				m_LblNo[0].gameObject.SetActive(true);
				m_Btn.SetBtnSprite(btnname[0]);
				m_Btn.SetBtnSprite_Disable(btnname[0]);
			}
		}
	}

	// -------------------------------------
	private void IconInit(int wid, int aid )
	{
		MenuDataFriend mdf = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>();
		// Friends listed for this area number; when there are none nothing changes, so an icon
		// made earlier stays as it was.
		System.Collections.Generic.List<MenuDataFriend.Friend> lstFriend = mdf.Find_AreaFriend((int)aid);

		if( lstFriend.Count <= 0 ) {
			return;
		}

		if( IsFriendIcon ) {
			m_FriendIcon.OnInit(lstFriend);

		// アイコン初回セットアップ
		}else{
			// 親に設定してから相対座標
			GameObject igo = NGUITools.AddChild(m_LblNo[0].transform.parent.gameObject, m_PltFriendIcon);
			igo.transform.localPosition = m_PltFriendIcon.transform.localPosition;

			m_PltFriendIcon = igo;
			m_FriendIcon = m_PltFriendIcon.AddComponent<PltFriendIcon>();
			m_FriendIcon.OnInit(lstFriend);
			
			IsFriendIcon = true;
		}
	}

	/// <summary>
	/// Same create-once pattern as the friend icon: the first call instantiates m_PltMyIcon under
	/// the labels' parent and keeps the instance, and every call sets its visibility to vis.
	/// </summary>
	public void MyIconStateSet( bool vis )
	{
		// アイコン設定済み
		if( IsMyIcon ) {
			m_PltMyIcon.SetActive(vis);

		// アイコン未設定
		}else{
			// 親に設定してから相対座標
			GameObject go = NGUITools.AddChild(m_LblNo[0].transform.parent.gameObject, m_PltMyIcon);
			go.transform.localPosition = m_PltMyIcon.transform.localPosition;

			m_PltMyIcon = go;
			m_PltMyIcon.SetActive(vis);
			
			IsMyIcon = true;
		}
	}

	/// <summary>
	/// Switches between the locked and playable looks; a button already showing the cleared sprite
	/// keeps it.
	/// </summary>
	public void AreaStateSet( bool vis )
	{
		// 攻略済みは変更しない
		if( m_Btn.SpriteName().Equals(btnname[2]) )	{
			return;
		}

		if( vis ) {
			m_Btn.SetBtnSprite(btnname[1]);
			m_Btn.SetBtnSprite_Disable(btnname[1]);

			m_LblNo[0].gameObject.SetActive(false);
			m_LblNo[1].gameObject.SetActive(true);
			m_SprStarGroup.SetActive(true);
		}
		else
		{
			m_Btn.SetBtnSprite(btnname[0]);
			m_Btn.SetBtnSprite_Disable(btnname[0]);

			m_LblNo[0].gameObject.SetActive(true);
			m_LblNo[1].gameObject.SetActive(false);
			m_SprStarGroup.SetActive(false);
		}
	}

	// エリアスプライトの配置
	public void AreaPotisionSet( Vector3 pos )
	{
		transform.localPosition = pos;
	}

	// -------------------------------------
    public void AvatarIconSet(string itemID)
    {
        GameObject igo = NGUITools.AddChild(this.gameObject, m_PltAvatarIcon);

        if (igo != null) {
            UISprite sprite = igo.GetComponentInChildren<UISprite>();
            if (sprite != null) {
                switch (itemID) {
                    case "AVT_S_008":		sprite.spriteName = "MAPA_07";		break;
                    case "AVT_S_011":		sprite.spriteName = "MAPA_10";		break;
                    case "AVT_S_015":		sprite.spriteName = "MAPA_14";		break;
                    case "AVT_S_016":		sprite.spriteName = "MAPA_15";		break;
                    case "AVT_S_023":		sprite.spriteName = "MAPA_23";		break;
                    case "AVT_S_026":		sprite.spriteName = "MAPA_26";		break;
                    default: igo.SetActive(false);	break;
                }
            }
        }
    }

    public void OnTapAreaIcon()
	{
		GHData.Doc.AreaSet(m_Id);
		OpenAreaDetail();
	}

	/// <summary>
	/// Checked together with the ButtonBase validators registered in OnInit. Taps are refused
	/// during a point change, on a locked button, while a window is active, and while the MenuTelop
	/// menu class is not active.
	/// </summary>
	public bool ValAreaIcon()
	{
		// 遷移中
		if( GHData.Doc.IsPointChange() ) {
			return false;
		}

		// 遊べるエリアじゃない
		if( m_Btn.SpriteName().Equals(btnname[0]) ) {
			return false;
		}

		// 特別なウィンドウ表示中
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true ) {
			return false;
		}

		// テロップ表示中
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>() == false ) {
			return false;
		}

		return true;
	}

	public string ID	{
		get { return m_Id; }
	}

	/// <summary>
	/// True for the playable and cleared states, read from the current button sprite.
	/// </summary>
	public bool IsIcon()
	{
		bool flg = false;
		if( m_Btn.SpriteName().Equals(btnname[1]) || m_Btn.SpriteName().Equals(btnname[2]) ) {
			flg = true;
		}
		return flg;
	}

	// -------------------------------------
	private bool CheckMyIcon(int wid, int aid)
	{
        if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(wid) != aid) {
            return false;
        }
		if( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().AreaMax(wid) == aid ) {
			return true;
		}

        TsvRecStageList[] curList = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>(false).FindArea(string.Format("area_{0:0000}", aid));
        TsvRecStageList[] nextList = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>(false).FindArea(string.Format("area_{0:0000}", aid+1));

        if (nextList == null || nextList.Length <= 0)
        {
            return true;
        }

        if (curList[0].ZoneID == nextList[0].ZoneID) {
            return true;
        }

        int zid = StringConvert.GetSym2Int(curList[0].ZoneID, "Z_");
        if (!SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().IsOpen( wid, zid)) {
            return true;
        }

        return false;
    }
}
