using UnityEngine;

/// <summary>
/// Opens the downloaded sound bundle and hands it to SoundBundle once it has loaded.
/// </summary>
public static class SoundLoader
{
	public static AssetBundleCreateRequest LoadSoundRequest_Compressed( byte[] data )
	{
		return AssetBundle.CreateFromMemory( data );
	}

	public static void LoadSound( AssetBundleCreateRequest request )
	{
		SoundBundle.SetBundle( request.assetBundle );
	}
}
