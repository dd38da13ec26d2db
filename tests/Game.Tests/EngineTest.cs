using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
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
		ResetPlayerData();
	}

	/// <summary>The player's data outlives the engine: CommonDataCenter.Clear, then the fields it leaves that tests set, at their start values.</summary>
	static void ResetPlayerData()
	{
		CommonDataCenter.Clear();
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
		CommonDataCenter.m_PVPPrevGradeList.Clear();
		CommonDataCenter.m_PvpPacketQueue.Clear();
		CommonDataCenter.m_licence_idx = 0;
		StageGlobal_Main.SetLicensePopup( false );
		CommonDataCenter.m_Inventory = new UserInventory();
		CommonDataCenter.m_SocialAttendance = null;
		CommonDataCenter.is_SocialAttendancePass = false;
		CommonDataCenter.isPopupPackageMainEntered = false;
		CommonDataCenter.IsNeedToShowMailbox = CommonDataCenter.IsNeedToShowAchievement = false;
		CommonDataCenter.m_alreadyDidReview = false;
		CommonDataCenter.m_playGameCount = 0;
		CommonDataCenter.mail_count = CommonDataCenter.achivement_complete_count = 0;
		CommonDataCenter.isNewEvent = CommonDataCenter.isNewShop = false;
		CommonDataCenter.m_GlobalEventInfoList.Clear();
		CommonDataCenter.m_GlobalPremiumOwnList.Clear();
		CommonDataCenter.m_GlobalStageModeData = new Shared.GlobalStageModeData();
		CommonDataCenter.abilityData = new AbilityData();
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

/// <summary>Builds what a scene holds for a screen: the component on a panel, each of its own widget and object fields a child (game parts wired the same way).</summary>
static class Ui
{
	public static T Build<T>( string name, Transform parent = null, bool activate = true ) where T : Component
	{
		var go = new GameObject( name );
		go.SetActive( false );
		if ( parent != null )
			go.transform.SetParent( parent, false );
		go.AddComponent<UIPanel>();
		T component = go.AddComponent<T>();
		Wire( component );
		if ( activate )
			go.SetActive( true );
		return component;
	}

	static void Wire( Component component )
	{
		foreach ( FieldInfo f in component.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly ) )
		{
			if ( f.Name.StartsWith( "Prefab" ) || ( f.GetValue( component ) as Object ) != null )
				continue;
			if ( f.FieldType != typeof( GameObject ) && !typeof( Component ).IsAssignableFrom( f.FieldType ) )
				continue;
			var child = new GameObject( f.Name );
			child.transform.SetParent( component.transform, false );
			if ( f.FieldType == typeof( GameObject ) )
			{
				f.SetValue( component, child );
				continue;
			}
			Component part = child.AddComponent( f.FieldType );
			if ( f.FieldType.Assembly == typeof( Panel_ClubSkinChange ).Assembly )
				Wire( part );
			f.SetValue( component, part );
		}
	}

	/// <summary>Rows of a list: count children of the wrap content, each with the row component.</summary>
	public static void Rows<T>( Component wrap, int count ) where T : Component
	{
		for ( int i = 0; i < count; i++ )
			Build<T>( "Row" + i, wrap.transform );
	}

	/// <summary>A prefab the scene's code instantiates.</summary>
	public static GameObject Prefab<T>( string name ) where T : Component
	{
		T component = Build<T>( name );
		Resources.Register( "Prefabs/" + name, component.gameObject );
		return component.gameObject;
	}

	/// <summary>UI texts for the keys whose numbers a test reads.</summary>
	public static void Texts( params string[] keyAndText )
	{
		var csv = new StringBuilder( "KEY,English\n" );
		for ( int i = 0; i < keyAndText.Length; i += 2 )
			csv.Append( keyAndText[ i ] ).Append( ",\"" ).Append( keyAndText[ i + 1 ] ).Append( "\"\n" );
		Localization.LoadCSV( Encoding.UTF8.GetBytes( csv.ToString() ) );
	}

	public static string[] Shown( Component wrap )
	{
		return wrap.GetComponentsInChildren<FriendDetailItem>().Select( row => row.Label_Nickname.text ).ToArray();
	}
}

public static class LobbyUi
{
	public static List<T> Active<T>( Component list ) where T : Component
	{
		return new List<T>( list.GetComponentsInChildren<T>() );
	}
}
