/*
 * Turns mouse button 0 into a drawn route and keeps marker sprites showing it. Each Update first
 * reads input: a press on the player's cell, or on a raycast-hit player, starts a new route in
 * TapRoute, a press on the route's last cell resumes it, and drags feed cells in. Release sets
 * m_TapEnd until Clear or ClearRetry. The same frame then refreshes the cursors, the pooled route
 * markers, the direction arrows and, in tutorials, the forced-route markers. Awake builds the
 * pools before Create, SetEnable or Clear are used.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/*
	タップ入力の管理
*/
public class TapParts : MonoBehaviour
{
	/// <summary>
	/// Size of m_MarkerShow; SetMakerShow ignores indices at or above it.
	/// </summary>
	private const int MAXTAP = 500;
	private static readonly Vector3 TapMarkerOfs = new Vector3(0.1f, 0.25f, -0.18f);	// 物理破綻を避けるためオブジェクトとマーカーに隙間をあける。

	public GameObject _TapMarker = null;
	public GameObject _TapMarkerAir = null;
	public GameObject _TapMarkerTutorial = null;

	[SerializeField]
	private bool			m_Enable;
	[SerializeField]
	private bool			m_IsTap;
	[SerializeField]
	private bool			m_TapStart;
	[SerializeField]
	private bool			m_TapEnd;
	/// <summary>
	/// Cycles 0 to 29 each frame and drives the floor cursor blink and the sine bounce of the
	/// floating cursors.
	/// </summary>
	[SerializeField]
	private int				m_Counter;

	[SerializeField]
	private TapMarker		m_CursorFloor = null;
	[SerializeField]
	private TapMarkerAir	m_CursorAir = null;
	[SerializeField]
	private List<TapMarkerAir>	m_CursorTutorial = null;
	[SerializeField]
	private TapMarkerAir	m_CursorRouteTop = null;
	[SerializeField]
	private List<TapMarker> m_TapMarker = null;
	[SerializeField]
	private List<TapMarker> m_arrow = null;
	[SerializeField]
	private List<TapMarker>	m_ForceRoute = null;

	[SerializeField]
	private TapRoute	m_TapRoute;

	[SerializeField]
	private bool[]		m_MarkerShow = null;

	/// <summary>
	/// Set when the press was accepted through a raycast hit on the player rather than on the
	/// player's cell; drag input is held back while it is set.
	/// </summary>
	[SerializeField]
	private bool		m_FakeTapPlayer = false;
	[SerializeField]
	private Vector3		m_FakeTapPlayerPosScreen = new Vector3(0, 0, 0);

	/// <summary>
	/// Route length recorded when a press resumed the route at its last cell; IsTapRouteTop reports
	/// a release made while this is still non-zero.
	/// </summary>
	[SerializeField]
	private int			m_TapRouteTopNum = 0;
	[SerializeField]
	private float		m_TapRouteTopTime = 0f;

	private readonly float SqrMagnitudeFakeTapPlayerClear = 12f * 12f;		// 動いてると判断するクリアの長さの2乗(12ピクセル)

	private void Awake()
	{
		m_Enable = false;
		m_IsTap = false;
		m_TapStart = false;
		m_TapEnd = false;
		m_Counter = 0;
		m_TapRoute = new TapRoute ();

		// Eight tutorial cursors and one route-top cursor are made unparented. The floor cursor
		// and the four arrows are parented to this object.
		m_CursorFloor = clone (_TapMarker);
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorTutorial.Add(cloneair(_TapMarkerAir));
		m_CursorRouteTop = cloneair(_TapMarkerAir);

		m_TapMarker = new List<TapMarker> ();
		m_arrow = new List<TapMarker>();
		for (int i = 0; i < 4; i++) 
		{
			m_arrow.Add (clone(_TapMarker));
		}

		m_TapRoute.Init ();
		m_MarkerShow = new bool[MAXTAP];

		m_FakeTapPlayer = false;

		// Forced-route markers exist only in tutorials, one per forced cell; updateForceRoute
		// indexes them with the same list.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial())
		{
			List<int> _ListForceRoute = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ForceRouteList;
			m_ForceRoute = new List<TapMarker>();
			for (int i=0; i<_ListForceRoute.Count; i++)
			{
				m_ForceRoute.Add (clone (_TapMarker));
			}
		}
	}

	/// <summary>
	/// Input runs first so every cursor and marker below reflects this frame's route; the counter
	/// advances last.
	/// </summary>
	private void Update()
	{
		updateInput ();
		updateCursorFloor();
		updateCursorAir();
		for (int i = 0; i < m_CursorTutorial.Count; i++)
		{
			updateCursorTutorial(i);
		}
		updateCursorRouteTop();
		updateTapMarker ();
		updateArrow ();
		updateForceRoute ();

		m_Counter++;
		if (m_Counter >= 30) 
		{
			m_Counter = 0;
		}
	}

	private void updateInput()
	{
		if (!m_Enable) 
		{
			return;
		}
		if (m_TapEnd) 
		{
			return;
		}
		// 最初のリトライ後で説明がないならやりなおし入力はしない
		if (GameStageData.Instance.StageID == 3 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum()>0 &&
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4) &&
			!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5))
		{
			return;
		}

		// _IsDowm is true only on the frame the button goes from released to pressed.
		bool _LastTap = m_IsTap;
		m_IsTap = Input.GetMouseButton (0);
		bool _IsDowm = _LastTap == false && m_IsTap;

		if (m_IsTap) 
		{
			// 押されている
			Vector3 _PosScreen = Input.mousePosition;
			Vector3 _PosWorld;
			SingletonMonoBehaviour<GameCameraManager>.Instance.CalcScreenToWorldPoint(_PosScreen, out _PosWorld);
			int _AtrID = GameMapAtr.PosToAtrID(_PosWorld);
			

			// スタートしていない
			if (m_TapStart == false) 
			{
				if (_IsDowm) 
				{
					// ダウンしたときだけ反応をみる。

					// プレイヤー上でダウンしたか?

					// 直前のタッチがプレイヤー上でなぞられてないかチェック
					if(_AtrID != m_TapRoute.GetPlayerAtrID())
					{
						// The player found by the raycast lends its own cell. The press point is
						// kept so later movement can be measured.
						CharaParts _TapChara = GetTapChara(_PosScreen, true);
						if (_TapChara != null) 
						{
							_AtrID = _TapChara.GetAtrID();
							m_FakeTapPlayer = true;
							m_FakeTapPlayerPosScreen = _PosScreen;
						}
					}

					// A press on the player discards any earlier route and starts a new one from
					// the player's cell.
					if (_AtrID == m_TapRoute.GetPlayerAtrID()) 
					{
						if (m_TapRoute.GetRouteNum() != 0)
						{
							m_TapRoute.Clear ();
						}
						OnTapRoute (_AtrID, _PosWorld);
						m_TapStart = true;
						return;

					}
					else if(m_TapRoute.GetRouteNum()!= 0 && _AtrID == m_TapRoute.GetRouteLast())
					{
						// 端(f上でスタート出来たら再開)
						OnTapRoute (_AtrID, _PosWorld);
						// Resuming records the current length for IsTapRouteTop. The drag sound is
						// played here directly because OnTapRoute plays it only when the length
						// changes.
						m_TapStart = true;
						m_TapRouteTopNum = m_TapRoute.GetRouteNum();
						SE_Drag();
						return;
					}
				}
			}
			// スタートしている
			else
			{
				if (m_FakeTapPlayer)
				{
					// For example, a press 5 px from the player's screen point that moves 15 px
					// away to a spot 20 px from the player gives 225 >= 144 and 400 > 25. The flag
					// then clears and this frame's cell is fed below.
					Vector3 _TapDelta = _PosScreen - m_FakeTapPlayerPosScreen;
					Vector3 _PosWorldTmp = GameMapAtr.AtrIDToPos(m_TapRoute.GetPlayerAtrID());
					Vector3 _PosScreenPlayer = SingletonMonoBehaviour<GameCameraManager>.Instance.CalcWorldPointToScreenPoint(_PosWorldTmp);
					Vector3 _PlayerDelta = m_FakeTapPlayerPosScreen - _PosScreenPlayer;
					Vector3 _TouchDelta = _PosScreen - _PosScreenPlayer;

					if (_TapDelta.sqrMagnitude >= SqrMagnitudeFakeTapPlayerClear && _TouchDelta.sqrMagnitude > _PlayerDelta.sqrMagnitude)
					{
						// 最初の位置から十分離れていて、その時点でプレイヤーの位置より遠かったらプレイヤーじゃない。
						m_FakeTapPlayer = false;
					}
				}

				if (m_FakeTapPlayer == false)
				{
					OnTapRoute(_AtrID, _PosWorld);
				}
			}
		}
		// 押されていないとき
		else 
		{
			// After this release, updateInput returns early until Clear or ClearRetry resets
			// m_TapEnd.
			if (m_TapStart)
			{
					// 1個だけのルートは無かったことにする
					if(m_TapRoute.GetRouteNum()==1)
					{
						m_TapRoute.Clear ();
					}

					// 終了
					m_TapEnd = true;
			}
			m_FakeTapPlayer = false;
		}

		// The route-top state lasts only while the resumed route keeps its length and the
		// accumulated time stays at or under 0.5 s.
		if (m_TapRouteTopNum > 0)
		{
			m_TapRouteTopTime += Time.deltaTime;
			if (m_TapRouteTopTime > 0.5f)
			{
				m_TapRouteTopNum = 0;
			}
			if (m_TapRouteTopNum != m_TapRoute.GetRouteNum())
			{
				m_TapRouteTopNum = 0;
			}
		}
	}

	/// <summary>
	/// The length is compared before and after TapRoute.OnTapRoute so the drag sound plays only
	/// when it changes.
	/// </summary>
	private void OnTapRoute(int atrid , Vector3 worldPos)
	{
		int _PrevNum = m_TapRoute.GetRouteNum ();
		m_TapRoute.OnTapRoute (atrid, worldPos);
		if (m_TapRoute.GetRouteNum () != _PrevNum)
		{
			// AtrIDが変化
			SE_Drag ();
		}
	}

	private void SE_Drag()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_Drag");
	}

	public void Clear()
	{
		m_IsTap = false;
		m_TapStart = false;
		m_TapEnd = false;
		m_TapRoute.Clear ();
		m_FakeTapPlayer = false;
		for (int i=0; i<m_MarkerShow.Length; i++)
		{
			m_MarkerShow[i] = true;
		}
		m_TapRouteTopNum = 0;
		m_TapRouteTopTime = 0f;
	}

	/// <summary>
	/// Resets input for another attempt but keeps the route and the marker show flags, unlike
	/// Clear.
	/// </summary>
	public void ClearRetry ()
	{
		m_IsTap = false;
		m_TapStart = false;
		m_TapEnd = false;
		m_FakeTapPlayer = false;
		m_TapRouteTopNum = 0;
		m_TapRouteTopTime = 0f;
	}

	/// <summary>
	/// Turning input on from off restarts m_Counter so the blink and bounce begin at phase 0.
	/// </summary>
	public void SetEnable(bool flag)
	{
		if (!m_Enable && flag) 
		{
			m_Counter = 0;
		}
		m_Enable = flag;
		if (! m_Enable) 
		{
			m_FakeTapPlayer = false;
		}
	}
	

	public bool IsTapStart()
	{
		return m_TapStart;
	}

	public bool IsTapEnd()
	{
		return m_TapEnd;
	}

	/// <summary>
	/// True only when a started press has ended while m_TapRouteTopNum was still non-zero, for
	/// example a press on the route end released without changing the route.
	/// </summary>
	public bool IsTapRouteTop()
	{
		if (!m_TapStart) 
		{
			return false;
		}
		if (!m_TapEnd) 
		{
			return false;
		}
		if (m_TapRouteTopNum == 0) 
		{
			return false;
		}
		return true;
	}


	public void SetMakerShow(int _Index , bool _Flag )
	{
		if (_Index >= MAXTAP) 
		{
			return;
		}
		m_MarkerShow [_Index] = _Flag;
	}

	public void SetMakerShowAll( bool _Flag )
	{
		for (int i=0; i<m_MarkerShow.Length; i++) 
		{
			m_MarkerShow [i] = _Flag;
		}
	}

	public void Create()
	{
		for (int i = 0; i < 100; i++) 
		{
			m_TapMarker.Add (clone (_TapMarker));
		}
	}

	/// <summary>
	/// Instantiates the prefab at the origin tilted 90 degrees about x; unlike clone, it does not
	/// parent the object.
	/// </summary>
	private TapMarkerAir cloneair(GameObject prfb)
	{
		Quaternion rot = Quaternion.Euler (90, 0, 0);
		GameObject tapm = (GameObject)Instantiate (prfb, Vector3.zero, rot);
		return tapm.GetComponent<TapMarkerAir>();
	}

	private TapMarker clone(GameObject prfb)
	{
		Quaternion rot = Quaternion.Euler (90, 0, 0);
		GameObject tapm = (GameObject)Instantiate (prfb, Vector3.zero, rot);
		tapm.transform.parent = this.transform;
		
		return tapm.GetComponent<TapMarker>();
	}

	private void updateCursorFloor()
	{
		if (m_CursorFloor == null)
			return;
		if(m_Enable && m_TapRoute.GetRouteNum() == 0)
		{
			int playeratrid = m_TapRoute.GetPlayerAtrID();
			if(playeratrid >= 0)
			{
				Vector3 pos = GameMapAtr.AtrIDToPos(playeratrid);
		        pos += TapMarkerOfs;

		        m_CursorFloor.SetShow (true);
				m_CursorFloor.SetPos (pos);
				m_CursorFloor.SetPattern (0);
				m_CursorFloor.SetDir (0);
				// With m_Counter cycling 0 to 29, the cursor is hidden on counts 11 to 19 and
				// shown on the rest.
				if (m_Counter > 10 && m_Counter < 20) 
				{
					m_CursorFloor.SetShow (false);
				}
			}
		}
		else
		{
			m_CursorFloor.SetShow (false);
		}
	}

	private void updateCursorAir()
	{
		if (m_CursorAir == null) 
		{
			return;
		}

		if(m_Enable && m_TapRoute.GetRouteNum() == 0)
		{
			int _AtrID = m_TapRoute.GetPlayerAtrID();
			if(_AtrID >= 0)
			{
				Vector3 _Pos = GameMapAtr.AtrIDToPos(_AtrID);
		        // The bounce has one full cycle per 30 counts; at count 7 it adds sin(7π/15)*0.3 ≈
		        // 0.298.
		        _Pos.y = 4.50f;

				//  Y値を-0.3〜0.3でバウンドさせる
				_Pos.y += Mathf.Sin(Mathf.PI * m_Counter / 15.0f) * 0.3f;

		        m_CursorAir.SetShow (true);
		        m_CursorAir.SetPos (_Pos);
		        m_CursorAir.SetPattern (12);
				if (SingletonMonoBehaviour<GameCameraManager>.Instance != null)
				{
	                m_CursorAir.SetRot (SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard());
					// billboarding
				}
			}
		}
		else
		{
			m_CursorAir.SetShow (false);
		}
	}

	private void updateCursorTutorial(int _CursorNum)
	{
		if (m_CursorTutorial[_CursorNum] == null) 
		{
			return;
		}
		
		int _AtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetTutorialCursorAtrID(_CursorNum);
		// Only positive IDs show a tutorial cursor, and only while no route exists.
		if(_AtrID > 0 && m_TapRoute.GetRouteNum() == 0)
		{
			Vector3 _Pos = GameMapAtr.AtrIDToPos(_AtrID);
			_Pos.y = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetTutorialY();
			
			//  Y値を-0.3〜0.3でバウンドさせる
			_Pos.y += Mathf.Sin(Mathf.PI * m_Counter / 15.0f) * 0.3f;
			
			m_CursorTutorial[_CursorNum].SetShow (true);
			m_CursorTutorial[_CursorNum].SetPos (_Pos);
			m_CursorTutorial[_CursorNum].SetPattern (13);
			if (SingletonMonoBehaviour<GameCameraManager>.Instance != null)
			{
				m_CursorTutorial[_CursorNum].SetRot (SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard());
				// billboarding
			}
		}
		else
		{
			m_CursorTutorial[_CursorNum].SetShow (false);
		}
	}

	private void updateCursorRouteTop()
	{
		if (m_CursorRouteTop == null) 
		{
			return;
		}
		
		// Shown while input is on, no press is active and a route exists. It marks the last cell,
		// where a press can resume the route.
		if(m_Enable && !m_TapStart && m_TapRoute.GetRouteNum()>0)
		{
			int _AtrID = m_TapRoute.GetRouteLast();
			if(_AtrID >= 0)
			{
				Vector3 _Pos = GameMapAtr.AtrIDToPos(_AtrID);
				_Pos.x += 0.6f;
				_Pos.z -= 1.0f;
				_Pos.y = 3.0f;
				
				//  Y値を-0.3〜0.3でバウンドさせる
				_Pos.y += Mathf.Sin(Mathf.PI * m_Counter / 15.0f) * 0.3f;
				
				m_CursorRouteTop.SetShow (true);
				m_CursorRouteTop.SetPos (_Pos);
				m_CursorRouteTop.SetPattern (15);
				if (SingletonMonoBehaviour<GameCameraManager>.Instance != null)
				{
					m_CursorRouteTop.SetRot (SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard());
					// billboarding
				}
			}
		}
		else
		{
			m_CursorRouteTop.SetShow (false);
		}
	}

	/// <summary>
	/// Draws one pooled marker per route cell. The first faces its successor, later ones are chosen
	/// by whether the direction changes, and the last gets its own piece; unused pool entries are
	/// hidden.
	/// </summary>
	private void updateTapMarker()
	{
		int _LastDir = -1;

		// ルート数の方が多かったら増やす
		if (m_TapRoute.GetRouteNum () > m_TapMarker.Count) 
		{
			// The pool grows by at most 50 per frame, up to 512 entries. Once full, a longer route
			// logs an error and nothing is drawn this frame.
			if (m_TapMarker.Count < 512) {
				for (int i = 0; i < 50; i++) {
					m_TapMarker.Add (clone (_TapMarker));
					if (m_TapMarker.Count >= 512) {
						break;
					}
				}
			}
			else 
			{
				DebugCommon.LogError ("TapMarker:no more marker entry.");
				return;
			}
		}


		// ルートの列数分ループを回して表示
		for (int i = 0; i < m_TapRoute.GetRouteNum() - 1; i++)
		{
			Vector3 pos = GameMapAtr.AtrIDToPos(m_TapRoute.GetRoute(i));
	        pos += TapMarkerOfs;
	            
			int _Dir = GameMapAtr.AtrIDToDir(m_TapRoute.GetRoute(i), m_TapRoute.GetRoute(i+1), 1);
			if (_LastDir < 0) {
				_LastDir = _Dir;
			}

			TapMarker _TapMarker = m_TapMarker[i];

			// While enabled, markers appear or vanish at once; while disabled, markers being
			// hidden shrink out through SetShowScale.
			if (m_Enable)
			{
				// 有効時
				_TapMarker.SetShow(IsMarkerShow(i));
			}
			else
			{
				// 無効時
				_TapMarker.SetShowScale(IsMarkerShow(i));
			}

			if (i == 0)
			{
				_TapMarker.SetDir(_Dir);
				_TapMarker.SetPos(pos);
				_TapMarker.SetFlip(false);
				_TapMarker.SetPattern(7);
			}
			else if (((_LastDir ^ _Dir) & 1) == 0) 
			{
				// Equal low bits mean the directions differ by 0 or 2, so the piece uses its own
				// direction and _LastDir is not updated.
				_TapMarker.SetDir(_Dir);
				_TapMarker.SetPos(pos);
				_TapMarker.SetFlip(false);
				_TapMarker.SetPattern(8);
			} 
			else 
			{
				_TapMarker.SetDir(_LastDir);
				_TapMarker.SetPos(pos);
				// A turn piece is oriented by the previous direction and mirrored unless the new
				// one is the next value: _LastDir 0 with _Dir 1 is unflipped, while _Dir 3 is
				// flipped.
				if (((_LastDir + 1) % 4) != _Dir) 
				{
					_TapMarker.SetFlip(true);
				}
				else 
				{
					_TapMarker.SetFlip(false);
				}
				_TapMarker.SetPattern(10);
				_LastDir = _Dir;
			}
		}

		if (m_TapRoute.GetRouteNum() > 0)
		{
			Vector3 _Pos = GameMapAtr.AtrIDToPos(m_TapRoute.GetRouteLast());
			_Pos += TapMarkerOfs;
	            
			// ルート数の方が多かったら増やす
			if (m_TapRoute.GetRouteNum() > m_TapMarker.Count) 
			{
				// The loop above fills indices only up to count minus 2, so the last cell may need
				// one more pooled marker.
				m_TapMarker.Add (clone (this._TapMarker));
			}

			TapMarker _TapMarker = m_TapMarker[m_TapRoute.GetRouteNum()-1];
			_TapMarker.SetShow(IsMarkerShow(m_TapRoute.GetRouteNum()-1));
			_TapMarker.SetPos(_Pos);
			_TapMarker.SetFlip(false);
			_TapMarker.SetDir (_LastDir);

			// With a single cell, _LastDir is still -1, so SetDir(-1) keeps Up, and the reversed
			// direction below is (-1+2)%4 = 1.
			if (m_TapRoute.GetDirMask () == 0) 
			{
				_TapMarker.SetPattern (5);
			} 
			else if (m_TapEnd || !m_TapStart) 
			{
				_TapMarker.SetDir ((_LastDir + 2) % 4);
				_TapMarker.SetPattern (7);
			} 
			else 
			{
				_TapMarker.SetPattern (2);
			}
		}

		// 余分なObjを消去
		for (int i = m_TapRoute.GetRouteNum(); i < m_TapMarker.Count; i++) 
		{
			m_TapMarker [i].SetShow (false);
		}
	}

	/// <summary>
	/// When a cell appears several times, only one marker is drawn. While enabled it is the latest
	/// occurrence; while disabled it is the first occurrence whose flag is still set. The index's
	/// own flag then decides.
	/// </summary>
	private bool IsMarkerShow(int _Index)
	{
		if (m_Enable)
		{
			// 選択中は後ろに同じものがあったら
			for (int i = _Index + 1; i < m_TapRoute.GetRouteNum (); i++) 
			{
				if (m_TapRoute.GetRoute (_Index) == m_TapRoute.GetRoute (i)) 
				{
					return false;
				}
			}
		}
		else
		{
			// 消去中は前に同じものがあったら
			for(int i=0; i<_Index; i++)
			{
				if (m_TapRoute.GetRoute (_Index) == m_TapRoute.GetRoute (i) && m_MarkerShow[i])
				{
					return false;
				}
			}
		}

		// 全体の中で表示フラグを
		return m_MarkerShow [_Index];
	}

	private void updateArrow()
	{
		// Each arrow sits on the neighbouring cell in its direction when that mask bit is set; a
		// mask of 5 (binary 0101) shows directions 0 and 2.
		for (int i = 0; i < 4; i++)
		{
			if (IsArrow(i))
			{
				GameDef.MapObjDir _Dir = (GameDef.MapObjDir)i;
				int _AtrID = GameMapAtr.GetNextAtrID(m_TapRoute.GetRouteLast(), _Dir, 1);
				Vector3 pos = GameMapAtr.AtrIDToPos(_AtrID);
		        pos += TapMarkerOfs;

		        m_arrow[i].SetShow (true);
				m_arrow[i].SetPos (pos);
				m_arrow[i].SetFlip (false);
				m_arrow[i].SetDir (i);
				m_arrow[i].SetPattern (13);
			}
			else
			{
				m_arrow[i].SetShow (false);
			}
		}
	}

	private bool IsArrow (int dir)
	{
		if (!m_TapStart) 
		{
			return false;
		}
		if (m_TapEnd) 
		{
			return false;
		}
		// Arrows also need at least one remaining step, so none show when the route has run out.
		if (m_TapRoute.GetRouteNum () < 1) 
		{
			return false;
		}
		if(m_TapRoute.GetStepRemain() < 1)
		{
			return false;
		}

		if((m_TapRoute.GetDirMask()&(1<<dir))==0)
		{
			return false;
		}
		return true;
	}

	private void updateForceRoute()
	{
		if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial())
		{
			return;
		}

		List<int> _ListForceRoute = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ForceRouteList;

		for(int i=0; i<_ListForceRoute.Count; i++)
		{
			// Each marker is hidden first, so a zero tutorial ID or a cell already in the route
			// leaves it hidden; shown markers lie just above the floor at y 0.01.
			m_ForceRoute [i].SetShow (false);

			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetTutorialAtrID()==0)
			{
				continue;
			}

			int _AtrID = _ListForceRoute[i];

			// ルートに含まれているかチェック
			bool _Contain = false;
			for(int j=0; j<m_TapRoute.GetRouteNum(); j++)
			{
				if(m_TapRoute.GetRoute(j) == _AtrID)
				{
					_Contain = true;
					break;
				}
			}
			if(!_Contain)
			{
				m_ForceRoute [i].SetShow (true);

				Vector3 _Pos = GameMapAtr.AtrIDToPos(_AtrID);
		        _Pos.y = 0.01f;

		        m_ForceRoute [i].SetPos (_Pos);
				m_ForceRoute [i].SetPattern (15);
				m_ForceRoute [i].SetShow (true);
			}
		}
	}

	/// <summary>
	/// Returns the first hit in the RaycastAll array that carries CharaParts and, when _PlayerOnly
	/// is set, is a player; returns null when none qualifies.
	/// </summary>
	private CharaParts GetTapChara(Vector3 _PosScreen, bool _PlayerOnly)
	{
		Ray _Ray = SingletonMonoBehaviour<GameCameraManager>.Instance.m_MainCamera.ScreenPointToRay(_PosScreen);
		RaycastHit[] _Hits = Physics.RaycastAll (_Ray);

		if (_Hits == null)
		{
			return null;
		}

		if (_Hits.Length == 0) 
		{
			// レイの先に物がない
			return null;
		}

		// たまに取れないことがあるので複数候補から探すようにした

		for(int i=0; i<_Hits.Length; i++)
		{
			Collider collider = _Hits [i].collider;

			if(collider == null)
			{
				continue;
			}

			GameObject _GameObject = collider.gameObject;

			if(_GameObject == null)
			{
				continue;
			}

			CharaParts _CharaParts = _GameObject.GetComponent<CharaParts> ();

			if (_CharaParts == null) 
			{
				continue;
			}

			if (_PlayerOnly && ! _CharaParts.IsPlayer())
			{
				continue;
			}

			return _CharaParts;
		}
		return null;
	}
}
