/*
 * Drives one floating marker sprite: it starts hidden, takes mesh UVs from
 * GameMainFunction.GetTexureDivisionUV with a 4 by 4 division, and is placed, rotated and shown by
 * its owner.
 */
using UnityEngine;

/*
	表示用のオブジェクトを管理
*/
public class TapMarkerAir : MonoBehaviour
{
	private readonly float _SCALE = GameDef.CELL_SIZE;

	private MeshFilter m_mf = null;
	private int m_cnt = 0;
	
	private void Start()
	{
		GetComponent<Renderer>().enabled = false;
		this.transform.localScale = new Vector3(_SCALE,_SCALE,1.0f);
		m_mf = gameObject.GetComponent<MeshFilter>();
		SetPattern(15);
	}

	private void Update()
	{
    
	}
	
	public void SetPattern(int patno)
	{
		// Skips the call while Start has not yet fetched the mesh filter.
		if(m_mf == null)
		{
			return;
		}
		m_mf.mesh.uv = GameMainFunction.GetTexureDivisionUV(4,4, patno);
	}
	
	public void SetShow(bool flag)
	{
		GetComponent<Renderer>().enabled = flag;
	}
	
	public void SetRot(Quaternion q)
	{
		transform.rotation = q;
	}
	
	public void SetPos(Vector3 P)
	{
		transform.position = P;
	}
}
