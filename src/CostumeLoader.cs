using UnityEngine;

/// <summary>
/// Opens a downloaded costume bundle and starts making the costume from it.
/// </summary>
public static class CostumeLoader
{
	public static CostumeLoadingRequest LoadCostumeRequest_Compressed( byte[] data, bool isActive )
	{
		return new CostumeLoadingRequest( AssetBundle.CreateFromMemory( data ), isActive );
	}
}
