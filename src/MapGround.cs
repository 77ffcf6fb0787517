/*
 * Lays the main ground plane over the playable area, using the material for the background kind,
 * and sizes it from the stage's cell width and height.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGround : MonoBehaviour {

	//地面画像と同じ並び
	public List<Material> m_MaterialList = new List<Material>() ;

	void OnDestory(){
	}

	public void SetMapGround( GameDef.MapBG mapBgKind ){
		Material mat = m_MaterialList[ (int)mapBgKind ] ;
		if( mat == null ){
			return ;
		}
		GetComponent<Renderer>().material = mat ;

		//地面のサカイズ変更（地面にした）
		Vector3 scale = gameObject.transform.localScale ;
		scale.x = GameDef.CELL_SIZE * GameStageData.Instance.MapCellWidth ;
		scale.y = GameDef.CELL_SIZE * GameStageData.Instance.MapCellHeight ;
		gameObject.transform.localScale = scale ;

		//座標位置計算
		gameObject.transform.position	= new Vector3( 0, 0, 0 );
		// The plane is tipped 90 degrees about X, so its local Y runs along world Z; that is why
		// scale.y carries the map height.
		gameObject.transform.rotation	= Quaternion.Euler( 90, 0, 0 );

		//地面のテクスチャのタイリングの設定
		gameObject.GetComponent<Renderer>().material.mainTextureScale	= new Vector2( GameStageData.Instance.MapCellWidth / 2.0f, GameStageData.Instance.MapCellHeight / 2.0f );
	}
}
