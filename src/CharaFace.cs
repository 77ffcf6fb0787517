/*
 * Changes a character's facial expression by shifting the UVs of the face mesh along a texture
 * split into 16 horizontal cells, and switches the face renderer between two serialized materials.
 * Setting must run first to find the mesh under the head node and snapshot its original UVs.
 * ChangeFaceType then rebuilds offset UVs from that snapshot.
 */
using UnityEngine;

public class CharaFace : MonoBehaviour
{
	public enum FaceType
	{
		Normal = 0,					// 通常
		Cry = 1,					// 泣き
		Laugh = 2,					// 高笑い
		Angry = 3,					// 怒り
		Yatta = 4,					// やった顔
		UruUru = 5,					// 誕生チャーン目うるうる
		Fufufu = 6,					// ふふふ
		Blue = 7,					// 青ざめ
		Num = 8,
	}

	[SerializeField] private FaceType	m_CurrentFaceType;		// 現在の表示

	[SerializeField]
	private Material[] m_Material;

	private MeshFilter m_MeshFilter;
	private GameObject m_GameObj;

	private Vector2[] m_UVOrg;
	private Vector2[] m_UV;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{		
		m_CurrentFaceType = FaceType.Normal;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}

	//_NodeHeadは「顔/頭」まで
	public void Setting(Transform _NodeHead) {
		// Only direct children are checked, and the first one with a MeshFilter is used. If none
		// is found, m_UV stays null and ChangeFaceType only records the type.
		for(int i=0; i<_NodeHead.transform.childCount; i++)
        {
			GameObject child = _NodeHead.transform.GetChild(i).gameObject;
			if(child != null && child.GetComponent<MeshFilter>() != null) {
				m_MeshFilter = child.GetComponent<MeshFilter>();
				m_GameObj = child;
				break;
			}
		}
		if(m_MeshFilter == null) {
			return;
		}
		//Mesh に 割り当てられているか確認
		if(m_MeshFilter.sharedMesh == null) {
			return;
		}
		//UVがなかったらアウト
		if(m_MeshFilter.sharedMesh.uv == null) {
			return;
		}
		
		//mesh { set; get; } は更新負荷が高いので、あらかじめ、Meshのコピーを保存して、meshUV { set; get; } で使用する
		m_UVOrg = new Vector2[m_MeshFilter.sharedMesh.uv.Length];
		for(int i=0; i<m_UVOrg.Length; i++) {
			m_UVOrg[i] = m_MeshFilter.sharedMesh.uv[i];
		}
		m_UV = new Vector2[m_UVOrg.Length];
		for(int i=0; i<m_UV.Length; i++) {
			m_UV[i] = m_UVOrg[i];
		}
	}


	public void ChangeFaceType(FaceType _FaceType)
	{
		if(m_CurrentFaceType == _FaceType) {
			return;
		}
		// The type is stored before the UV check, so a later call with the same type returns early
		// even if no UVs were ever applied.
		m_CurrentFaceType = _FaceType;

		if(m_UV == null) {
			return;
		}
		
		//テクスチャ横16分割
		int pat = 16;
		Vector2 ofs;
		// Example: Cry (1) gives 1/16 = 0.0625 and Blue (7) gives 0.4375. The offset is always
		// added to the original UVs, so changes never accumulate.
		ofs.x = (float)((int)_FaceType) / (float)pat;
		ofs.y = 0.0f;

		for(int i=0; i<m_UVOrg.Length; i++) {
			m_UV[i] = m_UVOrg[i] + ofs;
		}
		m_MeshFilter.mesh.uv = m_UV;
	}

	public FaceType GetFaceType()
	{
		return m_CurrentFaceType;
	}

	public void ChangeFaceMaterial(bool _Type) {
		if(_Type) {
			// True selects element 1 and false selects element 0. This needs Setting to have found
			// a child and the array to hold at least two materials.
			m_GameObj.GetComponent<MeshRenderer>().material = m_Material[1];
		}
		else {
			m_GameObj.GetComponent<MeshRenderer>().material = m_Material[0];
		}
	}
}
