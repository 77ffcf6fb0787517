/*
 * Creates the gimmick objects described by a GameWorkGimmick in batches and then forwards
 * per-frame progress to them. Prepare resumes at m_PrepareCount and builds at most SYNC_BUILD_NUM
 * gimmicks per call, so callers poll it until it returns true. Each created gimmick is written
 * back into its GWGimmick entry and kept in two lists, which Progress, IsActProgress and Release
 * walk.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGimmickManager : MonoBehaviour {

	//---------------------------------
	//SerializeField
	//---------------------------------
	[SerializeField]	private List<MapGimmickBase>		m_MapGimmickBaseList;
	public List<MapGimmickBase>		MapGimmickBaseList { get { return m_MapGimmickBaseList; } }

	//---------------------------------
	//外部設定
	//---------------------------------
	public List<GameObject>			m_PrefabList = new List<GameObject>() ;	 
	[SerializeField]	private List<GameObject>	m_GameObjectList = new List<GameObject>() ;

	//---------------------------------
	//内部パラメータ
	//---------------------------------
	private int						m_PrepareCount ;	
	/// <summary>
	/// Sets the batch size for Prepare. With 120 entries, successive calls build 50, 50 and 20, and
	/// only the third call returns true.
	/// </summary>
	public readonly int				SYNC_BUILD_NUM = 50 ;

	//--------------------------------------------------
	//
	//--------------------------------------------------
	
	//　初期化
	void Awake(){
		m_GameObjectList = new List<GameObject>();
		m_MapGimmickBaseList = new List<MapGimmickBase>() ;
	}

	void OnDestroy(){
		DebugCommon.Log( "OnDestroy MapGimmickManager" );
		Release() ;
	}

	//解放
	public void Release(){
		// Each gimmick is unlinked from its work data before its object is destroyed.
		foreach( MapGimmickBase data in m_MapGimmickBaseList ){
			data.UnlinkGameWork() ;
		}
		if( m_GameObjectList != null ){
			foreach( GameObject go in m_GameObjectList ){
				if( go != null ){
					Destroy( go ) ;
				}
			}
			m_GameObjectList.Clear();
		}
		if( m_MapGimmickBaseList != null ){
			m_MapGimmickBaseList.Clear() ;
		}
	}

	public bool Prepare( GameWorkGimmick _GameWorkGimmick ){
		int buildCount = 0 ;
		for( int j = m_PrepareCount; j < _GameWorkGimmick.GetGWGimmickNum(); ++j ){
			GameWorkGimmick.GWGimmick gWGimmick = _GameWorkGimmick.GetGWGimmick( j ) ;
			gWGimmick.m_MapGimmick = Create( gWGimmick ) ;
			m_PrepareCount ++ ;
			if(( ++buildCount ) >= SYNC_BUILD_NUM ){
				break ;
			}
		}
		//全て振り分け終わっていないならば抜ける
		if( m_PrepareCount < _GameWorkGimmick.GetGWGimmickNum() ){
			return false ;
		}
		return true ;
	}

	//ギミック生成
	private MapGimmickBase Create( GameWorkGimmick.GWGimmick _GWGimmick ){
		// The gimmick's m_Enum indexes m_PrefabList, so the list order must follow that enum.
		GameObject		go				= PrefabController.CloneAsChildren( m_PrefabList[ (int)_GWGimmick.m_Enum ], transform, PrefabController.CloneMode.FollowParent );
		MapGimmickBase	mapGimmickBase	= go.GetComponent<MapGimmickBase>();
		mapGimmickBase.Create( _GWGimmick.m_Handle, transform ) ;
		m_GameObjectList.Add( go );
		m_MapGimmickBaseList.Add( mapGimmickBase ) ;
		return mapGimmickBase;
	}

	public void Progress(){
		foreach( MapGimmickBase gimmick in m_MapGimmickBaseList ){
			gimmick.Progress() ;
		}
	}

	public bool IsActProgress(){
		foreach( MapGimmickBase gimmick in m_MapGimmickBaseList ){
			// Returns on the first gimmick that is still acting, so true means at least one
			// gimmick is busy.
			if( gimmick.IsActProgress() ){
				return true ;
			}
		}
		return false ;
	}
}
