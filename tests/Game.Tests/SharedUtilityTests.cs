using System.IO;
using System.IO.Compression;
using System.Linq;
using NMSSSV;
using Xunit;

public class SharedUtilityTests : EngineTest
{
	[Fact]
	public void SoundListGivesEachNamedRowANewCodeAndUnnamedRowsTheNextIndex()
	{
		Directory.CreateDirectory( DataFolder );
		string csv = Path.Combine( DataFolder, "sound.csv" );
		// The header row is skipped. A row with a FileName starts a new code, and a row without
		// one stays under the current code. The index counts rows within a code from 0: A gives
		// (0,0), (0,1), (0,2), and B gives (1,0). Every ID gets ".ogg".
		File.WriteAllText( csv, "ID,FileName\nbgm_lobby,A\nfx_1,\nfx_2,\nbgm_game,B\n" );

		var rows = new LoadCSV().LoadData( csv );

		Assert.Equal( new[] { "bgm_lobby.ogg", "fx_1.ogg", "fx_2.ogg", "bgm_game.ogg" }, rows.Select( r => r.ID ).ToArray() );
		Assert.Equal( new[] { (0, 0), (0, 1), (0, 2), (1, 0) }, rows.Select( r => (r.code, r.index) ).ToArray() );
	}

	[Fact]
	public void UnzipExtractsTheFilesIntoTheFolderRefusesAnEntryOutsideItAndDeletesTheZip()
	{
		Directory.CreateDirectory( DataFolder );
		string zip = Path.Combine( DataFolder, "bundle.zip" );
		using ( ZipArchive archive = ZipFile.Open( zip, ZipArchiveMode.Create ) )
		{
			// "../evil.txt" would land in DataFolder, one level above the output folder.
			foreach ( string name in new[] { "sound/a.txt", "../evil.txt" } )
				using ( StreamWriter writer = new StreamWriter( archive.CreateEntry( name ).Open() ) )
					writer.Write( "data of " + name );
		}
		string output = Path.Combine( DataFolder, "out" );

		ExtractZipFile.Run( zip, output );

		Assert.Equal( "data of sound/a.txt", File.ReadAllText( Path.Combine( output, "sound", "a.txt" ) ) );
		Assert.False( File.Exists( Path.Combine( DataFolder, "evil.txt" ) ) );
		Assert.False( File.Exists( zip ) );
	}

	[Fact]
	public void ProtectedValuesStoreAddSubtractAndRead()
	{
		// 100000 + 50 − 150 = 99900, and sub reports true.
		NmssSvInt i = new NmssSvInt(); i.set( 100000 ); i.add( 50 ); Assert.True( i.sub( 150 ) ); Assert.Equal( 99900, i.get() );
		// 1.5 + 0.25 − 0.5 = 1.25 and 2.5 + 0.125 − 1 = 1.625 are exact in binary, so exact
		// equality holds.
		NmssSvFloat f = new NmssSvFloat(); f.set( 1.5f ); f.add( 0.25f ); f.sub( 0.5f ); Assert.Equal( 1.25f, f.get() );
		NmssSvDouble d = new NmssSvDouble(); d.set( 2.5 ); d.add( 0.125 ); d.sub( 1 ); Assert.Equal( 1.625, d.get() );
	}
}
