/*
 * Shows or hides a Nend banner through a static Instance set by the latest Awake; both calls do
 * nothing in ad debug mode.
 */
using UnityEngine;
using NendUnityPlugin.AD;

public class NendBannerManager : MonoBehaviour 
{
	public GameObject m_NendAdBanner; // NendAdBanner Object
	private NendAdBanner m_Banner;
	private static NendBannerManager instance_ = null;
	public static NendBannerManager Instance {
		get { return instance_; }
	}

	void Awake() {
		instance_ = this;
	}

	// 広告表示
	public void Show() {
		
		if ( DebugCommon.IsAdDebugMode() == true ) {
			return;
		}
		
		if ( m_Banner == null ) {
			// Fetched lazily, so Hide has no effect until Show has run once.
			m_Banner = m_NendAdBanner.GetComponent<NendAdBanner>();
		}
			
		if ( m_Banner != null ) {
			m_Banner.Show();
			m_Banner.Resume();
		}
	}

	// 広告非表示
	public void Hide( ) {
		
		if ( DebugCommon.IsAdDebugMode() == true ) {
			return;
		}
		
		if ( m_Banner != null ) {
			m_Banner.Hide();
			m_Banner.Pause();
		}
	}
}
