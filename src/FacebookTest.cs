/*
 * Shows a column of test buttons for Facebook login, logout and feed posting, a Twitter share, a
 * mail send, scene jumps and screen recording. Start sets up the recording wrapper and
 * TwitterShare component that OnGUI uses, and initializes the Facebook manager. OnGUI redraws
 * every pass, choosing login or logout, and start or stop, from the current state.
 */
using UnityEngine;

public class FacebookTest : MonoBehaviour
{
	private LobiRecWrapper	m_lobiRecWrap = null;
	
	private TwitterShare	m_TWS;
	
	void Start ()
	{
		// Requires a scene object with this exact name carrying the wrapper component; Init runs
		// before OnGUI touches it.
		m_lobiRecWrap = GameObject.Find("LobiRecWrap").GetComponent<LobiRecWrapper>();
		DebugCommon.Log(m_lobiRecWrap);
		m_lobiRecWrap.Init();
		
		SingletonMonoBehaviour<FacebookManager>.Instance.Init();
		DebugCommon.Log("Facebook Init Start");
		
		m_TWS = gameObject.AddComponent<TwitterShare>();
	}
	
	void Update ()
	{
			
	}
	
	void OnGUI()
	{
		float x = 10;
		float y = 10;
		float height = 60;
		// Buttons stack downward in 100-pixel slots: 60 high plus a 40 gap.
		float scale = height + 40;
		
		if(SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			if(GUI.Button(new Rect(x, y, 300, height), "FB Loginout")){
				SingletonMonoBehaviour<FacebookManager>.Instance.Logout();
				DebugCommon.Log("Facebook Logout");
			}
		}
		else
		{
			if(GUI.Button(new Rect(x, y, 300, height), "FB Login")){
				SingletonMonoBehaviour<FacebookManager>.Instance.Login();
				DebugCommon.Log("Facebook Login Start");
			}
		}
		// y advances even when a button is hidden, so each button keeps a fixed slot.
		y += scale;
		
		if(SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			if(GUI.Button(new Rect(x, y, 300, height), "FB FeedReq")){
				SingletonMonoBehaviour<FacebookManager>.Instance.ReqFeed("Caption", "Description", "");
				DebugCommon.Log("Facebook FeedReq");
			}
		}
		y += scale;
		
		if(GUI.Button(new Rect(x, y, 300, height), "Go Debugmenu")){
			SingletonMonoBehaviour<SceneManager>.Instance.NextScene("DebugMenu");
		}
		y += scale;
		
		if(GUI.Button(new Rect(x, y, 300, height), "MainTo Test")){
			OpenURLWrapper.SendEMail("tester@mail.example", "subject test", "body test");
		}
		y += scale;

		if(GUI.Button(new Rect(x, y, 300, height), "LobiRec")){
			SingletonMonoBehaviour<SceneManager>.Instance.NextScene("MainScene");
		}
		y += scale;

		if(GUI.Button(new Rect(x, y, 300, height), "Line")){
		}
		y += scale;
		
		if(GUI.Button(new Rect(x, y, 300, height), "Twitter")){
			m_TWS.Share(m_TWS.GetShareCaption(),"","");
		}
		y += scale;
		
		// Recording buttons appear only where the wrapper reports support; start and stop share
		// one slot, chosen by IsCapturing.
		if(LobiRecWrapper.IsSupported())
		{
			if(!m_lobiRecWrap.IsCapturing()){
				if(GUI.Button(new Rect(x, y, 300, height), "Cap Start")){
					m_lobiRecWrap.StartRecoding(false);
				}
			}
			else{
				if(GUI.Button(new Rect(x, y, 300, height), "Cap End")){
					m_lobiRecWrap.StopRecoding();
				}
			}
			y += scale ;
			
			// The post button appears only once a recorded movie exists.
			if(m_lobiRecWrap.HasMovie())
			{
				if(GUI.Button(new Rect(x, y, 300, height), "Cap Post")){
					m_lobiRecWrap.PresentLobiPost("" , "", 0, "", "");
				}
			}
			y += scale ;
		}
	}
}
