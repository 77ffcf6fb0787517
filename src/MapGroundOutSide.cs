/*
 * Spreads one large ground plane, sized to the maximum cell counts, under the whole map, using the
 * material for the background kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGroundOutSide : MonoBehaviour {

	//地面画像と同じ並び
	public List<Material> m_MaterialList = new List<Material>() ;

	void OnDestory(){
	}

	public void SetMapGroundOutSide( GameDef.MapBG mapBgKind ){
		Material mat = m_MaterialList[ (int)mapBgKind ] ;
		if( mat == null ){
			return ;
		}
		// A null material leaves the plane's scale, position and tiling unchanged.
		GetComponent<Renderer>().material = mat ;

		//サイズ変更（地面にした）
		Vector3 scale = gameObject.transform.localScale ;
		scale.x = GameDef.CELL_SIZE * GameDef.CELL_W_MAX ;
		scale.y = GameDef.CELL_SIZE * GameDef.CELL_H_MAX ;
		gameObject.transform.localScale = scale ;

		//座標位置とプレイヤーが埋まるのを防ぐためにずらす
		gameObject.transform.position	= new Vector3( 0, -0.01f, 0 );
		gameObject.transform.rotation	= Quaternion.Euler( 90, 0, 0 );

		//地面のテクスチャのタイリングの設定
		gameObject.GetComponent<Renderer>().material.mainTextureScale	= new Vector2( GameDef.CELL_W_MAX / 2.0f, GameDef.CELL_H_MAX / 2.0f );
	}
}
