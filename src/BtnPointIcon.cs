/*
 * Drives one zone-gate button on the world map. OnInit reads zone menu data to choose the locked,
 * open or cleared sprite from btnname and to show the star total of the newest zone.
 * PointStateSet(true) runs the PointChangeAnim coroutine, which plays the gate animation, switches
 * the button to the cleared sprite and opens the bonus window through OpenPointChangeBonus.
 * IsOpen, IsWinOpenEnd and IsAnimPlay expose the coroutine's progress to callers, and taps pass
 * through ValPointIcon before OnTapPointIcon stores the zone id and calls OpenPointChange.
 */
using UnityEngine;
using System.Collections;

public class BtnPointIcon : MonoBehaviour
{
	public EventDelegate.Callback OpenPointChange;
	public EventDelegate.Callback OpenPointChangeBonus;

	public GameObject m_PltMyIcon = null;
	private bool	  m_IsMyIcon		= false;

	/// <summary>
	/// Indices are 0 locked, 1 open, 2 cleared; ValPointIcon reads the cleared sprite name back.
	/// </summary>
	private readonly string[] btnname = { "ChangeButton1","ChangeButton2","ChangeButton3"};

	private GameObject	m_SumStar		= null;		//総星表示
	private UILabel		m_LblStar		= null;
	private int					m_Id			= 0;
	private ButtonBase			m_Btn			= null;
	private bool				m_IsOpen		= false;

	// 遷移関連
	private bool				m_IsWinOpenEnd	= false;	
	private Animator			m_Anim          = null;
	private bool				m_IsAnimStart	= false;
	/// <summary>
	/// True from the start of PointChangeAnim until a click skip or the end of the 70-frame phase.
	/// </summary>
	private bool				m_IsAnimPlay	= false;

	// アクセッサー
	public bool IsOpen		{ get {return m_IsOpen;		} }
	public bool IsWinOpenEnd	{ get {return m_IsWinOpenEnd;	} }
	public bool IsAnimPlay	{ get {return m_IsAnimPlay;		} }
	public int  ID			{ get { return m_Id; }			}

	public void StarSetActive( bool vis )
	{
		m_SumStar.SetActive(vis);

		if( vis && (m_Id.Equals((string.Empty))==false) ) {

			int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_");

			MenuDataZone.Zone zone = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().FindData(wid, m_Id);

			int st = 0;
			if( zone != null ) {
				st = zone.SumStar;
			}
			TsvTblPointChange tbl_PointChange = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblPointChange, TsvRecPointChange>(false); 
			TsvRecPointChange rec_PointChange = tbl_PointChange.Find(m_Id);

			// Shown as current over required, e.g. 12 stars against a quota of 30 reads 12/30.
			m_LblStar.text = st.ToString()+"/"+rec_PointChange.Quota.ToString();
		}
	}

	public void PointStateSet( bool vis = true )
	{
		if( vis ) {
			StartCoroutine("PointChangeAnim");
		}
		else {
			m_Btn.SetBtnSprite(btnname[1]);
			m_Btn.SetBtnSprite_Disable(btnname[1]);
		}
	}

	// -------------------------------------
	private IEnumerator PointChangeAnim()
	{
		m_IsOpen		= false;
		m_IsAnimPlay	= true;

		m_Anim.enabled = true;

		m_IsWinOpenEnd	= false;
		
		// Waits one frame at a time until no menu window is active before animating.
		while( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() ) {
			yield return 0;
		}

		// my icon hidden
		if(m_IsMyIcon) {
			MyIconStateSet(false);
		}

		// star hidden
		m_SumStar.SetActive(false);

		m_Anim.SetInteger("AnimState", 1);

		// About 70 frames of AnimState 1; a click opens the bonus window early, and m_IsWinOpenEnd
		// keeps it from opening twice.
		int time = 70;     
		do {
			yield return 0;

			--time;

			// skip
			if ((m_IsWinOpenEnd == false) && Input.GetMouseButtonDown(0)) {
				OpenPointChangeBonus();
				m_IsWinOpenEnd = true;
				m_IsAnimPlay = false;
			}
			
		}while( time > 0 );

		m_Anim.SetInteger("AnimState", 2);
			
		m_Btn.SetBtnSprite(btnname[2]);	
		m_Btn.SetBtnSprite_Disable(btnname[2]);
		m_IsAnimPlay = false;

		time = 15;
		do {
			yield return 0;

			--time;

			// skip
			if ((m_IsWinOpenEnd == false) && Input.GetMouseButtonDown(0)) {
				OpenPointChangeBonus();
				m_IsWinOpenEnd = true;
			}
		}while( time > 0 );

        // 念のため
		if( m_IsWinOpenEnd == false ) {
			OpenPointChangeBonus();
		}
		m_IsWinOpenEnd = true;
	}

	private void Awake()
	{
		m_Id        = 0;
		m_IsAnimStart = false;
		m_IsAnimPlay = false;

		m_IsMyIcon	= false;

		m_Btn = gameObject.GetComponent<ButtonBase>();

		m_Anim          = gameObject.GetComponent<Animator>(); 

		// テキスト
		m_SumStar		= transform.FindChild("BG_SumStar").gameObject;
		m_LblStar		= m_SumStar.transform.FindChild("LblStar").gameObject.GetComponent<UILabel>();
		m_SumStar.SetActive(false);
	}

	private void Update()
	{
		if( m_IsAnimStart ) {
			StartCoroutine("PointChangeAnim");
			m_IsAnimStart = false;
		}
	}

	public void OnInit( int id )
	{
		// 初回だけ
		if( m_Id == 0 ) {
			m_Btn.AddOnTapEvent(new EventDelegate.Callback(OnTapPointIcon));
			m_Btn.SetValidEvent(new ButtonBase.valid(ValPointIcon));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsComm));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSceneChange));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSysPopShow));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsShare));
			m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsTutorial));
		}

		m_Id = id;

        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_");
		MenuDataZone.Zone zone = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().FindData(wid, m_Id);
		m_SumStar.SetActive(false);

		// A zone with no menu data is locked and cannot be tapped.
		if( zone == null ) {
			m_IsOpen = false;
			m_Btn.SetBtnSprite(btnname[0]);
			m_Btn.SetBtnSprite_Disable(btnname[0]);

			return;
		}
		m_IsOpen = zone.IsOpen;
		int nz = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewZone( wid );
		// Only the world's newest zone, from NewZone, shows its star total.
		if( m_Id == nz ) {
			m_SumStar.SetActive(true);

			TsvTblPointChange tbl_PointChange = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblPointChange, TsvRecPointChange>(false); 
			TsvRecPointChange rec_PointChange = tbl_PointChange.Find(m_Id);

			m_LblStar.text = zone.SumStar.ToString()+"/"+rec_PointChange.Quota.ToString();
		}

		// 攻略済み
		if( zone.IsClear ) {
			m_Btn.SetBtnSprite(btnname[2]);
			m_Btn.SetBtnSprite_Disable(btnname[2]);

			// The ChangeBar of a cleared gate is placed at (0, 30, 0) and turned -90 degrees about
			// z.
			GameObject ch = transform.FindChild("ChangeBar").gameObject;
			ch.transform.localPosition  = new Vector3(0.0f,30.0f,0.0f);

			ch.transform.localRotation	= Quaternion.Euler(0.0f, 0.0f, -90.0f);

			ch.transform.localScale    = Vector3.one;
			return;
		}

		m_Btn.SetBtnSprite(btnname[1]);
		// Open zones keep the open look when disabled; closed zones fall back to the locked
		// sprite.
		if( m_IsOpen ) {
			m_Btn.SetBtnSprite_Disable(btnname[1]);
		}else{
			m_Btn.SetBtnSprite_Disable(btnname[0]);
		}		
	}

	// エリアスプライトの配置
	public void PointPotisionSet( Vector3 pos )
	{
		transform.localPosition = pos;
	}

	// -------------------------------------
	public void MyIconStateSet( bool vis )
	{
		// アイコン設定済み
		if( m_IsMyIcon ) {
			m_PltMyIcon.SetActive(vis);

			// アイコン未設定
		}else{
			GameObject igp = this.transform.FindChild("BtnSprPointIcon").gameObject;

			GameObject go = NGUITools.AddChild(igp, m_PltMyIcon);
			go.transform.localPosition = m_PltMyIcon.transform.localPosition;

			m_PltMyIcon = go;

			m_IsMyIcon = true;
		}
	}

	public void OnTapPointIcon()
	{
		GHData.Doc.ZoneSet(m_Id);

		OpenPointChange();
	}

	/// <summary>
	/// Refuses taps during a point change, on closed or cleared zones, while a window is active,
	/// and while MenuTelop is not active.
	/// </summary>
	public bool ValPointIcon()
	{
		// 遷移中
		if( GHData.Doc.IsPointChange() ) {
			return false;
		}

		// 遊べるエリアじゃない
		if( !m_IsOpen ) {
			return false;
		}

		// 攻略済み
		if( m_Btn.SpriteName().Equals(btnname[2]) ) {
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

	// SE
	public void Anim_SE1()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_GateOpen");
	}
	public void Anim_SE2()
	{
	}
}
