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
}
