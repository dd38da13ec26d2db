using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Base of every test: a fresh engine and an empty persistent data folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string DataFolder = Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) );

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable( "GAME_PERSISTENT_DATA_PATH", DataFolder );
		Debug.output = null;
		Engine.Reset();
	}

	/// <summary>The tables the game ships, copied beside the tests.</summary>
	protected static readonly string ShippedTables = Path.Combine( AppContext.BaseDirectory, "Data" );

	/// <summary>Loads the shipped tables afresh, so none keeps what another test changed or loaded in it.</summary>
	protected static void LoadTables()
	{
		Assert.True( TableLoader.Load( ShippedTables ) );
	}

	/// <summary>A new launch of the program on the same device: objects and caches go, the data folder stays.</summary>
	protected void Relaunch()
	{
		Engine.Reset();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable( "GAME_PERSISTENT_DATA_PATH", null );
		try { Directory.Delete( DataFolder, true ); } catch ( IOException ) { }
	}
}
