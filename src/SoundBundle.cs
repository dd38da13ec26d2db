using UnityEngine;

/// <summary>
/// Holds the game's sound bundle once the resource patch has loaded it.
/// </summary>
public static class SoundBundle
{
	static AssetBundle s_bundle;

	public static bool isLoaded()
	{
		return s_bundle;
	}

	public static void SetBundle( AssetBundle bundle )
	{
		s_bundle = bundle;
	}
}
