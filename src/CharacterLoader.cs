using UnityEngine;

/// <summary>
/// Opens a downloaded character bundle; CharacterLoadingRequest makes the character from it.
/// </summary>
public static class CharacterLoader
{
	public static AssetBundleCreateRequest LoadCharacterRequest_Compressed( byte[] data )
	{
		return AssetBundle.CreateFromMemory( data );
	}
}
