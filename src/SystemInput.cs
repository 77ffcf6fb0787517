/*
 * Reports the Android back key: true only on Android, and only in the frame Escape is first
 * pressed.
 */
using UnityEngine;

public class SystemInput {

	/// <summary>
	/// Android端末専用の処理
	/// バックキーが押されているかどうかを判定
	/// </summary>
	/// <returns>true:押されている false:押されていない</returns>
	public static bool IsAndroidEscape(){
		if( Application.platform == RuntimePlatform.Android && Input.GetKeyDown( KeyCode.Escape ) ) {
			return true;
		}
		return false;
	}
}
