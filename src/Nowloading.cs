/*
 * Keeps one overlay object alive across scene loads that owns two screens, a loading screen and a
 * connecting screen. Each screen is cloned from an assigned prefab and stays inactive until asked
 * for. Awake lets only the singleton instance go on, clones both prefabs under it onto its own
 * layer, and clears the flags. ShowNowLoading and ShowNowComm record the requested state and
 * switch the screens. While both are on, the connecting screen hides the loading one. SetDisable
 * turns every later show request into a hide until SetEnable.
 */
using UnityEngine;

// 次のシーンへ行くときに表示され、読み込み終わったら非表示に
// とりあえず 360度x、縦x、1ページx.... という仕様です。
// 実体は UIRoot の下に居て、中身は別のカメラ、別のレイヤに置いて、
// アクティブ化・非アクティブ化してUIを変える、というものです。
// シングルトンにし、シーンを跨いでも表示できる様に
public class Nowloading : SingletonMonoBehaviour<Nowloading>
{
	public GameObject	m_NowLoadingPrefab;	// 外部よりアタッチされた NowLoadingプレハブ
	public GameObject	m_NowConnectPrefab;

	[SerializeField] GameObject	m_NowLoading;
	[SerializeField] GameObject	m_NowConnect;

	[SerializeField] bool		m_disable;

	[SerializeField] bool		m_IsNowLoading;
	[SerializeField] bool		m_IsNowConnect;

	public Nowloading()
	{
	}

	// 「永続化したい」子オブジェクトがアタッチされていると永続化されないので親を永続化
	public void Awake()
	{
		// A duplicate removes its component and returns here, so it never clones screens.
		if (this != SingletonMonoBehaviour< Nowloading >.Instance) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad( gameObject );

		// 子オブジェクトレイヤー作成
		CreateLayer(m_NowLoadingPrefab, ref m_NowLoading);
		CreateLayer(m_NowConnectPrefab, ref m_NowConnect);

		transform.position			= new Vector3(1000,0,0);	// 720,1280だと端が映ってしまうので、、

		m_IsNowLoading		= false;
		m_IsNowConnect		= false;
		m_disable			= false;

		DebugCommon.Log( "ShowNowLoading Awake" );
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	// カメラの背景レイヤーを変える
	private void CreateLayer( GameObject baseGmObj, ref GameObject refGmObj ){
		if( baseGmObj != null ){
			// The clone is turned 180 degrees about Y and parented at this object's origin. Its
			// whole hierarchy gets this object's layer, so the camera drawing that layer shows it.
			refGmObj									= (GameObject)Object.Instantiate(baseGmObj, Vector3.zero, Quaternion.Euler(0f,180f,0f));	// Y軸で回転して画面作成
			DontDestroyOnLoad(refGmObj.gameObject);
			Transform t									= refGmObj.transform;
			t.parent									= transform;
			t.localPosition								= Vector3.zero;
			SetLayersRecurse(t, gameObject.layer);
			// UIの生成
			refGmObj.SetActive( false );
		}
	}

	// カメラ内の子オブジェクトレイヤー変更(以下の2つのメソッドはセットで呼ばれてるのでワンセットでコピーしてくるのが無難でしょう)
	private void SetLayersRecurse(Transform t, int layer) {
		t.gameObject.layer				= layer;
		for( int i = 0; i < t.childCount; i++ ) {
			Transform tChild			= t.GetChild(i);
			SetLayersRecurse(tChild, layer);			
		}
	}

	/// @brief 禁止解除
	public void SetEnable()
	{
		m_disable = false;
	}

	/// @brief 禁止設定
	public void SetDisable()
	{
		m_disable = true;
	}

	/* NowLoading表示 */
	public void  ShowNowLoading( bool flag )
	{
		if( m_NowLoading == null ){
			//２重に作られた場合だとnull
			return ;
		}
		// While disabled, a show request becomes a hide, and the stored flag records off as well.
		if( m_disable )
		{
			flag = false;
		}
		m_IsNowLoading		= flag;
	
		// The flag is still stored when the loading screen is held back, so ShowNowComm(false) can
		// show it again later.
		if( m_IsNowLoading && m_IsNowConnect )
		{
			// NowLoading と NowConnect の両方ON
			// NowConnect 優先
			return ;
		}
		m_NowLoading.SetActive( flag );
	}

	/* 通信中表示 */
	public void   ShowNowComm( bool flag )
	{
		if( m_NowConnect == null  ){
			//２重に作られた場合だとnull
			return;
		}
		if( m_disable )
		{
			flag = false;
		}
		m_IsNowConnect		= flag;

		// 「NowLoading と NowConnect の両方ON」なら NowLoading をOFFに
		// 「NowLoading ON ならば NowConnect　を OFF」操作
		if( m_IsNowConnect ){
			// Example: loading is on and ShowNowComm(true) hides it. A later ShowNowComm(false)
			// shows it again, because m_IsNowLoading is still true.
			if( m_IsNowLoading ){
				m_NowLoading.SetActive( false );
			}
		}else{
			if( m_IsNowLoading ){
				m_NowLoading.SetActive( true );
			}
		}
		m_NowConnect.SetActive( flag );
	}


}
