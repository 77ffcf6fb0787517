/*
 * Keeps one character's map from Motion to clip, clip name and default speed. The Setup methods
 * fill the map from a CharaAnimList by list index. SetupAnim and SetupDanceAnim then register
 * those clips on a Unity Animation, named by the motion's integer value. Init must run first
 * because it creates the map. Dictionary.Add throws on a repeated key, so each motion can be
 * assigned only once per Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaAnim : MonoBehaviour
{
	/// <summary>
	/// Clip, name and speed stored for one motion.
	/// </summary>
	public class AnimData
	{
		public AnimationClip m_AnimClip;
		public string m_ClipName;
		public float m_DefaultSpeed;
	}

	public enum Motion
	{
		NONE = 0,
		
		WAIT,
		WALK,
		TWAIT,
		TWALK,
		
		FLYSTART,
		FLYLOOP,
		FLYSTOP,
		
		GAMEOVER_ST,
		GAMEOVER_LOOP,
		
		BANZAI,

		SAIYA,

		NAKAMA_0,
		NAKAMA_1,
		NAKAMA_2,
		NAKAMA_3,
		NAKAMA_4,
		NAKAMA_5,
		NAKAMA_6,
		NAKAMA_7,
		NAKAMA_8,
		
		EMPTY,
		
		DANCE_T_0,
		DANCE_T_1,
		DANCE_T_2,
		DANCE_T_3,
		DANCE_T_4,
		DANCE_T_5,
		DANCE_T_6,

		DANCE_H_0,
		DANCE_H_1,
		DANCE_H_2,
		DANCE_H_3,
		DANCE_H_4,
		DANCE_H_5,
		DANCE_H_6,

		/// <summary>
		/// Count marker used as the loop bound in SetupAnim.
		/// </summary>
		NUM,		//ここに数を含まない！
	}

	//連想リスト
	[SerializeField] public Dictionary<Motion, AnimData> m_DicMotion;

	//初期化
	public void Init()
	{
		m_DicMotion = new Dictionary<Motion, AnimData>();
	}

	//解放
	public void Release()
	{
		m_DicMotion.Clear();
	}

	//アニメを設定する(通常)
	public void SetupBase( CharaAnimList _List )
	{
		// The third argument is the slot in the list; walk and fly motions default to double
		// speed.
		AssignAnimationClip( Motion.WAIT, _List.m_AnimList, 0, 1f );
		AssignAnimationClip( Motion.WALK, _List.m_AnimList, 1, 2f );
		AssignAnimationClip( Motion.TWAIT, _List.m_AnimList, 2, 1f );
		AssignAnimationClip( Motion.TWALK, _List.m_AnimList, 3, 2f );
		AssignAnimationClip( Motion.FLYSTART, _List.m_AnimList, 4, 2f );
		AssignAnimationClip( Motion.FLYLOOP, _List.m_AnimList, 5, 2f );
		AssignAnimationClip( Motion.FLYSTOP, _List.m_AnimList, 6, 2f );
		AssignAnimationClip( Motion.GAMEOVER_ST, _List.m_AnimList, 7, 1f );
		AssignAnimationClip( Motion.GAMEOVER_LOOP, _List.m_AnimList, 8, 1f );
		AssignAnimationClip( Motion.BANZAI, _List.m_AnimList, 9, 1f );
		AssignAnimationClip( Motion.SAIYA, _List.m_AnimList, 10, 1f );
	}

	//アニメを設定する(ダンス左側)
	public void SetupDanceH( CharaAnimList _List )
	{
		AssignAnimationClip( Motion.DANCE_H_0, _List.m_AnimList, 0, 1f );
		AssignAnimationClip( Motion.DANCE_H_1, _List.m_AnimList, 1, 1f );
		AssignAnimationClip( Motion.DANCE_H_2, _List.m_AnimList, 2, 1f );
		AssignAnimationClip( Motion.DANCE_H_3, _List.m_AnimList, 3, 1f );
		AssignAnimationClip( Motion.DANCE_H_4, _List.m_AnimList, 4, 1f );
		AssignAnimationClip( Motion.DANCE_H_5, _List.m_AnimList, 5, 1f );
		AssignAnimationClip( Motion.DANCE_H_6, _List.m_AnimList, 6, 1f );
	}

	//アニメを設定する(ダンス下側)
	public void SetupDanceT( CharaAnimList _List )
	{
		AssignAnimationClip( Motion.DANCE_T_0, _List.m_AnimList, 0, 1f );
		AssignAnimationClip( Motion.DANCE_T_1, _List.m_AnimList, 1, 1f );
		AssignAnimationClip( Motion.DANCE_T_2, _List.m_AnimList, 2, 1f );
		AssignAnimationClip( Motion.DANCE_T_3, _List.m_AnimList, 3, 1f );
		AssignAnimationClip( Motion.DANCE_T_4, _List.m_AnimList, 4, 1f );
		AssignAnimationClip( Motion.DANCE_T_5, _List.m_AnimList, 5, 1f );
		// The last dance clip of this set defaults to triple speed.
		AssignAnimationClip( Motion.DANCE_T_6, _List.m_AnimList, 6, 3f );
	}
	
	//アニメを設定する(なかま)
	public void SetupNakama( CharaAnimList _List )
	{
		AssignAnimationClip( Motion.NAKAMA_0, _List.m_AnimList, 0, 1f );
		AssignAnimationClip( Motion.NAKAMA_1, _List.m_AnimList, 1, 1f );
		AssignAnimationClip( Motion.NAKAMA_2, _List.m_AnimList, 2, 1f );
		AssignAnimationClip( Motion.NAKAMA_3, _List.m_AnimList, 3, 1f );
		AssignAnimationClip( Motion.NAKAMA_4, _List.m_AnimList, 4, 1f );
		AssignAnimationClip( Motion.NAKAMA_5, _List.m_AnimList, 5, 1f );
		AssignAnimationClip( Motion.NAKAMA_6, _List.m_AnimList, 6, 1f );
		AssignAnimationClip( Motion.NAKAMA_7, _List.m_AnimList, 7, 1f );
		AssignAnimationClip( Motion.NAKAMA_8, _List.m_AnimList, 8, 1f );
	}

	//リストに登録する
	public void AssignAnimationClip( Motion _Motion, List<AnimationClip> _List, int Index, float _Speed )
	{
		AnimData _AnimData = new AnimData();

		// Falls back to slot 0 when the index is past the end or the slot is empty. For example,
		// with 5 clips, SAIYA's index 10 uses clip 0. If slot 0 is empty too, the motion is left
		// unassigned.
		if( Index >= _List.Count ) { Index = 0; }
		if( _List[Index] == null ) { Index = 0; }
		if( _List[Index] == null ) { return; }

		_AnimData.m_AnimClip = _List[Index];
		// The name is the enum's integer as text: WALK becomes "2". AnimPlay in CharaBodyBase
		// plays clips by this name.
		_AnimData.m_ClipName = string.Empty + (int)_Motion;
		_AnimData.m_DefaultSpeed = _Speed;

		m_DicMotion.Add( _Motion, _AnimData );
	}

	//通常34種
	public void SetupAnim( Animation _Animation )
	{
		// Walks every value from NONE to DANCE_H_6 and skips motions missing from the map, so
		// DANCE_H clips are added too if they are already assigned.
		for( int i = 0; i < (int)Motion.NUM; i++ )
		{
			SetupAnimOne( _Animation, (Motion)i );
		}
		_Animation.enabled = true;
	}

	//ダンス7種
	public void SetupDanceAnim( Animation _Animation )
	{
		// Registers only the DANCE_H range, for clips assigned after SetupAnim already ran.
		for( int i = (int)Motion.DANCE_H_0; i <= (int)Motion.DANCE_H_6; i++ )
		{
			SetupAnimOne( _Animation, (Motion)i );
		}
	}

	//構築
	void SetupAnimOne( Animation _Animation, Motion _Motion )
	{
		if( _Animation == null ) { return; }
		if( m_DicMotion.ContainsKey(_Motion) == false ) { return; }
		AnimData _AnimData = m_DicMotion[_Motion];
		if( _AnimData.m_AnimClip == null ) { return; }
		_Animation.AddClip( _AnimData.m_AnimClip, _AnimData.m_ClipName );
		// The speed is set through the state named in the AddClip call above.
		_Animation[_AnimData.m_ClipName].speed = _AnimData.m_DefaultSpeed;
	}
}
