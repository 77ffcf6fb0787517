/*
 * Covers each outer cell reported by GameMapAtr with its own one-cell ground tile, using the
 * material for the background kind. It keeps the tiles in a list so they can be destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGroundOutOne : MonoBehaviour {

	//Prefab
	public GameObject m_Prefab;

	//地面画像と同じ並び
	public List<Material> m_MaterialList = new List<Material>();

	private List<GameObject> m_GmObjList = new List<GameObject>();

	//　初期化
	void Awake(){
		m_GmObjList = new List<GameObject>();
	}

	void OnDestory(){
		foreach( GameObject go in m_GmObjList ){
			if( go != null ){
				GameObject.Destroy( go );
			}
		}
		m_GmObjList.Clear();
	}

	public void SetMapGroundOutOne( GameDef.MapBG mapBgKind ){
		Material mat = m_MaterialList[ (int)mapBgKind ] ;
		if( mat == null ){
			return ;
		}

		//外側地面の本数
		List<int> atrIDList = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetListOuterInRect();
		foreach( int atrID in atrIDList ){
			CreateMapGroundOutOne( mat, atrID );
		}
		atrIDList = null;
	}

	//偶数は左から、奇数は右からテクスチャ表示
	public void CreateMapGroundOutOne( Material mat, int atrID ){
		GameObject go = PrefabController.Clone( m_Prefab );
		if( go == null ){
			return ;
		}
		
		Vector3 pos = GameMapAtr.AtrIDToPos( atrID );
		
		Renderer	rend	= go.GetComponent<Renderer>() ;
		rend.material = mat ;

		//サイズ変更（地面にした）
		Vector3 scale = go.transform.localScale ;
		scale.x = GameDef.CELL_SIZE ;
		scale.y = GameDef.CELL_SIZE ;
		//Parent
		go.transform.SetParent( transform, true);
		go.transform.localScale = scale ;

		//座標位置計算
		go.transform.position	= new Vector3( pos.x, 0.006f, pos.z );
		go.transform.rotation	= Quaternion.Euler( 90, 0, 0 );

		//地面のテクスチャのタイリングの設定
		rend.material.mainTextureScale	= new Vector2( 0.5f, 0.5f);

		if( atrID % 2 == 1 ){ rend.material.mainTextureOffset = new Vector2( 0.5f, 0.0f ); }

		m_GmObjList.Add( go );
	}
}
