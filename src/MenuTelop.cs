/*
 * Scrolls a list of telop messages across one label from right to left, one message at a time,
 * cycling back to the first after the last. Awake records the label's starting height and
 * registers this menu with MenuManager, and OnOpen clears the label and loads the messages. Update
 * then starts the TelopUpdate coroutine when ValTelop allows it, and stops it and blanks the label
 * when a window becomes active. The IsInit flag links these two decisions so the coroutine is
 * started only once per allowed period. When nothing else is busy, the Android back key asks
 * whether to return to the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuTelop : MenuBase
{
	/// <summary>
	/// The label message.
	/// </summary>
	UILabel m_LblMessage = null;

	/// <summary>
	/// The Posison
	/// </summary>
	int m_BasePosY = 0;
	/// <summary>
	/// Starting X of every message; the label moves leftward from here.
	/// </summary>
	readonly int m_BasePosX = 426;

	/// <summary>
	/// The Speed
	/// </summary>
	readonly float m_Speed = -3.0f;

	/// <summary>
	/// True from the moment Update starts TelopUpdate until Update's stop branch or OnOpen clears
	/// it, so Update does not start a second copy.
	/// </summary>
	bool IsInit = false;

	/// <summary>
	/// Telops
	/// </summary>
	List<MenuDataTelop.MenuTelop> m_dt = null;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	override protected void Awake()
	{
		m_MenuWindow = gameObject.AddComponent<MenuListView>();
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		m_LblMessage = gameObject.GetComponentInChildren<UILabel>();

		// Read once, so every message restarts at this same height.
		m_BasePosY = (int)m_LblMessage.transform.localPosition.y;
		m_LblMessage.text = string.Empty;
	}

	override protected void Start()
	{
		BtnInitEnd();
	}

	override protected void OnOpen()
	{
		m_LblMessage.text = string.Empty;
		IsInit = false;

		m_dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataTelop>().GetDataAll();
	}

	void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			// ウインドウ展開中は処理しない
			return;
		}
		AndroidEscape();

		// The stop branch needs both ValTelop false and a window active, so a menu such as
		// ListEvent that is open without an active window leaves the scroll running.
		if (IsInit && !ValTelop() && SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			// The coroutine was started by name, so it has to be stopped by the same string.
			StopCoroutine("TelopUpdate");
			m_LblMessage.text = string.Empty;
			IsInit = false;
		}
		else if (!IsInit && ValTelop())
		{
			StartCoroutine("TelopUpdate");
			IsInit = true;
		}
	}

	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		// Each of these guards ignores the back key while another system is busy: a popup, a scene
		// change, a fade, communication, a window transition, the tutorial or an active window.
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return;
		}
		if (SingletonMonoBehaviour<SceneManager>.Instance.IsSceneChange())
		{
			return;
		}
		if (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			return;
		}
		if (IsComm())
		{
			return;
		}
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			// ウインドウ展開中は処理しない
			return;
		}

		if(AppData.Doc.IsTutorial())
		{
			return;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return;
		}

		StartCoroutine("BackTitle");
	}

	IEnumerator BackTitle()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.BACK_TITLE_YN, string.Empty);
		// Waits frame by frame until the yes/no popup closes, so GetResult below reads the user's
		// answer.
		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}
		if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_YES)
		{
			// ゲームデータをクリア
			GHData.Clear();
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
		}
	}

	IEnumerator TelopUpdate()
	{
		int telopno = 0;
		int maxpos = 0;

		// Reloaded on every run, so the scroll uses the current list.
		m_dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataTelop>().GetDataAll();
		// With an empty list the loop body never runs and control goes straight to TelopFinished.
		while (telopno < m_dt.Count)
		{
			m_LblMessage.transform.localPosition = new Vector3(m_BasePosX, m_BasePosY);
			m_LblMessage.text = m_dt[telopno].Message;
			// X at which the label counts as fully scrolled off; for a label 300 wide this is
			// -(426+300) = -726.
			maxpos = ((m_BasePosX + m_LblMessage.width) * -1);

			// Holds the new text at the start position for one frame before it begins moving.
			yield return 0;

			int i = 0;
			while (maxpos < (int)m_LblMessage.transform.localPosition.x)
			{
				// Position comes from the frame count rather than adding to the current X; at -3
				// per frame, going from 426 to -726 takes 384 frames.
				float nextpos = m_BasePosX + (i * m_Speed);
				m_LblMessage.transform.localPosition = new Vector3(nextpos, m_BasePosY);
				yield return 0;
				i++;
			}

			// Wrapping to 0 keeps the outer loop cycling forever while the list has entries.
			telopno++;
			// テロップが複数ある場合、繰り返したい半永久ループ
			if(telopno == m_dt.Count)
			{
				telopno = 0;
			}
			// Pauses five frames between messages.
			int wait = 5;
			do
			{
				wait--;
				yield return 0;
			} while (wait > 0);
		}
		TelopFinished();
	}

	private void TelopFinished()
	{
		StopCoroutine ("TelopUpdate");

		// With no data, the coroutine stays stopped but IsInit stays true, so Update does not
		// restart it until OnOpen resets the flag.
		if (m_dt.Count <= 0)
		{
			DebugCommon.Log("Telop Data is None.");
			return;
		}
		StartCoroutine ("TelopUpdate");
	}

	/// <summary>
	/// Ons the tap close.
	/// </summary>
	public override void OnTapClose()
	{
		StopCoroutine("TelopUpdate");

		// テロップが途中だった際、初期位置に戻す
		m_LblMessage.transform.localPosition = new Vector3((m_BasePosX + m_LblMessage.width) * -1, m_BasePosY);

		base.OnTapClose();
	}

	/// <summary>
	/// The telop may run only when no window is active and none of the listed menus is open.
	/// </summary>
	public bool ValTelop()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return false;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListEvent>())
		{
			return false;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListCollection>())
		{
			return false;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListMessageBox>())
		{
			return false;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListItem>())
		{
			return false;
		}
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListOption>())
		{
			return false;
		}
		return true;
	}
}
