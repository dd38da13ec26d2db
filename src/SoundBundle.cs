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
		AudioClip clip = Resources.Load<AudioClip>( "Sound/" + sound );
		return clip != null ? clip : new AudioClip { name = sound.ToString() };
	}

	public static void SetBundle( AssetBundle bundle )
	{
		s_bundle = bundle;
	}
}
