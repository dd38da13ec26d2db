using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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

	/// <summary>The pop-up of the kind once it shows (a reply may come first), or null if none shows within 5 s.</summary>
	protected static T TopPopup<T>() where T : Component
	{
		Engine.Step();
		Engine.RunUntil( () => Object.FindObjectOfType<T>() != null, 5f );
		return Object.FindObjectOfType<T>();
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
