/*
 * Base for the debug screens. Subclasses fill a menu of entries with newmenu and add, and OnGUI
 * draws each entry as a centred button scaled to the screen. An entry's scene name goes to
 * onSceneChange and its submenu builder to onMenuChange, while its lr callback can replace the
 * label and draw extra controls. Start fetches the button style, runs onStart and fades in, and
 * Update forwards to onUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMenuBase : MonoBehaviour
{
	public GameObject _debugbtnstyle;     // 当該GameObjectにはDebugBtnStyleが付加される

	public delegate void _CreateMenu();
	public delegate string _OnMenuLR(Rect R);

	protected GUIStyle m_btnstyle;

	protected menu m_menu;
	/// <summary>
	/// Menu built since the last GUI pass; OnGUI swaps it in at its start, so a builder called from
	/// a button click takes effect on the next pass.
	/// </summary>
	protected menu m_menunext;
	/// <summary>
	/// Step counter for the subclasses' onUpdate state machines, reset to 0 in Start.
	/// </summary>
	protected int m_stat;

	public DebugMenuBase()
	{
	}

	protected class menuone
	{
		public string caption;
		public string scenename;
		public _OnMenuLR lr;
		public _CreateMenu cm;

		public menuone()
		{
		}
	}

	protected class menu
	{
		List<menuone> m_menu;

		public menu()
		{
			m_menu=new List<menuone>();
		}

		public void add(string caption, string scenename, _OnMenuLR lr, _CreateMenu cm)
		{
			menuone m=new menuone();
			m.caption=caption;
			m.scenename=scenename;
			m.lr=lr;
			m.cm=cm;
			m_menu.Add(m);
		}

		public int getnum()
		{
			return m_menu.Count;
		}

		public string getcaption(int n)
		{
			// Only the upper bound is checked.
			if (n >= getnum())
			{
				return string.Empty;
			}
			return m_menu[n].caption;
		}

		public string getscenename(int n)
		{
			if (n >= getnum())
			{
				return string.Empty;
			}
			return m_menu[n].scenename;
		}

		public _OnMenuLR getlr(int n)
		{
			if (n >= getnum())
			{
				return null;
			}
			return m_menu[n].lr;
		}

		public _CreateMenu getcm(int n)
		{
			if (n >= getnum())
			{
				return null;
			}
			return m_menu[n].cm;
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_stat = 0;
		m_menu = null;
		m_menunext = null;
		m_btnstyle = getGUIStyle();
		onStart();

		SingletonMonoBehaviour<FadeManager>.Instance.Fadein(0f);
	}

	// Update is called once per frame
	void Update ()
	{
		onUpdate();
	}

	void OnGUI()
	{
		if (m_menunext != null)
		{
			m_menu = m_menunext;
			m_menunext = null;
		}
		if (m_menu == null)
		{
			return;
		}
		menu m=m_menu;

		// Computed in integers: on a 1080x1920 screen a button is 486 by 96 at x 297, the first at
		// y 180 and each next one 144 lower.
		float width_px = 360 * Screen.width/800;
		float height_px = 64 * Screen.height/1280;

		float x = (Screen.width - width_px)/2;//px
		float y = 120 * Screen.height/1280;//px

		float add = height_px+32 * Screen.height/1280;

		bool bSceneChange = false;
		Rect R = new Rect(x, y, width_px, height_px);
		for (int i = 0; i < m.getnum(); i++)
		{
			string caption = m.getcaption(i);
			string scenename = m.getscenename(i);
			_OnMenuLR lr = m.getlr(i);
			_CreateMenu cm = m.getcm(i);
			// A null caption is a spacer: no button is drawn, but the row still advances.
			if (caption != null)
			{
				string s;
				
				s = caption;
				if ((scenename == null)&&(cm == null))
				{
					s = s + "(工事中)";
				}
				if (lr != null)
				{
					s = lr(R);
				}
				if (button(R, s))
				{
					// The scene change is tried before the submenu, and once either succeeds,
					// further presses in this pass are ignored.
					if (!bSceneChange)
					{
						if (onSceneChange(scenename))
						{
							bSceneChange = true;
						}
					}
					if (!bSceneChange)
					{
						if (onMenuChange(cm))
						{
							bSceneChange = true;
						}
					}
					//SE呼び出し
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_Decision" );
				}
			}

			R.y = R.y + add;
		}

		onGUI();
	}

	public virtual void onStart()
	{
	}

	public virtual void onUpdate()
	{
	}

	public virtual void onGUI()
	{
	}

	public virtual bool onSceneChange(string scenename)
	{
		if (scenename == null)
		{
			return false;
		}
		SingletonMonoBehaviour<SceneManager>.Instance.NextScene(scenename);

		return true;
	}

	public virtual bool onMenuChange(_CreateMenu cm)
	{
		if (cm == null)
		{
			return false;
		}
		cm();

		return true;
	}

	protected menu newmenu()
	{
		m_menunext=new menu();
		return m_menunext;
	}

	protected bool button(Rect R,string caption)
	{
		// The button is still drawn during a fade, but its press is dropped.
		bool b = GUI.Button(R,caption,m_btnstyle);
		// フェード処理中は無視
		if (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			return false;
		}
		return b;
	}

	protected GUIStyle getGUIStyle()
	{
		// The _debugbtnstyle prefab is instantiated on each call and must carry DebugBtnStyle.
		var obj = Instantiate( _debugbtnstyle, Vector3.zero, Quaternion.identity ) as GameObject;
		var btnstyle = obj.GetComponent<DebugBtnStyle>();
		return btnstyle.g_btnstyle;
	}
}
