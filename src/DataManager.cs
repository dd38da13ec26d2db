using UnityEngine;

/// <summary>
/// The game's local store of settings, kept across runs in the persistent data folder.
/// </summary>
public static class DataManager
{
	/// <summary>Returns def when nothing is stored under the key.</summary>
	public static string GetData_String( string key, string def = null )
	{
		return PlayerPrefs.HasKey( key ) ? PlayerPrefs.GetString( key ) : def;
	}

	public static void PutData_String( string key, string value )
	{
		PlayerPrefs.SetString( key, value );
	}

	public static int GetData_Int( string key, int def )
	{
		return PlayerPrefs.GetInt( key, def );
	}

	public static void PutData_Int( string key, int value )
	{
		PlayerPrefs.SetInt( key, value );
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>Returns def when nothing is stored under the key.</summary>
	public static byte GetData_Byte( string key, byte def = 0 )
	{
		return (byte)PlayerPrefs.GetInt( key, def );
	}

	public static void PutData_Byte( string key, byte value )
	{
		PlayerPrefs.SetInt( key, value );
	}

	/// <summary>Reads a file kept under the persistent data folder; false when it is not there.</summary>
	public static bool LoadFile( string path, out byte[] data, bool isEncrypted )
	{
		string fullPath = System.IO.Path.Combine( Application.persistentDataPath, path );
		data = System.IO.File.Exists( fullPath ) ? System.IO.File.ReadAllBytes( fullPath ) : null;
		return data != null;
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
