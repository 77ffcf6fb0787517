/*
 * Continue button that registers its validators on Awake and, on tap, fades to the GameMain scene
 * over 0.3 seconds when CheckContinue allows it. Update keeps the child Background object's active
 * state equal to CheckContinue's result, which is false, so Background is kept hidden.
 */
using UnityEngine;

public class BtnContinue : MonoBehaviour
{
	ButtonBase			m_Btn				= null;

	// -------------------------------------
	private void	Awake()
	{
		m_Btn = gameObject.GetComponent<ButtonBase>();

		// OnInit runs from Awake, and each further call adds another set of validators.
		OnInit();
	}

	// -------------------------------------
	private void	Update()
	{
		if( m_Btn.gameObject.transform.Find("Background").gameObject.activeSelf != CheckContinue() ) {
			m_Btn.gameObject.transform.Find("Background").gameObject.SetActive(CheckContinue());
		}
	}

	// -------------------------------------
	public void OnInit()
	{
		m_Btn.SetValidEvent(new ButtonBase.valid(ValContinue));
		m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsComm));
		m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSceneChange));
		m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsSysPopShow));
		m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsShare));
		m_Btn.SetValidEvent(new ButtonBase.valid(m_Btn.IsTutorial));

	}

	// -------------------------------------
	public void	OnTapContinue()
	{
		if( CheckContinue() == true ) {
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain", 0.3f);
		}
	}

	// -------------------------------------	メソッド
	public bool ValContinue()
	{
		// 遷移中
		if( GHData.Doc.IsPointChange() ) {
			return false;
		}

		// 特別なウィンドウ表示中
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true ) {
			return false;
		}

		// テロップ表示中
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>() == false ) {
			return false;
		}

		// A zero security code, or a saved state other than GameStart or GameRetry, means there is
		// no game to continue.
		if (SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode == 0 ||
		   (SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState != GameSaveData.GameStateE.GameStart &&
			SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState != GameSaveData.GameStateE.GameRetry)) {
			return false;
		}
		return true;
	}

	private bool CheckContinue()
	{
		return false;
	}
}
