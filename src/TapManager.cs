/*
 * Forwards tap, drawing and marker queries to a TapParts, and camera focus to a TapScreen, both
 * cloned as children of this object by Prepare. Prepare must run before the forwarding methods,
 * since Awake nulls m_TapParts and the forwarders dereference it without a check.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapManager : MonoBehaviour
{
	public List<GameObject> m_GameObjectList = new List<GameObject>();
	public GameObject m_PrefabTapParts;
	public GameObject m_PrefabTapScreen;

	public TapParts m_TapParts;
	/// <summary>
	/// Can be assigned in the inspector; Prepare then skips cloning a TapScreen.
	/// </summary>
	[SerializeField] private TapScreen m_TapScreen;

	public TapScreen TapScreen {
		get {
			return m_TapScreen;
		}
	}
	

	// Use this for initialization
	void Awake()
	{
		m_TapParts = null;
	}
	
	// Use this for initialization
	void Start()
	{
	}
		
	/// <summary>
	/// Destroys every clone that Prepare recorded and drops the TapParts reference.
	/// </summary>
	void OnDestory()
	{
		foreach (GameObject GmObj in m_GameObjectList)
		{
			if (GmObj != null)
			{
				GameObject.Destroy(GmObj);
			}
		}
		m_GameObjectList.Clear();
		
		m_TapParts = null;
	}
	
	/// <summary>
	/// タップの有効無効を設定する
	/// </summary>
	public void SetEnable(bool flag)
	{
		m_TapParts.SetEnable(flag);
	}
	
	/// <summary>
	/// お絵かき開始のタップが行われたのかを取得する
	/// </summary>
	public bool IsTapStart()
	{
		return m_TapParts.IsTapStart();
	}
	
	/// <summary>
	/// お絵かき終了の操作が行われたのかを取得する
	/// </summary>
	public bool IsTapEnd()
	{
		return m_TapParts.IsTapEnd();
	}
	
	/// <summary>
	/// お絵かき操作(黒の軌道を描く)中のタップが始点付近を通過したのかを取得する
	/// </summary>
	public bool IsTapRouteTop()
	{
		return m_TapParts.IsTapRouteTop();
	}
	
	/// <summary>
	/// 軌道データを消去する
	/// </summary>
	public void Clear()
	{
		m_TapParts.Clear();
	}
	
	/// <summary>
	/// やり直し（取得可能／完了済みの軌道を黒に戻して削除、取得済みの軌道は色付きで表示）
	/// </summary>
	public void ClearRetry()
	{
		m_TapParts.ClearRetry();
	}

	/// <summary>
	/// スタート、ゴールなどのマーカーの表示、消去を行う
	/// </summary>
	public void SetMakerShow(int _Index,bool _Flag)
	{
		m_TapParts.SetMakerShow(_Index,_Flag);
	}

	/// <summary>
	/// スタート、ゴールなどのマーカーの表示、消去を行う
	/// </summary>
	public void SetMakerShowAll(bool _Flag)
	{
		m_TapParts.SetMakerShowAll(_Flag);
	}
	
	/// <summary>
	/// カメラをプレイヤーに合わせる
	/// </summary>
	public void FocusPlayer()
	{
		m_TapScreen.SetFocusPlayer();
	}
	
	public void Init()
	{
	}
	
	/// <summary>
	/// Each part is cloned only while its reference is null, so repeated calls add no duplicates;
	/// the result is always true.
	/// </summary>
	public bool Prepare()
	{
		if(m_TapParts == null){
			GameObject GmObj;
			GmObj = PrefabController.CloneAsChildren(m_PrefabTapParts,transform,PrefabController.CloneMode.FollowParent);
			m_GameObjectList.Add(GmObj);
			m_TapParts = GmObj.GetComponent<TapParts>();
			m_TapParts.Create();
		}
		if(m_TapScreen == null){
			GameObject GmObj;
			GmObj = PrefabController.CloneAsChildren(m_PrefabTapScreen,transform,PrefabController.CloneMode.FollowParent);
			m_GameObjectList.Add(GmObj);
			m_TapScreen = GmObj.GetComponent<TapScreen>();
			m_TapScreen.Init();
		}
		

		return true;
 	}
}
