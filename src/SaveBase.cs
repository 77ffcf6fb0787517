/*
 * Runs a per-frame state machine that saves or loads one file through an AppDeviceIO component
 * created in Start. Callers start work with RequestSave or RequestLoad while the state is Idle,
 * then poll IsDoneSave, IsDoneLoad and IsValidLoad. A subclass fills m_SaveBuffer in SetSaveBuffer
 * just before the write and receives the read bytes in SetLoadBuffer. OnStart runs once, after the
 * flags are reset. m_FileName names the file for both operations and for IsFileExist.
 */
using UnityEngine;

public class SaveBase<T> : SingletonMonoBehaviour<T> where T:MonoBehaviour
{
	/// <summary>
	/// Update handles one state per frame. A save goes Save, SaveSync, SaveEnd, Idle, and a load
	/// goes Load, LoadSync, Idle. A failed start returns straight to Idle.
	/// </summary>
	protected enum State {
		Idle,        
		Save,        
		SaveSync,    
		SaveEnd,     
		Load,        
		LoadSync,    
	}

	[SerializeField]
	protected string m_FileName;

	protected AppDeviceIO m_AppDeviceIO ;

	[SerializeField]
	protected State	m_State;
	
	[SerializeField]
	protected bool m_IsDoneSave;     
	
	[SerializeField]
	protected bool m_IsDoneLoad;     
	
	[SerializeField]
	protected bool m_IsValidLoad;    
	
	protected byte [] m_SaveBuffer;

	//------------------------------------------
	void Awake()
	{
	}
	//------------------------------------------
	void Start () 
	{
		// Each SaveBase instance creates its own GameObject carrying a separate AppDeviceIO.
		m_AppDeviceIO = new GameObject("AppDeviceIO").AddComponent<AppDeviceIO>() ;
		m_State = State.Idle;
		m_IsDoneSave    = false;
		m_IsDoneLoad    = false;
		m_IsValidLoad   = false;
		OnStart();
	}
	
	//------------------------------------------
	void Update()
	{
		switch(m_State) {
		case State.Idle : {} break;
		
		case State.Save : {
			// The buffer is filled when this state is processed, not when RequestSave was called,
			// so data changed in between is included.
			SetSaveBuffer();
			bool result = m_AppDeviceIO.WriteAsync( m_FileName, m_SaveBuffer);
			if(result == false) {
				DebugCommon.LogError( "SaveBase::save failed " + m_SaveBuffer.Length );
				// A failed start still reports the save as done, so IsDoneSave alone does not
				// distinguish success from failure.
				m_IsDoneSave    = true;
				m_State         = State.Idle;
			} else {
				DebugCommon.Log( "SaveBase::save start " + m_SaveBuffer.Length );
				m_State = State.SaveSync;
			}
		} break;
		
		case State.SaveSync: {
			// This keeps waiting, one check per frame, until the device reports that the
			// asynchronous write is finished.
			if( m_AppDeviceIO.IsWriteAsync == true ) break ;
			DebugCommon.Log("SaveBase::save done!");
			// The buffer is released once the write completes, and SetSaveBuffer is expected to
			// build a new one for the next save.
			m_SaveBuffer = null;
			m_State = State.SaveEnd;
		}break;
		
		case State.SaveEnd: {
			// The done flag is raised one frame after the write finished, through this separate
			// state.
			m_IsDoneSave    = true;
			m_State         = State.Idle;
		}break;
		
		case State.Load : {
			bool result = m_AppDeviceIO.ReadAsync( m_FileName ) ;
			if(result == false) {
				DebugCommon.LogError( "SaveBase::load start failed!" );
				m_IsDoneLoad    = true;
				m_IsValidLoad   = false;
				m_State         = State.Idle;
			} else {
				DebugCommon.Log( "SaveBase::load start ok" );
				m_State         = State.LoadSync;
			}
		} break;
		
		case State.LoadSync : {
			if( m_AppDeviceIO.IsReadAsync == true ) break ;
			// A read of zero bytes still ends the load with IsDoneLoad true, but IsValidLoad stays
			// false and SetLoadBuffer is not called.
			if( m_AppDeviceIO.GetReadSize() > 0 ) {
				byte [] m_ReadBuffer = m_AppDeviceIO.GetReadData();
				DebugCommon.Log( "SaveBase::load end " + m_ReadBuffer.Length );
				SetLoadBuffer (m_ReadBuffer);
				// The device's read data is freed only after SetLoadBuffer has returned.
				m_AppDeviceIO.FreeReadData();
				m_IsValidLoad = true;
			}
			m_IsDoneLoad    = true;
			m_State         = State.Idle;
		} break;

		}
	}
	//------------------------------------------

	public virtual void OnStart()
	{
	}
	public virtual void SetSaveBuffer()
	{
	}
	public virtual void SetLoadBuffer(byte[] data)
	{
	}
	
	// public functions
	public void RequestSave()
	{
		// A request made while another operation is in progress is dropped with a warning, not
		// queued.
		if (m_State != State.Idle) {
			DebugCommon.LogWarning ("GameSave.RequestSave error. 前の要求が終わっていない");
			return;
		}
		m_IsDoneSave    = false;
		m_State         = State.Save;
	}
	
	//-------------------------------------------
	public void RequestLoad()
	{
		if (m_State != State.Idle) {
			DebugCommon.LogWarning ("GameSave.RequestLoad error. 前の要求が終わっていない");
			return;
		}
		// Both flags go false here, so a poller cannot mistake the results of an earlier load for
		// this one.
		m_IsDoneLoad    = false;
		m_IsValidLoad   = false;
		m_State         = State.Load;
	}
	
	
	// accessor
	public bool IsDoneSave
	{
		get{ return m_IsDoneSave ; }
	}
	public bool IsDoneLoad
	{
		get{ return m_IsDoneLoad ; }
	}
	public bool IsValidLoad
	{
		get{ return m_IsValidLoad ; }
	}
	public bool IsFileExist
	{
		get{ return m_AppDeviceIO.IsFileExist( m_FileName ) ; }
	}
	
	//-------------------------------------------
}
