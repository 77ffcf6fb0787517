// J03 data sync (issue 5): the title's table download and its cache (TsvManager, TsvDeviceIO), and the three save files (SaveBase).
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test runs in its own TestEnv, disposed when it ends. The table tests run the title's
	/// download against the test server, and the save tests write the three saves, start the app
	/// again, and read them back.
	/// </summary>
	public class DataTests
	{
		/// <summary>
		/// The write time stamped on every cached file before a second run. A file that still
		/// carries it afterwards was not written again. It is set and read in UTC, so the local
		/// time zone cannot shift the comparison.
		/// </summary>
		private static readonly DateTime OLD = new DateTime( 2001, 1, 1, 0, 0, 0, DateTimeKind.Utc );

		/// <summary>
		/// Reads the served text of a table id from the server's data folder, where the file has a
		/// ".tsv" ending. The result is compared with the cache decrypted and decoded as UTF-8.
		/// </summary>
		private static string ServerText( string _file )
		{
			return File.ReadAllText( Path.Combine( GameServer.Server.FindDataPath(), _file + ".tsv" ), new UTF8Encoding( false ) );
		}

		/// <summary>
		/// The cache keeps a table under its bare id below the data path, with no ".tsv" ending.
		/// </summary>
		private static string CacheFile( TestEnv _env, string _file )
		{
			return Path.Combine( _env.DataPath, _file );
		}

		/// <summary>
		/// A new start of the app on the same device: every object gone, the files kept.
		/// </summary>
		private static void Restart()
		{
			// Drops the engine's objects; Managers places them again, so the next GetTsv or Load
			// reaches new managers that see only what was written to disk.
			EngineLoop.Reset();
			GameSteps.Managers();
		}

		[Fact]
		public void TitleDownloadFillsTheTablesFromTheServerAndCachesThem()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.Tables();

				TsvTblRank rank = TsvManager.Instance.GetTsv<TsvTblRank, TsvRecRank>();
				Assert.Equal( 6, rank.m_data.Count );
				Assert.Equal( "RC_02", rank.Find( "RK_02_2" ).CategoryID );
				TsvTblStageList stage = TsvManager.Instance.GetTsv<TsvTblStageList, TsvRecStageList>();
				Assert.Equal( "map_0001_01", stage.m_data[0].StageID );
				Assert.NotNull( TsvManager.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster>() );

				// The cached copy is the served text, encrypted.
				byte[] cache = File.ReadAllBytes( CacheFile( env, "app/csvdata/Rank" ) );
				// Comparing the raw bytes with the served text shows that the cache is not plain
				// text; the next assert shows that decrypting gives the served text exactly.
				Assert.NotEqual( ServerText( "app/csvdata/Rank" ), Encoding.UTF8.GetString( cache ) );
				Assert.Equal( ServerText( "app/csvdata/Rank" ), Encoding.UTF8.GetString( AesCryptography.Decrypt( cache ) ) );
				Assert.True( File.Exists( CacheFile( env, "menu/csvdata/AreaMaster" ) ) );

				// The hash list also brought the asset bundle list.
				Assert.NotNull( AssetBundleManager.Instance.GetList( AssetBundleManager.ID.AUDIO_BGM ) );
			}
		}

		[Fact]
		public void ASecondRunWithTheSameHashesDownloadsNothing()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.Tables();
				// Gathers every cached file below both folders. The count of 19 fixes what the
				// first download writes, so a table that is not cached fails here and not in the
				// loop.
				string[] files = Directory.GetFiles( Path.Combine( env.DataPath, "app" ), "*", SearchOption.AllDirectories );
				files = files.Concat( Directory.GetFiles( Path.Combine( env.DataPath, "menu" ), "*", SearchOption.AllDirectories ) ).ToArray();
				Assert.Equal( 19, files.Length );
				foreach( string file in files ) {
					File.SetLastWriteTimeUtc( file, OLD );
				}

				// The restart clears the tables in memory, so the second download must take them
				// from the cache or the server.
				Restart();
				GameSteps.Tables();

				// Each file still carrying OLD means that no file was written again, because every
				// hash matched.
				foreach( string file in files ) {
					Assert.Equal( OLD, File.GetLastWriteTimeUtc( file ) );
				}
				// The tables are still filled, this time from the cache alone.
				Assert.Equal( 6, TsvManager.Instance.GetTsv<TsvTblRank, TsvRecRank>().m_data.Count );
			}
		}

		[Fact]
		public void ACachedTableWhoseHashNoLongerMatchesIsFetchedAgain()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.Tables();
				// An older copy of the table in the cache.
				string file = CacheFile( env, "app/csvdata/Rank" );
				// The stale copy is encrypted the way the cache expects, so it decrypts and
				// parses. Only its hash no longer matching can make the table be fetched again.
				File.WriteAllBytes( file, AesCryptography.Encrypt( Encoding.UTF8.GetBytes( "ID\tCategoryID\tTotal\tTitle\nRK_OLD\tRC_01\t0\tOld\n" ) ) );

				Restart();
				GameSteps.Tables();

				TsvTblRank rank = TsvManager.Instance.GetTsv<TsvTblRank, TsvRecRank>();
				Assert.Null( rank.Find( "RK_OLD" ) );
				Assert.Equal( 6, rank.m_data.Count );
				Assert.Equal( ServerText( "app/csvdata/Rank" ), Encoding.UTF8.GetString( AesCryptography.Decrypt( File.ReadAllBytes( file ) ) ) );
			}
		}

		[Fact]
		public void AFailedDownloadReportsTheErrorAndTheRetryLoadsTheTables()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				env.Server.SetMaintenance( true );
				TsvManager.Instance.SetupRequest();
				TsvManager.Instance.RequestTitle();
				// GetCntNotLoad falls to zero even when the download fails, so this wait ends on
				// the error and not on a timeout of 600 frames.
				Assert.True( EngineLoop.RunUntil( () => TsvManager.Instance.GetCntNotLoad() == 0, 600 ) );
				Assert.True( TsvManager.Instance.IsError() );
				Assert.Equal( NetWorkError.ErrorStatus.MAINTENANCE, TsvManager.Instance.GetErrorStatus() );
				// A failed download leaves no Rank table in place.
				Assert.Null( TsvManager.Instance.GetTsv<TsvTblRank, TsvRecRank>() );

				// The title asks again from SetupRequest.
				env.Server.SetMaintenance( false );
				// Tables also asserts that IsError is false, so the retry must clear the failed
				// state as well as fill the tables.
				GameSteps.Tables();
				Assert.Equal( 6, TsvManager.Instance.GetTsv<TsvTblRank, TsvRecRank>().m_data.Count );
			}
		}

		//------------------------------------
		// saves
		//------------------------------------
		private static void Save<T>( SaveBase<T> _save ) where T : MonoBehaviour
		{
			// Saving is asynchronous: the request is made, then up to 60 frames run until
			// IsDoneSave.
			_save.RequestSave();
			Assert.True( EngineLoop.RunUntil( () => _save.IsDoneSave, 60 ) );
		}

		private static void Load<T>( SaveBase<T> _save ) where T : MonoBehaviour
		{
			// Asserting that the file exists first stops a missing file from passing as empty
			// data. IsValidLoad is also asserted in the tamper tests, where the data comes back
			// reset.
			Assert.True( _save.IsFileExist );
			_save.RequestLoad();
			Assert.True( EngineLoop.RunUntil( () => _save.IsDoneLoad, 60 ) );
			Assert.True( _save.IsValidLoad );
		}

		[Fact]
		public void TheSavesReadBackAfterARestart()
		{
			using( TestEnv env = new TestEnv( false ) ) {
				GameSteps.Managers();
				GameSave.Instance.GetData.SetupNewGame( 3, 2 );
				GameSave.Instance.GetData.TurnRemain = 17;
				Save( GameSave.Instance );
				DailyChallengeSave.Instance.GetData.Gold = 250;
				DailyChallengeSave.Instance.GetData.Nakama_lineSet( 1, 4 );
				Save( DailyChallengeSave.Instance );
				AppBackupSave.Instance.SetUserID( "user-0001" );
				// 0x80000001u sets the top and bottom bits, so both ends of the 32-bit flag word
				// must survive the round trip.
				AppBackupSave.Instance.SetFlags( 1, 0x80000001u );
				Save( AppBackupSave.Instance );

				Restart();
				Load( GameSave.Instance );
				Load( DailyChallengeSave.Instance );
				Load( AppBackupSave.Instance );

				GameSaveData game = GameSave.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GameStart, game.GameState );
				Assert.Equal( 3, game.AreaID );
				Assert.Equal( 2, game.StageID );
				Assert.Equal( 17, game.TurnRemain );
				Assert.Equal( 250, DailyChallengeSave.Instance.GetData.Gold );
				Assert.Equal( 4, DailyChallengeSave.Instance.GetData.Nakama_lineGet( 1 ) );
				Assert.Equal( "user-0001", AppBackupSave.Instance.GetUserID() );
				Assert.Equal( 0x80000001u, AppBackupSave.Instance.GetFlags( 1 ) );
				Assert.True( File.Exists( Path.Combine( env.DataPath, "cache", "EX102265" ) ) );
				Assert.True( File.Exists( Path.Combine( env.DataPath, "AP150626" ) ) );
			}
		}

		[Fact]
		public void ATamperedGameSaveIsDropped()
		{
			using( TestEnv env = new TestEnv( false ) ) {
				GameSteps.Managers();
				GameSave.Instance.GetData.SetupNewGame( 3, 2 );
				GameSave.Instance.GetData.TurnRemain = 17;
				Save( GameSave.Instance );
				string file = Path.Combine( env.DataPath, "cache", "EX102265" );
				byte[] bytes = File.ReadAllBytes( file );
				// Flips the lowest bit of byte 20, a one-bit change inside the saved file.
				bytes[20] ^= 0x01;
				File.WriteAllBytes( file, bytes );

				Restart();
				Load( GameSave.Instance );

				GameSaveData game = GameSave.Instance.GetData;
				// The dropped save leaves the defaults in place: no game, area 1, no turns.
				Assert.Equal( GameSaveData.GameStateE.NoGame, game.GameState );
				Assert.Equal( 1, game.AreaID );
				Assert.Equal( 0, game.TurnRemain );
			}
		}

		[Fact]
		public void ATamperedDailyChallengeSaveIsDropped()
		{
			using( TestEnv env = new TestEnv( false ) ) {
				GameSteps.Managers();
				DailyChallengeSave.Instance.GetData.Gold = 250;
				Save( DailyChallengeSave.Instance );
				string file = Path.Combine( env.DataPath, "cache", "AP151202" );
				byte[] bytes = File.ReadAllBytes( file );
				bytes[20] ^= 0x01;
				File.WriteAllBytes( file, bytes );

				Restart();
				Load( DailyChallengeSave.Instance );

				// The reset data has Gold 0 and five Nakama lines.
				Assert.Equal( 0, DailyChallengeSave.Instance.GetData.Gold );
				Assert.Equal( 5, DailyChallengeSave.Instance.GetData.Nakama_lineNum() );
			}
		}
	}
}
