/*
 * Keeps up to three menu avatar characters, cloned on demand from m_CharaBase, and shows or hides
 * them each frame depending on scene changes, system popups and which menu window is open. OnInit
 * sets the screen type that allows display and hides any characters that already exist. Init then
 * starts a coroutine that waits until display is allowed, attaches a character under the caller's
 * parent, dresses it with three part IDs and reveals it. Each slot keeps a vis flag that Update
 * re-applies whenever display is allowed. Later calls such as ChangeAvatarParts or SetPosition act
 * only on slots that have already been created.
 */
using UnityEngine;
using System.Collections;

public class MenuAvatar : MonoBehaviour 
{ 
	/// <summary>
	/// キャラクタクラスです
	/// </summary>
	private class MenuChara
	{
		/// <summary>キャラクタオブジェクト</summary>
		public GameObject obj;
		/// <summary>キャラクタ制御用</summary>
		public CharaBodyBase cbb;

		/// <summary>キャラクタ見えているか</summary>
		public bool vis;

		/// <summary>コンストラクタ</summary>
		public MenuChara(GameObject _obj, CharaBodyBase _cbb)
		{
			obj = _obj;
			cbb = _cbb;
			vis = false;
		}
	}


	/// <summary>タイプ</summary>
	public enum MenuType : int
	{
		/// <summary>なし</summary>
		None = 0,

		/// <summary>アバター決定</summary>
		AvatarTop,

		/// <summary>アバター購入</summary>
		AvatarBuy,

		/// <summary>アバターきせかえ</summary>
		AvatarDressUp,

		/// <summary>FB友人情報</summary>
		FBRanking,
	};




	/// <summary>キャラクタBase</summary>
	public GameObject m_CharaBase;

	/// <summary>SysPop表示中か</summary>
	private bool m_IsSyspopOpen;


	/// <summary>親object</summary>
	private GameObject[] m_ParentObj;
	/// <summary>元のスケール(戻す用)</summary>
	private Vector3[] m_BaseScale;
	/// <summary>画面Type</summary>
	private MenuType m_Type;


	/// <summary>アバター</summary>
	[SerializeField] private MenuChara[] m_CharaList;
	/// <summary>
	/// Number of slots allocated when the list is first created in Start or OnInit; every index
	/// argument must be below it.
	/// </summary>
	private readonly int CharaMax = 3;
	

	/// <summary>Sysポップアップ表示中かプロパティ</summary>
	public bool IsSyspopOpen { get { return m_IsSyspopOpen; } }


	//---------------------------------------------------
	// 初期関連
	//---------------------------------------------------
	/// <summary>起動時</summary>
	private void Awake()
	{
		// With the type at None, IsAvatarVisible returns false until OnInit supplies a type, so
		// nothing is shown before setup.
		m_Type = MenuType.None;
		m_IsSyspopOpen = false;
	}

	/// <summary>開始時</summary>
	private void Start()
	{
		// Start and OnInit share this guard, so whichever runs first allocates all three arrays
		// together and the other keeps the existing slots.
		if (m_CharaList == null) {
			m_CharaList = new MenuChara[CharaMax];

			m_ParentObj = new GameObject[CharaMax];
			m_BaseScale = new Vector3[CharaMax];
		}
	}

	/// <summary>毎回更新</summary>
	private void Update()
	{
		// When hidden, the per-slot vis flags are left untouched, so SetShow later restores
		// exactly the characters that were shown before.
		bool isVis = IsAvatarVisible();
		if (!isVis) { SetHide(); }

		if (isVis) { SetShow(); }

		return;
	}

	/// <summary>オブジェクトが存在していいか</summary>
	private bool IsAvatarVisible()
	{
		//シーン切り替え中
		if (SingletonMonoBehaviour<SceneManager>.Instance.IsSceneChange()) { return false; }

		//表示予定ない
		if (m_Type == MenuType.None) { return false; }

		//Syspop表示中
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) { return false; }

		// 表示OK
		bool isVis = true;
		// While a menu window is open the avatars are hidden, unless the active window is
		// WinAvatarBuy or WinFBRanking.
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()) {
			//Windowの先にあたるのでfalse
			isVis = false;

			//★Window前の表示
			if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinAvatarBuy>()) { isVis = true; }

			if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinFBRanking>()) { isVis = true; }
		}

		return isVis;
	}

	//---------------------------------------------------
	// 外部処理(public)
	//---------------------------------------------------

	/// <summary>起動時初期化</summary>
	public void OnInit(MenuType _type)
	{
		// The type is only compared against None, so any other value enables display.
		m_Type = _type;

		if (m_CharaList == null) {
			m_CharaList = new MenuChara[CharaMax];

			m_ParentObj = new GameObject[CharaMax];
			m_BaseScale = new Vector3[CharaMax];
		}

		// Existing slots have both the flag and the body reset to hidden, so each slot stays blank
		// until Init runs for it again.
		for (int i = 0; i < m_CharaList.Length; ++i) {
			if (m_CharaList[i] != null) {
				m_CharaList[i].vis = false;
				m_CharaList[i].cbb.SetShow(false);
			}
		}
	}


	/// <summary>初期化</summary>
	public void Init(GameObject parent, int[] AvatarID, int index = 0, bool turn = true)
	{
		// Init returns at once and the character appears frames later; calls that need the slot
		// log a warning and do nothing if made before the coroutine creates it.
		StartCoroutine(ShowWait(parent, AvatarID, index, turn));
	}

	/// <summary>Disp制御挟み込み</summary>
	private IEnumerator ShowWait(GameObject parent, int[] AvatarID, int index, bool turn)
	{
		// Polls once per frame, and the slot is not created while display is blocked.
		while (true) {
			yield return 0;
			if (IsAvatarVisible()) {
				break;
			}
		}

		// Slots are created lazily; a later Init with the same index reuses the character and only
		// re-parents and re-dresses it.
		if (m_CharaList[index] == null) {
			CreateChara(index);
		}

		m_ParentObj[index] = parent;
		// The parent's current scale is saved so it can be restored after the temporary unit scale
		// below.
		m_BaseScale[index] = parent.transform.localScale;

		GameObject obj = m_CharaList[index].obj;
		// Assigning parent keeps the world position, so local position and scale are reset right
		// after to put the character at the parent's origin at unit size.
		obj.transform.parent = parent.transform;	//親子たす
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		// Rotation is cleared on every Init so a reused slot starts still; it is re-enabled only
		// at the end, and only when turn is true.
		m_CharaList[index].cbb.ResetAutoRotate();

		// With fewer than three IDs the three parts fall back to the fixed IDs 1, 2 and 3; entries
		// beyond the third are ignored.
		if (AvatarID.Length < 3) {
			DebugCommon.LogWarning("MenuAvatar Init : AvatarID Error!" + "\nAvatarID.Length:" + AvatarID.Length);

			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, 1);
			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, 2);
			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, 3);
		} else {
			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, AvatarID[0]); 
			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, AvatarID[1]);
			m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, AvatarID[2]);
		}

		// vis is set before SetShow because Update re-applies vis every frame, and this keeps the
		// character visible.
		m_CharaList[index].vis = true;
		m_CharaList[index].cbb.SetShow(true);

		//このタイミングだと最終フレームにアバターが映り込む可能性あり

		m_ParentObj[index].transform.localScale = Vector3.one;


		//1フレーム目で映り込む場合があったので調整
		int time = 5;
		// time starts at 5 and drops after each yield, breaking at 0, so this waits exactly five
		// frames.
		while (true) {
			yield return 0;
			time--;

			//待ち時間終了
			if (time <= 0) {
				break;
			}
		}
		// The saved scale is not restored while a popup or scene change is still blocking display.
		while (true) {
			yield return 0;
			//表示可能になったら抜ける
			if (IsAvatarVisible()) {
				break;
			}
		}
		// Puts back the parent scale saved before it was forced to unit scale.
		m_ParentObj[index].transform.localScale = m_BaseScale[index];

		if (turn) {
			SetAutoRotate(index);
		}
	}


	/// <summary>キャラ生成</summary>
	private void CreateChara(int index)
	{
		// The clone is made under this object first and is moved under the caller's parent only in
		// ShowWait.
		GameObject obj = PrefabController.CloneAsChildren(m_CharaBase, this.transform, PrefabController.CloneMode.FollowParent);
		// The prefab must carry a CharaBodyPlayer; Setting runs before SetShow(false), so the new
		// body starts hidden until ShowWait reveals it.
		CharaBodyPlayer cbb = obj.GetComponent<CharaBodyPlayer>();
		cbb.Setting();
		cbb.SetShow(false);

		m_CharaList[index] = new MenuChara(obj, cbb);
	}

	/// <summary>表示制御</summary>
	public void SetShow()
	{
		for (int i = 0; i < m_CharaList.Length; ++i) {
			if (m_CharaList[i] != null) {
				m_CharaList[i].cbb.SetShow(m_CharaList[i].vis);
			}
		}
	}

	/// <summary>表示非表示</summary>
	public void SetHide()
	{
		for (int i = 0; i < m_CharaList.Length; ++i) {
			if (m_CharaList[i] != null) {
				m_CharaList[i].cbb.SetShow(false);
			}
		}
	}


	/// <summary>アバターセット変更</summary>
	public void ChangeAvatarSet(int headID, int topID, int bottomID, int index = 0)
	{
		if (m_CharaList[index] == null) {
			DebugCommon.LogWarning("Index Error.\nindex:" + index + "\n AvatarID:" + headID + ", " + topID + ", " + bottomID);
			return;
		}

		m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, headID);
		m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, topID);
		m_CharaList[index].cbb.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, bottomID);
	}


	/// <summary>アバターPart変更</summary>
	public void ChangeAvatarParts(ListAvatarDressUp.PageType _type, int avatarID, int index = 0)
	{
		if (m_CharaList[index] == null) {
			DebugCommon.LogWarning("Index Error.\nindex:" + index + "\n AvatarID:" + avatarID);
			return;
		}

		// AVT_P_000 acts as the no-mapping marker: page types other than Head, Top and Bottom keep
		// it and are rejected with a warning.
		AvatarDef.AvatarPart type = AvatarDef.AvatarPart.AVT_P_000;
		switch (_type)
		{
			case ListAvatarDressUp.PageType.Head:	//頭
				type = AvatarDef.AvatarPart.AVT_P_001;
				break;
			case ListAvatarDressUp.PageType.Top:	//上
				type = AvatarDef.AvatarPart.AVT_P_002;
				break;
			case ListAvatarDressUp.PageType.Bottom:	//下
				type = AvatarDef.AvatarPart.AVT_P_003;
				break;

			default:
				break;
		}

		if (type == AvatarDef.AvatarPart.AVT_P_000) {
			DebugCommon.LogWarning("SetType Error.\nType:" + _type + "\n AvatarID:" + avatarID);
			return;
		}

		m_CharaList[index].cbb.SetAvatarId(type, avatarID);
	}



	/// <summary>回転セット</summary>
	public void SetAutoRotate(int index = 0)
	{
		if (m_CharaList[index] == null) {
			DebugCommon.LogWarning("Index Error.\nindex:" + index);
			return;
		}

		m_CharaList[index].cbb.SetAutoRotate(2.0f);
	}


	/// <summary>回転リセット</summary>
	public void ResetAutoRotate(int index = 0)
	{
		if (m_CharaList[index] == null) {
			DebugCommon.LogWarning("Index Error.\nindex:" + index);
			return;
		}

		m_CharaList[index].cbb.ResetAutoRotate();
	}


	/// <summary>座標変換</summary>
	public void SetPosition(Vector3 pos, int index)
	{
		// SetPosition and SetScale ignore empty slots silently, while the other slot methods log a
		// warning.
		if (m_CharaList[index] == null) { return; }
		m_CharaList[index].obj.transform.localPosition = pos;
	}


	/// <summary>スケール変換</summary>
	public void SetScale(Vector3 scale, int index)
	{
		if (m_CharaList[index] == null) { return; }
		m_CharaList[index].obj.transform.localScale = scale;
	}
}
