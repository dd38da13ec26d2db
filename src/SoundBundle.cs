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

	/// <summary>The clip of an effect sound (a blank placeholder named after it where the bundle holds none).</summary>
	public static AudioClip GetAudioClip( eEffectSound sound )
	{
		return SoundManager.GetClip( sound.ToString() );
	}

	public static void SetBundle( AssetBundle bundle )
	{
		s_bundle = bundle;
	}

	/// <summary>The caddie whose voice the character speaks in.</summary>
	public static int characterSoundCode = 0;

	public static void SetCharacterSoundBundle( int caddieCode )
	{
		characterSoundCode = caddieCode;
	}
}
