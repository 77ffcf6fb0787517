/*
 * Offers debug actions that reset tutorial progress or delete the app save. Each action also
 * zeroes two backup-save flags and then waits for the backup to be written. onUpdate loads the app
 * save and hides the loading screen before building the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugSave : DebugMenuBase
{
	private void	mn_000()
	{
		menu	_mm  = newmenu();
		if(_mm==null) return;

		_mm.add( "チュートリアルリセット", null, null, mn_006 );
		_mm.add( null, null, null, null );
		
		_mm.add( "セーブデータ削除", null, null, mn_002 );
		_mm.add( null, null, null, null );
		
		_mm.add( "１つ前に戻る", "DebugMenu", null, null );
	}
	
	void mn_002()
	{
		AppSave.Doc.Delete();

		AppBackupSave _AppBackupSave = SingletonMonoBehaviour <AppBackupSave>.Instance;
		// Deletion also blanks the backup's user ID, which the tutorial reset keeps.
		_AppBackupSave.SetUserID(string.Empty);
		_AppBackupSave.SetFlags(0,0);
		_AppBackupSave.SetFlags(1,0);
		// Started as a coroutine because the backup write completes over later frames, polled
		// through IsDoneSave.
		StartCoroutine(RequestAppBackupSave());
	}

	void mn_006()
	{
		AppSave.Doc.ClearTutorialAll();
		AppSave.Doc.Save();

		AppBackupSave _AppBackupSave = SingletonMonoBehaviour <AppBackupSave>.Instance;
		_AppBackupSave.SetFlags(0,0);
		_AppBackupSave.SetFlags(1,0);
		StartCoroutine(RequestAppBackupSave());
	}
	
	private IEnumerator RequestAppBackupSave()
	{
		SingletonMonoBehaviour<AppBackupSave>.Instance.RequestSave();
		
		while(!SingletonMonoBehaviour<AppBackupSave>.Instance.IsDoneSave)
		{
			yield return 0;
			continue;
		}
		
		yield break;
	}

	public override void onStart()
	{
	}
	
	public override void onUpdate()
	{
		switch(m_stat)
		{
		case 0:
			AppSave.Doc.Load();

			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
			m_stat++;
			break;
		case 1:
			mn_000();
			m_stat++;
			break;
		case 2:
			break;
		}
	}
}
