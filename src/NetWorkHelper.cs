/*
 * Keeps one persistent list of live network request components and uses it every frame to show or
 * hide the shared communicating indicator. Request components are added to this GameObject in two
 * ways: GetNWClass reuses the first instance of a type, while CreateNWClass always adds a new one.
 * DelNWClass destroys the first match and removes it from the list.
 */
using UnityEngine;
using System.Collections.Generic;




public class NetWorkHelper : SingletonMonoBehaviour<NetWorkHelper>
{
	public List<NetWorkBase> m_NWBaseList;

	public float m_DelayTime;
	public readonly float m_DelayInterval = 0.3f;

	//--------------------------------------------------
	void Awake(){
		// A duplicate instance destroys only this component, not its GameObject, and returns
		// before it could replace the list.
		if( this != SingletonMonoBehaviour<NetWorkHelper>.Instance ){
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		m_NWBaseList = new List<NetWorkBase>();
	}
	
	//--------------------------------------------------
	void Update(){
		if( GetConnectCnt() >= 1 ){
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(true);
			m_DelayTime = Time.time;
		}else{
			//処理に時間がかかる場合にワンテンポ開けて消す処理
			if( m_DelayTime + m_DelayInterval <= Time.time ){
				SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(false);
			}
		}
	}
	
	//通信中のClass数を取得する
	public int GetConnectCnt(){
		int ret = 0;
		for( int i=0; i<m_NWBaseList.Count; i++ ){

			if( m_NWBaseList[i].isDone() == false ){
				ret ++;
				// 除外を許可するClass(ターン進行を阻害しない)
				if( m_NWBaseList[i] is NWTexture ){
					ret --;
				}

				if( m_NWBaseList[i] is NWGameRanking ){//ランキング取得除外
					ret --;
				}
				
				if( m_NWBaseList[i] is NWTicket ){//切符取得除外
					ret --;
				}
			}
		}
		return ret;
	}
	
	//特定のNetWorkの場所を探す(-1でなかったら前から最初の1個目)
	public int SearchNWClass<ClassType>(){
		for(int i=0; i < m_NWBaseList.Count; i++ ){
			if( m_NWBaseList[i] is ClassType ){
				return i;
			}
		}
		
		return -1;
	}
	
	//特定のNetWorkを削除(発見した1個を削除。trueなら見つかった)
	public bool DelNWClass<ClassType>(){
		DebugCommon.Log("NW Remove Search:");
		for(int i=0; i < m_NWBaseList.Count; i++ ){
			if( m_NWBaseList[i] is ClassType ){
				Destroy( m_NWBaseList[i] );
				m_NWBaseList.RemoveAt(i);

				DebugCommon.Log("NW Remove:");
				return true;
			}
		}
		
		return false;
	}
	
	//特定のNetWork場所を探して返す。なかったらNewして追加して返す
	public NWClass GetNWClass<NWClass>()where NWClass : NetWorkBase{
		NWClass c = null;
		
		int idx = SearchNWClass<NWClass>();
		if( idx >= 0 ){
			c = m_NWBaseList[idx] as NWClass;
		}
		if( c == null ){
			c = gameObject.AddComponent<NWClass>();
			m_NWBaseList.Add(c);
		}
		
		return c;
	}
	
	//特定のNetWorkを作って返す
	public NWClass CreateNWClass<NWClass>()where NWClass : NetWorkBase{
		NWClass c = null;

		c = gameObject.AddComponent<NWClass>();
		m_NWBaseList.Add(c);
				
		return c;
	}
}
