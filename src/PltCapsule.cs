/*
 * Drives one capsule slot in a nine-position draw: it shows the capsule, lets the player toggle a
 * selection, holds the draw result and plays an opening animation with smoke. OnInit moves the
 * state from Init to Wait, and taps toggle it between Wait and Wait_Select. SetResult then
 * prepares the icon and label while keeping them hidden. PlayAnimStart sets End_Result and starts
 * PlayAnim, which moves through Play_Smoke to End_Smoke. The owner is notified through
 * OnTapCapsule, OnTapCapsuleOff and CapsuleAnimEnd, and each of these must be assigned before it
 * fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PltCapsule : PlateBase
{
	static string s_CapsuleSprBaseName = "SeisyunBall_01_L";		// スタンプ用スプライト名

	/// <summary>
	/// カプセルの状態管理
	/// </summary>
	public enum CapsuleState
	{
		Init = 0,
		Wait,
		Wait_Select,
		Wait_Result,
		End_Result,
		Play_Smoke,
		End_Smoke
	};

	/// <summary>
	/// プレート生成時にセットするデリゲート
	/// </summary>
	/// 
	/// カプセルのタップ時
	public EventDelegate.Callback OnTapCapsule;
	/// 結果表示状態にてカプセルのボタンをオフ
	public EventDelegate.Callback OnTapCapsuleOff;
	/// プレートのアニメーション終了時
	public EventDelegate.Callback CapsuleAnimEnd;
	/// プレートのボタンが押せるかの判定
	public ButtonBase.valid ValCapsule;

	/// <summary>
	/// 表示用アイコンが存在するアトラス
	/// </summary>
	public List<UIAtlas> m_AtlasList;		//スタンプ用アトラス

	private Animator m_Anim;				// アニメの制御

	private UISprite m_SprCapsule;			// カプセル
	private UISprite m_SprSelect;			// 選択マーカー
	private UISprite m_SprIcon;				// 内容物

	private GameObject m_SprShadow;			// BaseShadow

	/// <summary>
	/// Prefab cloned under m_SmokeParent each time PlayAnim runs; the clone is kept in
	/// m_SmokeObject.
	/// </summary>
	public GameObject m_Smoke;				// スモークオブジェクト of this script

	private GameObject m_SmokeObject;		// プレハブから生成したスモーク
	private GameObject m_SmokeParent;		// スモーク用の親

	private GameObject m_SelectObj;			//選択状態表示オブジェクト

	private string m_SprCouponName;			// クーポン系アイテムみ表示するスプライト用クーポンID
	/// <summary>
	/// Result text with an NGUI colour tag, built by SetResult and written to the label only by
	/// PlayAnimStart.
	/// </summary>
	private string m_LblNum;				// 表示数量格納用

	private bool m_CapsuleSprActive = false;

	[SerializeField]
	private int m_CapsuleNo = 0;

	[SerializeField]
	private CapsuleState m_CapsuleState;					// 外部取得用の状態管理

	[SerializeField]
	private bool m_IsPlayResult = false;					// 抽選結果を表示中

	[SerializeField]
	private bool m_IsSelect = false;						// 選択８テート

	// カプセル位置ごとのスモーク演出の位置
	private readonly Vector3[] m_SmokePos =
	{
		new Vector3(-516f, 230f, 0f), new Vector3(0f, 230f, 0f), new Vector3(516f, 230f, 0f),
		new Vector3(-516f, -250f, 0f), new Vector3(0f, -250f, 0f), new Vector3(516f, -250f, 0f),
		new Vector3(-516f, -700f, 0f), new Vector3(0f, -700f, 0f), new Vector3(516f, -700f, 0f)
	};

	public int GetCapsuleNo
	{
		get { return m_CapsuleNo; }
	}
	public CapsuleState GetCapsuleState
	{
		get { return m_CapsuleState; }
	}
	public bool IsPlayResult
	{
		get { return m_IsPlayResult; }
	}
	public bool IsSelect
	{
		get{ return m_IsSelect; }
	}

	/// <summary>
	/// awake
	/// プレートのインスタンスを作成し,plateBaseの親を取得
	/// プレートを継承している場合 基本的に Awake は継承すること
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_Anim = gameObject.GetComponent<Animator>();

		// These child paths come from the prefab; if one is missing, FindChild returns null and
		// Awake throws.
		m_SprCapsule = transform.FindChild("btnbg/SprCapsule2").gameObject.GetComponent<UISprite>();
		m_SprSelect = transform.FindChild("btnbg/SprSelect").gameObject.GetComponent<UISprite>();
		m_SprIcon = transform.FindChild("btnbg/SprIcon").gameObject.GetComponent<UISprite>();

		//影は直接参照しておく
		m_SprShadow = m_SprIcon.transform.FindChild("SprShadow").gameObject;

		m_SmokeParent = transform.FindChild("btnbg/ObjSmoke").gameObject;

		m_SelectObj = transform.FindChild("btnbg/SprSelect").gameObject;

		// Because Awake also resets, the state reads Init even before OnInit is called.
		CapsuleReset();
	}

	void Update()
	{

	}

	/// <summary>
	/// pos_i indexes the nine smoke positions, laid out three per row starting top-left, so it must
	/// be between 0 and 8.
	/// </summary>
	public void OnInit(int pos_i, string sprName, string couponName = "ETAT_001")
	{
		CapsuleReset();

		// カプセルナンバー。基本的には座標番号。
		m_CapsuleNo = pos_i;

		// スモーク演出の位置
		m_SmokeParent.transform.localPosition = m_SmokePos[pos_i];

		// 非表示
		m_SprIcon.gameObject.SetActive(false);

		// 抽選結果のアイテムの個数
		SetLabelText("LblNum", string.Empty);

		// カプセルを開けるまでは明るくしておく
		m_SprIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// 選択表示オブジェクト非表示
		m_SelectObj.SetActive(false);

		// m_ButtonListをつかってる場合はボタンの初期化が必要
		if (!ReferenceEquals(m_ButtonList, null))
		{
			// Rebinds the plate button to OnTapPlate, gated by ValPlate.
			SetBtnLink(name, OnTapPlate, ValPlate);

			// プレートのボタンセットは終了したのでコール
			BtnInitEnd();
		}

		// アニメもリセット
		m_Anim.Rebind();

		// スプライト名 "EBAT_" を数字に変換して、カテゴリのスプライトにする。
		int sprnum = StringConvert.GetSym2Int(sprName, "EBAT_", 0);

		m_SprCapsule.spriteName = sprName;
		// The number taken from the capsule sprite name is zero-padded to three digits for the
		// marker; for example, 7 gives "ECAT_007".
		m_SprSelect.spriteName = "ECAT_" + string.Format("{0:D3}", sprnum);

		m_SprCouponName = couponName;

		// ValPlate accepts taps only from Wait or Wait_Select, so the capsule becomes tappable
		// here.
		m_CapsuleState = CapsuleState.Wait;
	}

	/// <summary>
	/// 抽選結果のセット
	/// </summary>
	/// <param name="type"></param>
	/// <param name="itemId"></param>
	/// <param name="num"></param>
	public void SetResult(NWEventList.RewardType type, int itemId, int num)
	{
		m_SprIcon.gameObject.SetActive(true);

		int iconType = 0;

		// Maps the reward type to an icon category; any type not listed keeps 0, the gold
		// category.
		switch (type)
		{
			// ゴールド
			case NWEventList.RewardType.GOLD:
				{
					iconType = 0;
					break;
				}
			// コイン
			case NWEventList.RewardType.COIN:
				{
					iconType = 4;
					break;
				}
			// 恋育サモン
			case NWEventList.RewardType.BALL:
				{
					iconType = 1;
					break;
				}
			// サモンチケット
			case NWEventList.RewardType.TICKET:
				{
					iconType = 3;
					break;
				}
			// アイテム
			case NWEventList.RewardType.ITEM:
				{
					iconType = 2;
					break;
				}
			// クーポン
			case NWEventList.RewardType.COUPON:
				{
					iconType = 7;
					break;
				}
		}

		GHData.IconData data = GHData.Doc.GetIconData((GHData.IconType)iconType, string.Empty, itemId);

		//クーポン系アイテムはテーブルから持ってきたスプライト名がカブるので特殊な処理
		if (type == NWEventList.RewardType.COUPON
			&& m_SprCouponName != string.Empty)
		{
			// For coupons, the coupon name given to OnInit replaces the table sprite name, while
			// the atlas still comes from the icon data.
			m_SprIcon.spriteName = m_SprCouponName;
			m_SprIcon.atlas = m_AtlasList[data.AtlasNo];
		}
		else
		{
			m_SprIcon.spriteName = data.SpriteName;
			m_SprIcon.atlas = m_AtlasList[data.AtlasNo];
		}

		// Size index 5 always selects the same entry of the icon size table.
		m_SprIcon.width = (int)data.Size[5].x;
		m_SprIcon.height = (int)data.Size[5].y;

		// 行の中の表示物によって影を非表示にする
		m_SprShadow.SetActive(iconType.Equals(4));

		// 選択判定によって色替え
		string labelStr = "[ff0000]";
		// A selected capsule gets a red label and an unselected one a dark grey label.
		if (!m_IsSelect)
		{
			labelStr = "[363636]";
		}

		// Gold amounts get thousands separators, so 12345 becomes "12,345"; other rewards show
		// padding, "×" and the count.
		if (type == NWEventList.RewardType.GOLD)
		{
			labelStr += string.Format("{0:#,0}", num);
		}
		else
		{
			labelStr += "        ×" + num;
		}

		m_LblNum = labelStr;

		// The icon and marker are hidden again so nothing shows before the animation; AnimSE_02
		// turns the icon back on.
		m_SprIcon.gameObject.SetActive(false);
		m_SelectObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// 結果内容のアニメ用のスプライト表示と
	/// アニメーションの開始
	/// </summary>
	public void PlayAnimStart()
	{
		// 抽選結果の表示
		SetLabelText("LblNum", m_LblNum);

		// アニメ開始
		m_IsPlayResult = true;
		// PlayAnim's first step overwrites this state with Play_Smoke at once.
		m_CapsuleState = CapsuleState.End_Result;

		StartCoroutine("PlayAnim");
	}

	/// <summary>
	/// プレート単位のステータスリセット処理
	/// </summary>
	public void CapsuleReset()
	{
		m_CapsuleNo = 0;

		m_CapsuleState = CapsuleState.Init;

		m_IsPlayResult = false;

		m_IsSelect = false;

		m_CapsuleSprActive = false;
	}

	/// <summary>
	/// プレートをタップ時のコールバック
	/// </summary>
	public void OnTapPlate()
	{
		// シングルタップで選択選ばれたらマークを表示させる
		if (m_CapsuleState == CapsuleState.Wait)
		{
			// A tap in Wait selects the capsule; a tap in any other state deselects it and returns
			// to Wait.
			m_CapsuleState = CapsuleState.Wait_Select;

			m_IsSelect = true;

			m_SelectObj.SetActive(true);

			OnTapCapsule();
		}
		// ダブルタップで選択が取り消されたら選択マークを非表示に
		else
		{
			m_CapsuleState = CapsuleState.Wait;

			m_IsSelect = false;

			m_SelectObj.SetActive(false);

			OnTapCapsuleOff();
		}
	}

	/// <summary>
	/// プレートが押せるか判定する
	/// 
	/// bool型を返す処理はボタンに設定可能な関数群
	/// カスタマイズすることで、決まった形にも使用出来る
	/// </summary>
	/// <returns></returns>
	public bool ValPlate()
	{
		// A tap is allowed only when both the owner's ValCapsule check and the capsule state
		// permit it.
		if (!ValCapsule())
		{
			return false;
		}

		if (m_CapsuleState == CapsuleState.Wait
			|| m_CapsuleState == CapsuleState.Wait_Select)
		{
			return true;
		}

		return false;
	}

	#region 抽選結果のアニメーション

	/// <summary>
	/// カプセルの演出再生メソッド
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayAnim()
	{
		//カプセルの演出開始合図
		m_CapsuleState = CapsuleState.Play_Smoke;
		SetLabelActive("LblNum", false);

		// AnimState 1 starts the opening animation, and the one-frame yield lets it begin before
		// the smoke is spawned.
		m_Anim.SetInteger("AnimState", 1);

		yield return 0;

		// スモークの描画
		m_SmokeObject = PrefabController.CloneAsChildren(m_Smoke, m_SmokeParent.transform, PrefabController.CloneMode.KeepRotate);
		m_SmokeObject.transform.localPosition = Vector3.zero;
		m_SmokeObject.transform.localScale = Vector3.one;
		ParticleSystem ps = m_SmokeObject.GetComponent<ParticleSystem>();

		UISprite parent = m_SmokeParent.GetComponent<UISprite>();

		// An unselected capsule dims its icon to dark grey at 0.8 alpha, so the chosen capsule
		// stands out.
		if (!m_IsSelect)
		{
			m_SprIcon.color = new Color(0.25f, 0.25f, 0.25f, 0.8f);
		}

		do
		{
			// Each frame the particle start colour copies the smoke parent sprite colour; once
			// that alpha reaches 0, AnimEnd sets End_Smoke and the loop exits at its next check.
			ps.startColor = parent.color;

			if (ps.startColor.a <= 0)
			{
				AnimEnd();
			}

			yield return 0;
		} while (m_CapsuleState != CapsuleState.End_Smoke);

		// When the smoke ends, the capsule sprite is hidden and the result label is shown over the
		// icon.
		m_SprCapsule.cachedGameObject.SetActive(false);

		SetLabelActive("LblNum", true);
	}
	public void AnimSE_01() {}
	public void AnimSE_02()
	{
		m_SprIcon.gameObject.SetActive(true);
	}

	// アニメーションの終了
	public void AnimEnd()
	{
		// AnimEnd may also be called from outside PlayAnim; in either case PlayAnim's loop stops
		// after its next yield.
		m_CapsuleState = CapsuleState.End_Smoke;

		CapsuleAnimEnd();
	}
	
	#endregion

	// スモークエフェクトを破棄する
	public void SmokeDestroy()
	{
		// Does nothing if no smoke has been spawned.
		if (m_SmokeObject != null)
		{
			Destroy(m_SmokeObject);
		}
	}
}
