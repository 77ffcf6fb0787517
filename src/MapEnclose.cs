/*
 * Builds the enclosure around the map. Create clones the prefab chosen by background kind as a
 * child, scales it to the map's cell count and sets the sky dome texture from the stage's sky
 * kind. Release destroys that clone and is also run from OnDestroy.
 */
using System.Collections.Generic;

using UnityEngine;

//------------------------------------------------
// マップ囲い
//------------------------------------------------
public class MapEnclose : MonoBehaviour 
{
    public GameObject m_Prefab;
    public List<GameObject> m_PrefabList = new List<GameObject>();
    [SerializeField] private int m_CellMax;
    [SerializeField] private GameObject m_GmObj;

	public List<Texture> m_SkyTexList = new List<Texture>();
	#region MONOBEHAVIOUR
	//------------------------------------------------
    // Awake
    //------------------------------------------------
	void Awake () 
    {
	}
	
    //------------------------------------------------
    // Update
    //------------------------------------------------
	void Update () 
    {
	}

    //------------------------------------------------
    // OnDestroy
    //------------------------------------------------
    void OnDestroy()
    {
        // Destroying this component also destroys the clone it made, so it does not outlive its
        // owner.
        Release();
    }
    #endregion

    public void Release()
    {
        DebugCommon.Log("OnDestroy MapEnclose");
        // ゲームマップ
        if (m_GmObj != null)
        {
            // Only the clone is destroyed; the field is cleared whether or not one existed.
            Destroy(m_GmObj);
        }
        m_GmObj = null;
    }

    //------------------------------------------------
    // マップ囲いスケール取得
    //------------------------------------------------
    public static float GetMapEncloseScale(int cellCnt)
    {
        //囲い基準サイズ
        float refEnclose = GameDef.ENCLOSE_RADIUS;

        //マップのサイズ
        float mapSize = GameDef.GetMapSize(cellCnt);

        //囲いの大きさ／マップの大きさ
        return (mapSize / 2) / refEnclose;
    }

    //------------------------------------------------
    // マップ囲い生成
    //------------------------------------------------
    public void Create(GameDef.MapBG mapBgKind, int cellMax)
    {
        m_CellMax = cellMax;

        // The prefab is picked by the background kind's integer value, so m_PrefabList must follow
        // the MapBG order. The clone's scale is then multiplied by half the map size over
        // ENCLOSE_RADIUS; for example, a map size of 30 and a radius of 10 give 1.5.
        m_GmObj = PrefabController.CloneAsChildren(m_PrefabList[(int)mapBgKind], this.transform, PrefabController.CloneMode.FollowParent);
        //スケール調整
        m_GmObj.transform.localScale *= GetMapEncloseScale(m_CellMax);

        // A clone without a child named exactly "SkyDoom" throws NullReferenceException on
        // .gameObject.
        GameObject SkyDoom = m_GmObj.transform.FindChild("SkyDoom").gameObject;
		// The three named sky kinds use texture indices 1–3 and every other kind uses 0, so
		// m_SkyTexList needs four entries for those cases.
		switch (GameStageData.Instance.SkyDomeKind) {
		case GameDef.SkyDome.DBG_002_SUNSET:
			// Renderer.material yields this renderer's own material instance, so the texture
			// change does not spread to other objects sharing the asset.
			SkyDoom.GetComponent<MeshRenderer>().material.mainTexture = m_SkyTexList [1];
			break;
		case GameDef.SkyDome.DBG_003_HALLOWEEN:
			SkyDoom.GetComponent<MeshRenderer> ().material.mainTexture = m_SkyTexList [2];
			break;
		case GameDef.SkyDome.DBG_004_NIGHT:
			SkyDoom.GetComponent<MeshRenderer> ().material.mainTexture = m_SkyTexList [3];
			break;
		default:
		SkyDoom.GetComponent<MeshRenderer> ().material.mainTexture = m_SkyTexList [0];
			break;
		}
    }

    //------------------------------------------------
    // マップ囲い生成　（☬）
    //------------------------------------------------
    private void CreateHex()
    {
    }

    //------------------------------------------------
    // マップ囲い生成（☒）
    //------------------------------------------------
    private void CreateOcta()
    {
    }

    //------------------------------------------------
    // マップ囲い生成（□）
    //------------------------------------------------
    private void CreateSqr()
    {       
    }

    //------------------------------------------------
    // 壁パーツ生成
    //------------------------------------------------
    private void CreateParts(float u0, float u1, 
                                            float x, float z, float h)
    {
    }

    //------------------------------------------------
    // テクスチャ更新
    //------------------------------------------------
    private void UpdateTexture()
    {
    }
}
