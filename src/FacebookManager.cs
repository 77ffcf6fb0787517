/*
 * Wraps the Facebook SDK in a singleton that survives scene loads, which callers poll instead of
 * awaiting. Init starts the SDK. Each request method (login, profile, feed, friends) sets its
 * state field to a request value and hands a callback to FB. That callback later writes a success,
 * cancel or error value and stores any data. Callers read the state properties, the cached user
 * name and the friend dictionary. A successful login, or a session already logged in at start,
 * chains into a profile fetch that retries on error.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook;
using Facebook.MiniJSON;

public class FacebookManager : SingletonMonoBehaviour<FacebookManager> {


	public enum LOGIN_STATE {
		LOGIN_STATE_NONE,
		LOGIN_STATE_REQ,
		LOGIN_STATE_SUCCESS,
		LOGIN_STATE_CANCEL,
		LOGIN_STATE_ERROR,
	};

	public enum API_STATE {
		API_STATE_NONE,
		API_STATE_REQ,
		API_STATE_GETDATA,
		API_STATE_ERROR,
	}

	public enum INIT_STATE {
		INIT_STATE_NONE,
		INIT_STATE_REQ,
		INIT_STATE_SUCCESS,
	}

	/// <summary>
	/// データを投稿時のステータス
	/// </summary>
	public enum FEED_STATE {
		FEED_STATE_NONE,
		FEED_STATE_REQ,
		FEED_STATE_SUCCESS,		//	成功
		FEED_STATE_CANCEL,		//	キャンセル
		FEED_STATE_ERROR,		//	失敗
	}

	/// <summary>
	/// つながっている友達リストを取得するためのステータス
	/// </summary>
	public enum FRIEND_STATE {
		FRIEND_STATE_NONE,
		FRIEND_STATE_REQ,
		FRIEND_STATE_GETDATA,	//　データ取得
		FRIEND_STATE_ERROR,		//	失敗
	}


	/// <summary>
	/// FacebookAPIが初期化したかどうかを渡す. true:初期化した false:初期化していない
	/// </summary>
	public bool	m_bInit = false;
	/// <summary>
	/// プロフィールを再度取得するリトライ回数
	/// </summary>
	public int	m_profileRetryCnt = 0;

	//各種ステートを保持
	public int	m_initState		= 0;
	/// <summary>
	/// Each state field stores one of the enums above cast to int; 0 is the NONE value in every one
	/// of them.
	/// </summary>
	public int	m_loginState	= 0;
	public int	m_profileState	= 0;
	public int	m_feedState		= 0;
	public int	m_friendState	= 0;

	/// <summary>
	/// 友達リストを保持しておくDictionary
	/// Key:UID
	/// Value:UserName
	/// </summary>
	public Dictionary<string, string> m_friendlist = null;

	public string m_FBUserName = string.Empty;
	public string m_link = "https://www.facebook.com/PRITAZO.jp";
	public string m_linkName = "青春エキスプレス～体当たりパズルゲーム～";
	public string m_picture = string.Empty;


	/// <summary>
	/// A second instance destroys only this component, not its GameObject; the surviving instance
	/// stays across scene loads.
	/// </summary>
	void Awake() {
		//重複インスタンス排除処理
		if( this != SingletonMonoBehaviour<FacebookManager>.Instance ) {
			Destroy( this );
			return;
		}

		//シーン遷移しても破棄しない
		DontDestroyOnLoad( gameObject );
	}


	/// <summary>
	///  UserNameの取得
	/// </summary>
	/// <returns>UserNameの文字列</returns>
	public string GetUserName() {
		// Empty until a profile response has filled it.
		return m_FBUserName;
	}

	/// <summary>
	/// UserIdの取得
	/// </summary>
	/// <returns>UserIdの文字列</returns>
	public string GetUserID() {
		return FB.UserId;
	}

	/// <summary>
	/// アクセストークンの取得
	/// </summary>
	/// <returns>アクセストークンの文字列</returns>
	public string GetAccessToken() {
		return FB.AccessToken;
	}

	/// <summary>
	/// 初期化のステートフラグ取得
	/// </summary>
	public int InitState {
		get { return m_initState; }
	}

	/// <summary>
	/// FacebookAPIを初期化する
	/// </summary>
	public void Init(){
		if( m_bInit == false ) {
			// Created here, before FB.Init, so the dictionary exists before any friend response
			// can arrive.
			m_friendlist = new Dictionary<string, string>();
			FB.Init( OnInitDelegate, OnHideUnity );
			m_initState = (int)INIT_STATE.INIT_STATE_REQ;
		}
	}
	/// <summary>
	/// FacebookAPIが初期化されると呼ばれる
	/// </summary>
	void OnInitDelegate() {
		m_bInit = true;
		DebugCommon.Log ("Facebook API Init");
		DebugCommon.Log ("IsLogin : " + FB.IsLoggedIn);

		//アプリ起動時にログイン状態だったらプロフィールを取得しておく
		if( FB.IsLoggedIn == true ) {
			m_profileRetryCnt = 0;
			ReqProfile();
		}
		
		// Set after the profile request goes out, so InitState can reach SUCCESS while the user
		// name is still loading.
		m_initState = (int)INIT_STATE.INIT_STATE_SUCCESS;
	}
	/// <summary>
	/// アプリが前面に来たときに呼ばれる
	/// </summary>
	void OnHideUnity( bool _isGameShow ) {
		if( _isGameShow ) {
			//アプリが前面に来たサイン
		} else {
			//アプリが前面から消えていったサイン
		}
	}



	/// <summary>
	/// ログインのStateを取得する
	/// </summary>
	public int LoginState{
		get { return m_loginState; }
	}

	/// <summary>
	/// ログインのリクエストを投げる
	/// </summary>
	/// <returns>true:投げれた false:投げれない</returns>
	public bool Login(){
		// Refused before initialisation finishes or while already logged in; the requested
		// permissions are the public profile and the friend list.
		if( m_bInit == true && isLogin() == false ) {
			m_loginState = (int)LOGIN_STATE.LOGIN_STATE_REQ;
			FB.Login( "public_profile,user_friends", OnReqLoginDelegate );
			return true;
		}
		return false;
	}

	/// <summary>
	/// ログアウト
	/// </summary>
	/// <returns>true: ログアウトした false:ログアウトできず</returns>
	public bool Logout() {
		// Returns false without calling FB when no one is logged in; LoginState is left unchanged
		// either way.
		if( m_bInit == false || isLogin() == false ) {
			return false;
		}
		FB.Logout();
		return true;
	}

	/// <summary>
	/// ログインしているかどうかの判定
	/// true:ログイン済み false:ログイン失敗or未ログイン
	/// </summary>
	public bool isLogin(){
		// Avoids reading FB.IsLoggedIn before the SDK has initialised.
		return m_bInit ? FB.IsLoggedIn : false;
	}

	/// <summary>
	/// ログインのリクエストに対しての返答を処理する
	/// </summary>
    void OnReqLoginDelegate(FBResult result) {

		DebugCommon.Log(result.Text);

		// Any non-empty error string counts as failure, and the JSON body is not read in that
		// case.
		if (result.Error != null && result.Error.Length != 0) {
			m_loginState = (int)LOGIN_STATE.LOGIN_STATE_ERROR;
			return;
		}

		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		string strLoggedIn = dict["is_logged_in"].ToString();
		// A JSON boolean true parsed by MiniJSON prints as True, which matches true.ToString();
		// any other value is treated as a cancel.
		if ( strLoggedIn == true.ToString() ) {
			DebugCommon.Log( GetUserID() );
			m_loginState = (int)LOGIN_STATE.LOGIN_STATE_SUCCESS;
			
			//プロフィール取得のリトライカウンタをクリアしておく
			m_profileRetryCnt = 0;
			ReqProfile();
		} else {
			m_loginState = (int)LOGIN_STATE.LOGIN_STATE_CANCEL;
		}
    }


	/// <summary>
	/// プロフィールを取得するリクエストを投げる
	/// </summary>
	/// <returns>true:投げられた false:投げられない</returns>
	public bool ReqProfile(){
		// The request goes out when the SDK is initialised or a user is logged in; only the name
		// field of the reply is kept.
		if( m_bInit == true || isLogin() == true ) {
			m_profileState = (int)API_STATE.API_STATE_REQ;
			FB.API ( "me?fields=id,name", HttpMethod.GET, OnReqProfileDelegate, null );
			return true;
		}
		return false;
	}
	/// <summary>
	/// プロフィールを取得するリクエストに対しての返答を処理する
	/// </summary>
	void OnReqProfileDelegate ( FBResult result ) {

		DebugCommon.Log("Facebook API Fields");
		DebugCommon.Log(result.Text);

        if (result.Error != null && result.Error.Length != 0) {
			m_profileState = (int)API_STATE.API_STATE_ERROR;

			//リトライ回数が規定数を超えていなければ改めてリクエスト
			if( ++m_profileRetryCnt < 3 ) {
				ReqProfile();
			}
        }else{
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			// Overwrites the cached name, which GetUserName returns from here on.
			m_FBUserName = dict["name"].ToString();
			DebugCommon.Log ( "Facebook API Profile Success" );
			m_profileState = (int)API_STATE.API_STATE_GETDATA;
        }
    }

	/// <summary>
	/// 投稿のStateを取得する
	/// </summary>
	public int FeedState {
		get { return m_feedState; }
	}

	/// <summary>
	/// 投稿のリクエストを投げる
	/// </summary>
	/// <param name="_caption">見出し？</param>
	/// <param name="_description">説明文</param>
	/// <param name="_pictureURL">画像のURL</param>
	/// <returns>true:投げられた false:投げられない</returns>
	public bool ReqFeed( string _caption, string _description, string _pictureURL ) {
		if( m_bInit == true || isLogin() == true ) {
			m_feedState = (int)FEED_STATE.FEED_STATE_REQ;
			// Opens the SDK feed dialog; its outcome arrives through OnReqFeedDelegate.
			FB.Feed (
				toId: "",
				link: "https://www.facebook.com/PRITAZO.jp",
				linkName: "青春エキスプレス～電車ゴッコパズル～",//見出し?
				caption: _caption,//よくわからん
				description: _description,//画像の下に書くテキスト
				picture: _pictureURL,//画像URL
				mediaSource: "",
				actionName: "",
				actionLink: "",
				reference: "",
				properties: null,
				callback: OnReqFeedDelegate
			);
			return true;
		}
		return false;
	}
	/// <summary>
	/// 投稿するリクエストに対しての返答を処理する
	/// </summary>
	void OnReqFeedDelegate ( FBResult result ) {

		DebugCommon.Log ( "Facebook API FeedSet" );
		DebugCommon.Log ( result.Text );

        if ( result.Error != null && result.Error.Length != 0 ) {
			m_feedState = (int)FEED_STATE.FEED_STATE_ERROR;
        }else{
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

			//取り敢えずキャンセル
			string cancelFlag = dict["cancelled"].ToString();
			DebugCommon.Log(cancelFlag);
			// Accepts both spellings, because a parsed JSON boolean prints as True while a string
			// value would read true.
			if (cancelFlag == "True" || cancelFlag == "true") {
				DebugCommon.Log ( "Facebook API FeedSet Cancel" );
				m_feedState = (int)FEED_STATE.FEED_STATE_CANCEL;
				return;
			}

			DebugCommon.Log ( "Facebook API FeedSet Success" );
			m_feedState = (int)FEED_STATE.FEED_STATE_SUCCESS;
        }
    }


	/// <summary>
	/// 友達リストを取得するリクエストを投げる
	/// </summary>
	/// <returns>true:投げられた false:投げられない</returns>
	public bool ReqFriend() {
		if( m_bInit == true || isLogin() == true ) {
			m_friendState = (int)FRIEND_STATE.FRIEND_STATE_REQ;
			FB.API( "/me/friends", HttpMethod.GET, OnReqFriendDelegate, null );
			return true;
		}
		return false;
	}
	/// <summary>
	/// 友達リストを取得するリクエストに対しての返答を処理する
	/// </summary>
	void OnReqFriendDelegate ( FBResult result ) {

		DebugCommon.Log ( "Facebook API FriendReq" );

        if ( result.Error != null && result.Error.Length != 0 ) {
			m_friendState = (int)FRIEND_STATE.FRIEND_STATE_ERROR;
        }else{

			DebugCommon.Log ( result.Text );
			
			// The state is set before the dictionary is refilled, but both steps run inside this
			// one callback.
			m_friendState = (int)FRIEND_STATE.FRIEND_STATE_GETDATA;
			SetFriendDictionary(result.Text);
        }
    }

	/// <summary>
	/// UIDからユーザーアイコンのURLを取得する
	/// </summary>
	/// <param name="_userId">FB UID</param>
	/// <returns>アイコンのURL</returns>
	public string GetFriendIconUrl( string _userId ){
		// Builds the Graph picture address for the id with the large size; no request is made
		// here.
		return "http://graph.facebook.com/" + _userId + "/picture?type=large";
	}

	/// <summary>
	/// 友達リストをDictionaryに格納する
	/// </summary>
	void SetFriendDictionary( string _jsonText ) {
		
		// Expects a data array of objects with id and name; the list is cleared first so each
		// response replaces the previous one.
		var dict = Json.Deserialize( _jsonText ) as Dictionary<string, object>;

		var objList = new List<object>();
		objList = (List<object>)dict["data"];
		int Max		= objList.Count;

		m_friendlist.Clear();
		for(int i=0;i<Max;i++) {
			var objListData = (Dictionary<string, object>)objList[i];
			// Each entry maps id to name; a repeated id makes Dictionary.Add throw and leaves the
			// list partly filled, and a non-string value fails the cast.
			m_friendlist.Add ( (string)objListData["id"], (string)objListData["name"] );
			DebugCommon.Log ("Facebook Friend Input");
		}
		DebugCommon.Log ("Facebook Friend End");
	}
}
