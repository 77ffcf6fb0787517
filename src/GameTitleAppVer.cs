/*
 * Builds the version text for the UILabel on this object at start: the package version, a revision
 * line in debug mode, a DEV or STG tag on those servers, and there an AuMarket line when AppData
 * reports it.
 */
using UnityEngine;

public class GameTitleAppVer : MonoBehaviour
{
	public string RevVersion = "7880";

	// Use this for initialization
	void Start ()
	{
		UILabel label = this.gameObject.GetComponent<UILabel>();
		if( label != null ) {
			string strVer = string.Empty;
			strVer = "Ver." + PackageInfo.version;

			if( DebugCommon.IsDebugMode() ) {
				strVer = strVer + "\n(Rev." + RevVersion + ")";
			}

			if( NetWorkURL.IsDEVServer() ) {
				strVer += "\nDEV";
			}
			if( NetWorkURL.IsSTGServer() ) {
				strVer += "\nSTG";
			}
			if( NetWorkURL.IsDEVServer() || NetWorkURL.IsSTGServer() ) {
				if(AppData.Doc.IsAuMarket())  strVer += "\nAuMarket";
			}

			label.text = strVer;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
