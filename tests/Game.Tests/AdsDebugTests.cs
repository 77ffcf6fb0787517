// J48: the debug parameter and debug game screens.
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdsDebugTests
	{
		private static NWUserDataHome UserDataHome()
		{
			NWUserDataHome nw = GameSteps.Connect<NWUserDataHome>( n => n.Connect() );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			return nw;
		}

		/// <summary>
		/// A debug scene from the scene table (its screen with the button style prefab), once it has faded in.
		/// </summary>
		private static void DebugScene( string _scene )
		{
			EngineLoop.LoadScene( _scene );
			EngineLoop.Run( 5 );
		}

		/// <summary>
		/// Presses the debug menu's buttons of the captions in turn, each given time for what it starts.
		/// </summary>
		private static void Press( params string[] _captions )
		{
			foreach( string caption in _captions ) {
				GameSteps.PressGUI( caption );
				EngineLoop.Run( 30 );
			}
		}

		//------------------------------------
		// J48
		//------------------------------------
		[Fact]
		public void TheDebugParameterScreenSetsTheGoldAndCoinsOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				Assert.Equal( "1000", UserDataHome().GetRespons.gold );

				DebugScene( "DebugMenu" );
				Press( "パラメータ変更" );
				Assert.Equal( "DebugParameter", Application.loadedLevelName );
				// Each count at its minimum, then its set button (which shows the count).
				Press( "ゴールド数設定", "ゴールド数最小", "ゴールド所持数　0", "１つ前に戻る" );
				Press( "無料宝石数設定", "無料宝石数最小", "無料宝石所持数　0" );

				NWUserDataHome home = UserDataHome();
				Assert.Equal( "0", home.GetRespons.gold );
				Assert.Equal( "0", home.GetRespons.seishun_coin );
			}
		}

		[Fact]
		public void TheDebugGameScreenReadsTheMapTablesLocallyAndStartsTheChosenMap()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				// The debug menu's "local" switch (AppData outlives the test, so it is put back).
				AppData.Doc.DebugModeLocalData = true;
				DebugScene( "DebugMenuGame" );
				bool loaded = EngineLoop.RunUntil( () => TsvManager.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>() != null, 300 );
				AppData.Doc.DebugModeLocalData = false;
				Assert.True( loaded );
				Assert.NotEmpty( TsvManager.Instance.GetTsv<TsvTblMapque, TsvRecMapque>().m_data );
				Assert.Equal( "map_0001_01", TsvManager.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>().MapEntryList[0].MapCode );
				// From data/ as resources: nothing was downloaded into the cache.
				Assert.False( Directory.Exists( Path.Combine( env.DataPath, "game" ) ) );

				Press( "ゲーム　map_0001_01" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameMain", 300 ) );
				GameSaveData save = GameSave.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GameStart, save.GameState );
				Assert.Equal( 1, save.AreaID );
				Assert.Equal( 1, save.StageID );
			}
		}

		[Fact]
		public void TheDebugSaveScreenDeletesTheSaveAndTheBackupsUser()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				string userid = GameSteps.NewUser();
				AppBackupSave.Instance.SetUserID( userid );
				AppBackupSave.Instance.RequestSave();
				Assert.True( EngineLoop.RunUntil( () => AppBackupSave.Instance.IsDoneSave, 100 ) );
				Assert.Equal( userid, TitleTests.BackupUserId() );
				DebugScene( "DebugMenu" );
				Press( "セーブデータ操作", "セーブデータ削除" );

				// The device's save is gone (the fields in memory keep theirs until the next Load).
				Assert.Equal( string.Empty, PlayerPrefs.GetString( "User" ) );
				Assert.Equal( string.Empty, TitleTests.BackupUserId() );
				Press( "１つ前に戻る" );
				Assert.Equal( "DebugMenu", Application.loadedLevelName );
			}
		}
	}
}
