using System;
using System.IO;
using UnityEngine;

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
