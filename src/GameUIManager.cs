/*
 * Keeps one overlay manager that clones UI prefabs under itself and tracks every clone, so clones
 * can be found, removed by element, or destroyed along with the manager. Create picks a prefab by
 * ELEMENT index and names the clone after it, which Delete relies on. CreateOpen runs the creation
 * in a coroutine, after MenuManager has no active window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム画面にかぶせるUIの管理
/// </summary>
public class GameUIManager : SingletonMonoBehaviour<GameUIManager>
{
	public readonly int VIEWWIDTH = 640;				// 画面幅
	public readonly int VIEWHEIGHT = 1136;				// 画面高さ


	// 要素
	public enum ELEMENT
	{
		/// <summary>
		/// Each value is used as an index into m_PrefabList, so the prefab list must follow this
		/// exact order; NUM is the count.
		/// </summary>
		HEADDER = 0, 
		FOOTER,
		RESULT_STAGE,
		RESULT_AREA,
		CONTINUE,
		ITEM_LIST,
		ITEM_BUY,
		ITEM_USE,
		OPTION,
		TUTORIAL_LIST,
		TUTORIAL_PAGE,
		JEWEL_BUY,
		TUTORIAL_MESSAGE,
		TUTORIAL_ARROW,
		AREA_DETAIL,
		AGE_CHECK,
		GAME_WALL,
		TELOP_REC,
		DANCE_TOP_BAR,
		DANCE_BOTTOM_BAR,
		RESULT_RESUME,
		TICKET_RECOVER,
		AREA_REWARD,
		SALE_INFO,
		NUM,
	};


	public List<GameObject> m_PrefabList = new List<GameObject>();




	[SerializeField]
	private List<GameObject> m_GameUIList = new List<GameObject>();



	/////////////////////////////////////////////////////////
	// 
	// 初期化
	//
	///////////////////////////////////////////////////////// 

	/// <summary>
	/// 起動時
	/// </summary>
	void Awake()
	{
		// A duplicate destroys only this component, not its GameObject.
		if(this != Instance) {
			Destroy(this);
			return;
		}
	}

	/// <summary>
	/// 開始時
	/// </summary>
	void Start()
	{
		GameObject _FadeUI = GameObject.Find("Fade UI Root");

		// Reparents under the object named Fade UI Root, which must exist by Start or Find returns
		// null.
		this.transform.parent = _FadeUI.transform;
		this.transform.localScale = Vector3.one;
	}






	/////////////////////////////////////////////////////////
	// 
	// 生成 or 削除
	//
	///////////////////////////////////////////////////////// 

	/// <summary>
	/// 破棄時
	/// </summary>
	void OnDestroy()
	{
		// UI全破壊
		foreach( GameObject _UI in m_GameUIList ) {
			GameObject.Destroy(_UI);
		}

		m_GameUIList.Clear();
	}


	//破棄処理を行なわないように呼ばれてもここには記述しないように気をつけてください
	public void Init(){}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="_element">_element.</param>
	public GameObject Create( ELEMENT _element )
	{
		GameObject _PrefabObj = m_PrefabList[ (int)_element ];

		GameObject _CloneObj = PrefabController.CloneAsChildren( _PrefabObj, this.transform, PrefabController.CloneMode.FollowParent );
		_CloneObj.transform.localScale = _PrefabObj.transform.localScale;
		// Giving the clone the prefab's name is what lets Delete find it later.
		_CloneObj.name = _PrefabObj.name;


		m_GameUIList.Add( _CloneObj );

		return _CloneObj;
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="_element">_element.</param>
	public void Delete( ELEMENT _element )
	{
		// Matches by name, so every clone of that element's prefab is destroyed and dropped from
		// the list, and any prefab sharing that name would go too.
		m_GameUIList.RemoveAll( (_gmObj) => {
			// 要素を比較し削除目標であれば・・・
			if( _gmObj.name.Equals(m_PrefabList[ (int)_element ].name) ) {
				// 削除
				Destroy(_gmObj);
				return true;
			}

			// 未比較に対しては保持
			return false;
		} );
	}


	public GBClass GetClass<GBClass>() where GBClass : MenuBase
	{
		// Returns the first matching component in creation order, or null.
		foreach( GameObject _UI in m_GameUIList ) {
			GBClass _GBClass = _UI.GetComponent<GBClass>();
			if( _GBClass != null ) {
				return _GBClass;
			}
		}

		return null;
	}


	public void CreateOpen<ClassType>( GameUIManager.ELEMENT _element ) {
		StartCoroutine( _DeleyCreateOpen<ClassType>(_element) );
	}
	private IEnumerator _DeleyCreateOpen<ClassType>( GameUIManager.ELEMENT _element ) {
		do {
			// Always waits at least one frame, then keeps waiting while a window is active.
			yield return 0;
		} while( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() );
		/// 既に開いてなければ開く
		if( !SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ClassType>() ) {
			GameUIManager.Instance.Create(_element);
		}
	}
}
