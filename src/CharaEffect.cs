/*
 * Creates, shows, animates and releases effects around one character body node, always through the
 * effect manager reached via the GameMainData singleton. There is one one-shot slot and four
 * looping slots (item, avatar, pre-EXP, EXP), each holding an integer handle where INVALID_HANDLE
 * means nothing is held. The public Set*Effect calls only change a slot's state. Update then
 * advances each state machine, creating the effect, waiting one second in the sync states and
 * releasing it at the end. Setting must supply the body node first, because it is passed to every
 * create and Set*Effect ignores requests without it.
 */
using UnityEngine;

/// <summary>
/// キャラクターエフェクトクラス.
/// </summary>
public class CharaEffect : MonoBehaviour
{
	// 装備アイテム エフェクト.
	private enum ItemEffectState {
		/// <summary>
		/// Cycle: START creates the effect and plays anim 1, START_SYNC waits one second and then
		/// plays anim 2, and LOOP holds. On stop, STOP plays anim 3, and STOP_SYNC waits one
		/// second, releases the effect and returns to IDLE. START and STOP each last exactly one
		/// Update.
		/// </summary>
		IDLE = 0,
		START,
		START_SYNC,
		LOOP,
		STOP,
		STOP_SYNC,
	}
	
	// アバター エフェクト.
	private enum AvatarEffectState {
		/// <summary>
		/// Same cycle as the item states, driven by the avatar slot's own handle and timer.
		/// </summary>
		IDLE = 0,
		START,
		START_SYNC,
		LOOP,
		STOP,
		STOP_SYNC,
	}

	// 経験値 エフェクト.
	private enum EXPEffectState {
		/// <summary>
		/// Shared by the pre-EXP and EXP slots, which use the same timing as the item cycle but
		/// play no numbered animations.
		/// </summary>
		IDLE = 0,
		START,
		START_SYNC,
		LOOP,
		STOP,
		STOP_SYNC,
	}

	// エフェクトハンドル.
	[SerializeField] private int m_OneShotHandle;
	/// <summary>
	/// Remaining one-shot seconds. A positive value counts down each frame. Zero with a live handle
	/// means release on the next Update. A negative value keeps the effect until OneShotStop. Any
	/// nonzero value hides the item, avatar and pre-EXP effects.
	/// </summary>
	[SerializeField] private float m_OneShotLife;
	
	/// <summary>
	/// Each slot keeps its state, its handle, the seconds spent in the current sync state, a cached
	/// visibility flag so SetActive is called only on change, and a force-off flag.
	/// </summary>
	[SerializeField] private ItemEffectState m_ItemEffectState;
	[SerializeField] private int m_ItemEffectHandle;
	[SerializeField] private float m_ItemEffectTime;
	[SerializeField] private bool m_ItemEffectVisible;
	[SerializeField] private bool m_ItemEffectForceOff;
	
	[SerializeField] private AvatarEffectState m_AvatarEffectState;
	[SerializeField] private int m_AvatarEffectHandle;
	[SerializeField] private float m_AvatarEffectTime;
	[SerializeField] private bool m_AvatarEffectVisible;
	[SerializeField] private bool m_AvatarEffectForceOff;

	[SerializeField] private EXPEffectState m_PreEXPEffectState;
	[SerializeField] private int m_PreEXPEffectHandle;
	[SerializeField] private float m_PreEXPEffectTime;
	[SerializeField] private bool m_PreEXPEffectVisible;
	[SerializeField] private bool m_PreEXPEffectForceOff;
	
	[SerializeField] private EXPEffectState m_EXPEffectState;
	[SerializeField] private int m_EXPEffectHandle;
	[SerializeField] private float m_EXPEffectTime;
	[SerializeField] private bool m_EXPEffectVisible;
	[SerializeField] private bool m_EXPEffectForceOff;

	// ノード参照.
	[SerializeField] private Transform m_NodeBody;

	/// <summary>
	/// Write-only switches read every Update when visibility is applied, so forcing off hides an
	/// effect while its state and handle stay untouched.
	/// </summary>
	public bool ItemEffectForceOff { set { m_ItemEffectForceOff = value; } }
	public bool AvatarEffectForceOff { set { m_AvatarEffectForceOff = value; } }
	public bool PreEXPEffectForceOff { set { m_PreEXPEffectForceOff = value; } }
	public bool EXPEffectForceOff { set { m_EXPEffectForceOff = value; } }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		m_OneShotHandle = EffectPartsBase.INVALID_HANDLE;
		m_OneShotLife = 0.0f;
		
		m_ItemEffectState = ItemEffectState.IDLE;
		m_ItemEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_ItemEffectTime = 0.0f;
		m_ItemEffectVisible = false;
		
		m_AvatarEffectState = AvatarEffectState.IDLE;
		m_AvatarEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_AvatarEffectTime = 0.0f;
		m_AvatarEffectVisible = false;

		m_PreEXPEffectState = EXPEffectState.IDLE;
		m_PreEXPEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_PreEXPEffectTime = 0.0f;
		m_PreEXPEffectVisible = false;
		
		m_EXPEffectState = EXPEffectState.IDLE;
		m_EXPEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_EXPEffectTime = 0.0f;
		m_EXPEffectVisible = false;

		// Clears any serialized body node, so Setting has to be called after Awake before any
		// Set*Effect request is accepted.
		m_NodeBody = null;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// The one-shot runs first, so a one-shot that expires this frame already has zero life
		// when the four slots compute their visibility in the same frame.
		UpdateOneShot();
		UpdateItemEffect();
		UpdateAvatarEffect();
		UpdatePreEXPEffect();
		UpdateEXPEffect();
	}
	
	/// <summary>
	/// Updates the one shot.
	/// </summary>
	private void UpdateOneShot() {
		if(m_OneShotHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		// Zero life with a live handle occurs after OneShotStart with lifeSec 0, so such an effect
		// is released on the first Update.
		if(m_OneShotLife == 0.0f) {
			OneShotStop();
			return;
		}
		if(m_OneShotLife < 0.0f) {
			return;
		}
		// Example: lifeSec 0.5 at 60 fps lasts about 30 frames, and the frame that brings the
		// value to zero or below releases the handle.
		m_OneShotLife -= Time.deltaTime;
		if(m_OneShotLife > 0.0f) {
			return;
		}
		OneShotStop();
		m_OneShotLife = 0.0f;
	}
	
	/// <summary>
	/// Updates the item effect.
	/// </summary>
	private void UpdateItemEffect()
	{
		switch(m_ItemEffectState) {
		case ItemEffectState.IDLE:
			break;
		// ItemEffectStart keeps an existing handle. So turning the effect back on during STOP_SYNC
		// reuses the same effect, replays anim 1 and restarts the timer.
		case ItemEffectState.START:
			ItemEffectStart();
			ItemEffectAnimPlay(1);
			m_ItemEffectTime = 0.0f;
			m_ItemEffectState = ItemEffectState.START_SYNC;
			break;
		case ItemEffectState.START_SYNC:
			m_ItemEffectTime += Time.deltaTime;
			// Frame time accumulates until it reaches one second, about 60 frames at 60 fps,
			// before anim 2 starts.
			if(m_ItemEffectTime < 1.0f) {
				break;
			}
			ItemEffectAnimPlay(2);
			m_ItemEffectState = ItemEffectState.LOOP;
			break;
		case ItemEffectState.LOOP:
			break;
		case ItemEffectState.STOP:
			// If on and off both arrive before an Update, the state goes from START straight to
			// STOP with no handle created. The anim and release calls then do nothing because of
			// the invalid-handle guards.
			ItemEffectAnimPlay(3);
			m_ItemEffectTime = 0.0f;
			m_ItemEffectState = ItemEffectState.STOP_SYNC;
			break;
		case ItemEffectState.STOP_SYNC:
			m_ItemEffectTime += Time.deltaTime;
			if(m_ItemEffectTime < 1.0f) {
				break;
			}
			ItemEffectStop();
			m_ItemEffectState = ItemEffectState.IDLE;
			break;
		}
		// Applied every frame whatever the state. The effect shows only when no one-shot is alive
		// and it is not forced off.
		ItemEffectSetVisible(m_OneShotLife == 0.0f && m_ItemEffectForceOff == false);
	}
	
	/// <summary>
	/// Updates the avatar effect.
	/// </summary>
	private void UpdateAvatarEffect()
	{
		// Same flow as UpdateItemEffect for the avatar slot.
		switch(m_AvatarEffectState) {
		case AvatarEffectState.IDLE:
			break;
		case AvatarEffectState.START:
			AvatarEffectStart();
			AvatarEffectAnimPlay(1);
			m_AvatarEffectTime = 0.0f;
			m_AvatarEffectState = AvatarEffectState.START_SYNC;
			break;
		case AvatarEffectState.START_SYNC:
			m_AvatarEffectTime += Time.deltaTime;
			if(m_AvatarEffectTime < 1.0f) {
				break;
			}
			AvatarEffectAnimPlay(2);
			m_AvatarEffectState = AvatarEffectState.LOOP;
			break;
		case AvatarEffectState.LOOP:
			break;
		case AvatarEffectState.STOP:
			AvatarEffectAnimPlay(3);
			m_AvatarEffectTime = 0.0f;
			m_AvatarEffectState = AvatarEffectState.STOP_SYNC;
			break;
		case AvatarEffectState.STOP_SYNC:
			m_AvatarEffectTime += Time.deltaTime;
			if(m_AvatarEffectTime < 1.0f) {
				break;
			}
			AvatarEffectStop();
			m_AvatarEffectState = AvatarEffectState.IDLE;
			break;
		}
		AvatarEffectSetVisible(m_OneShotLife == 0.0f && m_AvatarEffectForceOff == false);
	}

	/// <summary>
	/// Updates the pre-EXP effect.
	/// </summary>
	private void UpdatePreEXPEffect()
	{
		// Same timing as the item cycle, but no numbered animations are played on start, loop or
		// stop.
		switch(m_PreEXPEffectState) {
		case EXPEffectState.IDLE:
			break;
		case EXPEffectState.START:
			PreEXPEffectStart();
			m_PreEXPEffectTime = 0.0f;
			m_PreEXPEffectState = EXPEffectState.START_SYNC;
			break;
		case EXPEffectState.START_SYNC:
			m_PreEXPEffectTime += Time.deltaTime;
			if(m_PreEXPEffectTime < 1.0f) {
				break;
			}
			m_PreEXPEffectState = EXPEffectState.LOOP;
			break;
		case EXPEffectState.LOOP:
			break;
		case EXPEffectState.STOP:
			m_PreEXPEffectTime = 0.0f;
			m_PreEXPEffectState = EXPEffectState.STOP_SYNC;
			break;
		case EXPEffectState.STOP_SYNC:
			m_PreEXPEffectTime += Time.deltaTime;
			if(m_PreEXPEffectTime < 1.0f) {
				break;
			}
			PreEXPEffectStop();
			m_PreEXPEffectState = EXPEffectState.IDLE;
			break;
		}
		// Like the item slot, hidden while a one-shot is alive or when forced off.
		PreEXPEffectSetVisible(m_OneShotLife == 0.0f && m_PreEXPEffectForceOff == false);
	}
	
	/// <summary>
	/// Updates the EXP effect.
	/// </summary>
	private void UpdateEXPEffect()
	{
		switch(m_EXPEffectState) {
		case EXPEffectState.IDLE:
			break;
		case EXPEffectState.START:
			EXPEffectStart();
			m_EXPEffectTime = 0.0f;
			m_EXPEffectState = EXPEffectState.START_SYNC;
			break;
		case EXPEffectState.START_SYNC:
			m_EXPEffectTime += Time.deltaTime;
			if(m_EXPEffectTime < 1.0f) {
				break;
			}
			m_EXPEffectState = EXPEffectState.LOOP;
			break;
		case EXPEffectState.LOOP:
			break;
		case EXPEffectState.STOP:
			m_EXPEffectTime = 0.0f;
			m_EXPEffectState = EXPEffectState.STOP_SYNC;
			break;
		case EXPEffectState.STOP_SYNC:
			m_EXPEffectTime += Time.deltaTime;
			if(m_EXPEffectTime < 1.0f) {
				break;
			}
			EXPEffectStop();
			m_EXPEffectState = EXPEffectState.IDLE;
			break;
		}
		// Unlike the other three slots, the EXP effect ignores the one-shot and is hidden only by
		// its force-off flag.
		EXPEffectSetVisible(m_EXPEffectForceOff == false);
	}

	/// <summary>
	/// 設定.
	/// </summary>
	public void Setting(Transform _NodeBody) {
		m_NodeBody = _NodeBody;
	}

	/// <summary>
	/// ワンショットエフェクト開始.
	/// </summary>
	public void OneShotStart(GameDef.EffectType effectType, float lifeSec) {
		// The previous one-shot is released first, so at most one one-shot handle is held. A new
		// call cuts the old effect short.
		EffectRelease(m_OneShotHandle);
		m_OneShotHandle = EffectCreate(effectType, lifeSec);
		m_OneShotLife = lifeSec;
	}

	/// <summary>
	/// ワンショットエフェクト手動アニメ再生.
	/// </summary>
	public void OneShotAnimPlay(int _AnimNo) {
		// Does nothing when no one-shot is held.
		EffectAnimPlay(m_OneShotHandle, _AnimNo);
	}
	
	/// <summary>
	/// ワンショットエフェクト停止.
	/// </summary>
	public void OneShotStop() {
		EffectRelease(m_OneShotHandle);
		m_OneShotHandle = EffectPartsBase.INVALID_HANDLE;
		m_OneShotLife = 0.0f;
	}

	/// <summary>
	/// 装備アイテム エフェクトの表示制御.
	/// </summary>
	public void SetItemEffect(bool flag)
	{
		// Without a body node the request is dropped and the state stays as it was.
		if(m_NodeBody == null) {
			return;
		}
		if(flag) {
			// Only an idle or stopping slot is restarted. Requests while starting or looping are
			// ignored, so repeated on-calls do not replay the start.
			switch(m_ItemEffectState) {
			case ItemEffectState.IDLE:
			case ItemEffectState.STOP:
			case ItemEffectState.STOP_SYNC:
				m_ItemEffectState = ItemEffectState.START;
				break;
			}
		}
		else {
			// Only a starting or looping slot is stopped, so repeated off-calls do not restart the
			// one-second stop wait.
			switch(m_ItemEffectState) {
			case ItemEffectState.START:
			case ItemEffectState.START_SYNC:
			case ItemEffectState.LOOP:
				m_ItemEffectState = ItemEffectState.STOP;
				break;
			}
		}
	}

	/// <summary>
	/// 装備アイテム エフェクトの開始.
	/// </summary>
	private void ItemEffectStart() {

		// A handle that is still held is reused, which keeps one effect per slot when a stop is
		// cancelled mid-way.
		if(m_ItemEffectHandle != EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		// The cached flag is set true on creation, so the same frame's ItemEffectSetVisible calls
		// SetActive only if the effect must be hidden.
		m_ItemEffectHandle = EffectCreate(GameDef.EffectType.E_002, -1.0f);
		m_ItemEffectVisible = true;
	}

	/// <summary>
	/// 装備アイテム エフェクトの停止.
	/// </summary>
	private void ItemEffectStop() {

		EffectRelease(m_ItemEffectHandle);
		m_ItemEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_ItemEffectVisible = false;
	}

	/// <summary>
	/// 装備アイテム エフェクトの描画設定.
	/// </summary>
	private void ItemEffectSetVisible(bool flag) {

		if(m_ItemEffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		// SetActive is called only when the requested visibility differs from the cached one.
		if(flag != m_ItemEffectVisible) {
			if(flag) {
				//描画オン
				EffectSetActive(m_ItemEffectHandle, true);
			}
			else {
				//描画オフ
				EffectSetActive(m_ItemEffectHandle, false);
			}
			m_ItemEffectVisible = flag;
		}
	}

	/// <summary>
	/// 装備アイテム エフェクトの手動アニメ再生.
	/// </summary>
	private void ItemEffectAnimPlay(int _AnimNo) {
		
		EffectAnimPlay(m_ItemEffectHandle, _AnimNo);
	}

	/// <summary>
	/// アバター エフェクトの表示制御.
	/// </summary>
	public void SetAvatarEffect(bool flag)
	{
		// Same acceptance rules as SetItemEffect, applied to the avatar slot.
		if(m_NodeBody == null) {
			return;
		}
		if(flag) {
			switch(m_AvatarEffectState) {
			case AvatarEffectState.IDLE:
			case AvatarEffectState.STOP:
			case AvatarEffectState.STOP_SYNC:
				m_AvatarEffectState = AvatarEffectState.START;
				break;
			}
		}
		else {
			switch(m_AvatarEffectState) {
			case AvatarEffectState.START:
			case AvatarEffectState.START_SYNC:
			case AvatarEffectState.LOOP:
				m_AvatarEffectState = AvatarEffectState.STOP;
				break;
			}
		}
	}
	
	/// <summary>
	/// アバター エフェクトの開始.
	/// </summary>
	private void AvatarEffectStart() {
		
		if(m_AvatarEffectHandle != EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		// Same reuse guard and visibility caching as ItemEffectStart.
		m_AvatarEffectHandle = EffectCreate(GameDef.EffectType.E_005, -1.0f);
		m_AvatarEffectVisible = true;
	}
	
	/// <summary>
	/// アバター エフェクトの停止.
	/// </summary>
	private void AvatarEffectStop() {
		
		EffectRelease(m_AvatarEffectHandle);
		m_AvatarEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_AvatarEffectVisible = false;
	}
	
	/// <summary>
	/// アバター エフェクトの描画設定.
	/// </summary>
	private void AvatarEffectSetVisible(bool flag) {
		
		if(m_AvatarEffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		if(flag != m_AvatarEffectVisible) {
			if(flag) {
				//描画オン
				EffectSetActive(m_AvatarEffectHandle, true);
			}
			else {
				//描画オフ
				EffectSetActive(m_AvatarEffectHandle, false);
			}
			m_AvatarEffectVisible = flag;
		}
	}
	
	/// <summary>
	/// アバター エフェクトの手動アニメ再生.
	/// </summary>
	private void AvatarEffectAnimPlay(int _AnimNo) {
		
		EffectAnimPlay(m_AvatarEffectHandle, _AnimNo);
	}

	/// <summary>
	/// 経験値（開始前） エフェクトの表示制御.
	/// </summary>
	public void SetPreEXPEffect(bool flag)
	{
		// Same acceptance rules as SetItemEffect, applied to the pre-EXP slot.
		if(m_NodeBody == null) {
			return;
		}
		if(flag) {
			switch(m_PreEXPEffectState) {
			case EXPEffectState.IDLE:
			case EXPEffectState.STOP:
			case EXPEffectState.STOP_SYNC:
				m_PreEXPEffectState = EXPEffectState.START;
				break;
			}
		}
		else {
			switch(m_PreEXPEffectState) {
			case EXPEffectState.START:
			case EXPEffectState.START_SYNC:
			case EXPEffectState.LOOP:
				m_PreEXPEffectState = EXPEffectState.STOP;
				break;
			}
		}
	}
	
	/// <summary>
	/// 経験値（開始前） エフェクトの開始.
	/// </summary>
	private void PreEXPEffectStart() {
		
		if(m_PreEXPEffectHandle != EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		// Same reuse guard and visibility caching as ItemEffectStart, with -1 as the life value.
		m_PreEXPEffectHandle = EffectCreate(GameDef.EffectType.E_036, -1.0f);
		m_PreEXPEffectVisible = true;
	}
	
	/// <summary>
	/// 経験値（開始前） エフェクトの停止.
	/// </summary>
	private void PreEXPEffectStop() {
		
		EffectRelease(m_PreEXPEffectHandle);
		m_PreEXPEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_PreEXPEffectVisible = false;
	}
	
	/// <summary>
	/// 経験値（開始前） エフェクトの描画設定.
	/// </summary>
	private void PreEXPEffectSetVisible(bool flag) {
		
		if(m_PreEXPEffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		if(flag != m_PreEXPEffectVisible) {
			if(flag) {
				//描画オン
				EffectSetActive(m_PreEXPEffectHandle, true);
			}
			else {
				//描画オフ
				EffectSetActive(m_PreEXPEffectHandle, false);
			}
			m_PreEXPEffectVisible = flag;
		}
	}
	
	/// <summary>
	/// 経験値（開始前） エフェクトの手動アニメ再生.
	/// </summary>
	private void PreEXPEffectAnimPlay(int _AnimNo = 0) {
		
		EffectAnimPlay(m_PreEXPEffectHandle, _AnimNo);
	}

	/// <summary>
	/// 経験値 エフェクトの表示制御.
	/// </summary>
	public void SetEXPEffect(bool flag)
	{
		// Same acceptance rules as SetItemEffect, applied to the EXP slot.
		if(m_NodeBody == null) {
			return;
		}
		if(flag) {
			switch(m_EXPEffectState) {
			case EXPEffectState.IDLE:
			case EXPEffectState.STOP:
			case EXPEffectState.STOP_SYNC:
				m_EXPEffectState = EXPEffectState.START;
				break;
			}
		}
		else {
			switch(m_EXPEffectState) {
			case EXPEffectState.START:
			case EXPEffectState.START_SYNC:
			case EXPEffectState.LOOP:
				m_EXPEffectState = EXPEffectState.STOP;
				break;
			}
		}
	}
	
	/// <summary>
	/// 経験値 エフェクトの開始.
	/// </summary>
	private void EXPEffectStart() {
		
		if(m_EXPEffectHandle != EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		// Same reuse guard and visibility caching as ItemEffectStart.
		m_EXPEffectHandle = EffectCreate(GameDef.EffectType.E_037, -1.0f);
		m_EXPEffectVisible = true;
	}
	
	/// <summary>
	/// 経験値 エフェクトの停止.
	/// </summary>
	private void EXPEffectStop() {
		
		EffectRelease(m_EXPEffectHandle);
		m_EXPEffectHandle = EffectPartsBase.INVALID_HANDLE;
		m_EXPEffectVisible = false;
	}
	
	/// <summary>
	/// 経験値 エフェクトの描画設定.
	/// </summary>
	private void EXPEffectSetVisible(bool flag) {
		
		if(m_EXPEffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		
		if(flag != m_EXPEffectVisible) {
			if(flag) {
				//描画オン
				EffectSetActive(m_EXPEffectHandle, true);
			}
			else {
				//描画オフ
				EffectSetActive(m_EXPEffectHandle, false);
			}
			m_EXPEffectVisible = flag;
		}
	}
	
	/// <summary>
	/// 経験値 エフェクトの手動アニメ再生.
	/// </summary>
	private void EXPEffectAnimPlay(int _AnimNo) {
		
		EffectAnimPlay(m_EXPEffectHandle, _AnimNo);
	}
	
	/// <summary>
	/// エフェクトの生成。
	/// </summary>
	private int EffectCreate(GameDef.EffectType effectType, float lifeSec) {
		// The body node stored by Setting goes with every create. The looping slots pass -1 as
		// life, and the one-shot passes its caller's value.
		return SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().Create(effectType, lifeSec, m_NodeBody);
	}
	
	/// <summary>
	/// エフェクトの制御。
	/// </summary>
	private void EffectSetActive(int effectHandle, bool flag) {
		// Calls with an invalid handle return before reaching the manager, and the helpers below
		// follow the same rule. This lets the state machines call them without checking.
		if(effectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().SetActive(effectHandle, flag);
	}

	/// <summary>
	/// エフェクトの手動アニメ再生。
	/// </summary>
	private void EffectAnimPlay(int effectHandle, int AnimNo) {
		if(effectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().AnimPlay(effectHandle, AnimNo);
	}

	/// <summary>
	/// エフェクトの手動アニメ再生リスタート。
	/// </summary>
	private void EffectAnimRestart(int effectHandle) {
		if(effectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().AnimRestart(effectHandle);
	}

	/// <summary>
	/// エフェクトの停止。
	/// </summary>
	private void EffectRelease(int effectHandle) {
		// Callers reset their own handle to INVALID_HANDLE afterwards, so a second release of the
		// same slot is a no-op.
		if(effectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().Release(effectHandle);
	}
}
