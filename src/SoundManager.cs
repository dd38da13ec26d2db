using UnityEngine;

/// <summary>
/// The game's sound player: background music and effects play through its AudioSources.
/// The clips are blank placeholders named after the sounds.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public const string CLIP_FENRETO = "Fenreto_Logo";
	public const string CLIP_BGM_LOBBY = "BGM_Lobby";

	public AudioSource m_BGM;
	public AudioSource m_Effect;

	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
		m_BGM = gameObject.AddComponent<AudioSource>();
		m_BGM.loop = true;
		m_Effect = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>The clip of a sound (a blank placeholder named after it where the bundle holds none).</summary>
	public static AudioClip GetClip( string name )
	{
		AudioClip clip = Resources.Load<AudioClip>( "Sound/" + name );
		return clip != null ? clip : new AudioClip { name = name };
	}

	public static void PlayFenretoSound()
	{
		Instance.m_Effect.PlayOneShot( GetClip( CLIP_FENRETO ) );
	}

	public static void StartBGMLobby()
	{
		AudioSource bgm = Instance.m_BGM;
		if ( bgm.isPlaying && bgm.clip != null && bgm.clip.name == CLIP_BGM_LOBBY )
			return;

		bgm.clip = GetClip( CLIP_BGM_LOBBY );
		bgm.Play();
	}

	public static void StopBGMLobby()
	{
		StopBGM( CLIP_BGM_LOBBY );
	}

	/// <summary>Stops the music if it is that clip.</summary>
	static void StopBGM( string name )
	{
		AudioSource bgm = Instance.m_BGM;
		if ( bgm.clip != null && bgm.clip.name == name )
			bgm.Stop();
	}

	/// <summary>Plays the effect after delay seconds.</summary>
	public static void PlayEffectSound( eEffectSound sound, float delay = 0f )
	{
		Instance.StartCoroutine( Instance.PlayEffectAfter( GetClip( sound.ToString() ), delay ) );
	}

	System.Collections.IEnumerator PlayEffectAfter( AudioClip clip, float delay )
	{
		if ( delay > 0f )
			yield return new WaitForSeconds( delay );
		m_Effect.PlayOneShot( clip );
	}

	// The loops playing, by sound.
	private readonly System.Collections.Generic.Dictionary<eEffectSound, AudioSource> m_loops = new System.Collections.Generic.Dictionary<eEffectSound, AudioSource>();

	public static void PlayEffectSoundLoop( eEffectSound sound )
	{
		PlayEffectSoundLoop( sound, 0f, false );
	}

	public static void PlayEffectSoundLoop( eEffectSound sound, float delay, bool restart )
	{
		AudioSource source;
		if ( !Instance.m_loops.TryGetValue( sound, out source ) )
		{
			source = Instance.gameObject.AddComponent<AudioSource>();
			source.loop = true;
			source.clip = GetClip( sound.ToString() );
			Instance.m_loops[sound] = source;
		}
		if ( restart || !source.isPlaying )
			source.Play();
	}

	public static void StopEffectSoundLoop( eEffectSound sound )
	{
		AudioSource source;
		if ( Instance.m_loops.TryGetValue( sound, out source ) )
			source.Stop();
	}

	public static void StopEffectSoundLoopFadeOut( eEffectSound sound )
	{
		StopEffectSoundLoop( sound );
	}

	/// <summary>Plays the voice line in the voice of the character's caddie after delay seconds.</summary>
	public static void PlayCharacterVoiceSound( eCharacterVoiceSound voice, float delay )
	{
		string name = string.Format( "Voice_{0}_{1}", SoundBundle.characterSoundCode, voice );
		Instance.StartCoroutine( Instance.PlayEffectAfter( GetClip( name ), delay ) );
	}

	public static void StartBGM( string name )
	{
		AudioSource bgm = Instance.m_BGM;
		bgm.clip = GetClip( name );
		bgm.Play();
	}

	public static void StopBGM()
	{
		Instance.m_BGM.Stop();
	}

	public static void StopBGMFadeOut()
	{
		StopBGM();
	}

	/// <summary>Forgets the scene's loops.</summary>
	public static void InitSoundList()
	{
		foreach ( AudioSource source in Instance.m_loops.Values )
			if ( source )
				source.Stop();
		Instance.m_loops.Clear();
	}

	public const string CLIP_BGM_STAGE_MAIN = "BGM_StageMain";

	public static void StartBGMStageMain()
	{
		StartBGM( CLIP_BGM_STAGE_MAIN );
	}

	public static void StopBGMStageMain()
	{
		StopBGM( CLIP_BGM_STAGE_MAIN );
	}
}
