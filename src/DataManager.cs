using UnityEngine;

/// <summary>
/// The game's local store of settings, kept across runs in the persistent data folder.
/// </summary>
public static class DataManager
{
	/// <summary>Returns null when nothing is stored under the key.</summary>
	public static string GetData_String( string key )
	{
		return PlayerPrefs.HasKey( key ) ? PlayerPrefs.GetString( key ) : null;
	}

	public static void PutData_String( string key, string value )
	{
		PlayerPrefs.SetString( key, value );
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static byte GetData_Byte( string key, byte def )
	{
		return (byte)PlayerPrefs.GetInt( key, def );
	}

	public static void PutData_Byte( string key, byte value )
	{
		PlayerPrefs.SetInt( key, value );
	}

	/// <summary>The folder the game keeps its downloads in, with or without a closing "/".</summary>
	public static string GetSaveDirectory( bool endSlash )
	{
		return Application.persistentDataPath + ( endSlash ? "/" : string.Empty );
	}

	/// <summary>Whether a folder exists under the save folder.</summary>
	public static bool ExistsDirectory( string path )
	{
		return System.IO.Directory.Exists( GetSaveDirectory( true ) + path );
	}
}
