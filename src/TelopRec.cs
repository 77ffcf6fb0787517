/*
 * Shows the Telop_REC child only while recording has started and is neither paused nor stopped,
 * switching it only on change; resuming the app hides it, and the next Update restores it if still
 * recording.
 */
using UnityEngine;

public class TelopRec : MonoBehaviour {
	bool		m_show;
	GameObject	m_gmObj;



	void Awake() {
		m_show = false;
	}


	// Use this for initialization
	void Start () {
		m_gmObj = transform.FindChild("Telop_REC").gameObject;
		m_show = true;
	}

	// Update is called once per frame
	void Update () {
		if( m_gmObj == null ) {
			return;
		}

		bool	show = GameMainData.Instance.RokugaStart && !GameMainData.Instance.RokugaPause && !GameMainData.Instance.RokugaStop;
		if( show != m_show ) {
			m_gmObj.SetActive( show );
		}
		m_show = show;

	}



	void OnApplicationPause( bool flag ) {
		if( m_gmObj == null ) {
			return;
		}

		if( flag == false ) {
			m_gmObj.SetActive( false );
			m_show = false;
		}
	}
}
