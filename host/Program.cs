using System;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: loads the first scene and runs frames, printing what a player would see and hear.
/// Options: --language NAME sets the device language; --seconds N runs that long.
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		float seconds = 5f;
		for ( int i = 0; i + 1 < args.Length; i++ )
		{
			if ( args[ i ] == "--language" ) Application.systemLanguage = Enum.Parse<SystemLanguage>( args[ i + 1 ] );
			if ( args[ i ] == "--seconds" ) seconds = float.Parse( args[ i + 1 ], System.Globalization.CultureInfo.InvariantCulture );
		}

		Console.WriteLine( "Device language: " + Application.systemLanguage + "; data folder: " + Application.persistentDataPath );
		Scenes.Register();
		Application.LoadLevel( Scenes.LOGIN );

		var watcher = new Watcher();
		Engine.FixedStep += watcher.Observe;
		Engine.RunFor( seconds );
		Console.WriteLine( string.Format( "{0:0.00}s: stopped", Time.time ) );
		return 0;
	}

	/// <summary>Prints each change of what the player sees or hears.</summary>
	class Watcher
	{
		string m_scene, m_sprite, m_language, m_bgm;
		float m_alpha = 1f;
		bool m_logoShown;

		public void Observe()
		{
			Report( ref m_scene, Application.loadedLevelName, "scene loaded" );
			Report( ref m_language, DataManager.GetData_String( Panel_MainSetting.KEY_SETTING_LANGUAGE ), "language saved and set" );
			StartLogo logo = UnityEngine.Object.FindObjectOfType<StartLogo>();
			if ( logo != null )
			{
				m_logoShown = true;
				UISprite bi = logo.m_Fenreto1.m_sprite;
				Report( ref m_sprite, bi.spriteName, "logo frame" );
				if ( bi.alpha < m_alpha - 0.09f || ( bi.alpha < 1f && m_alpha >= 1f ) )
				{
					m_alpha = bi.alpha;
					Console.WriteLine( string.Format( "{0:0.00}s: logo fading, alpha {1:0.00}", Time.time, bi.alpha ) );
				}
			}
			else if ( m_logoShown )
			{
				m_logoShown = false;
				Console.WriteLine( string.Format( "{0:0.00}s: logo hidden", Time.time ) );
			}
			if ( SoundManager.IsInit )
				Report( ref m_bgm, SoundManager.Instance.m_BGM.isPlaying ? SoundManager.Instance.m_BGM.clip.name : null, "music playing" );
		}

		static void Report( ref string last, string now, string what )
		{
			if ( now == last || now == "" ) return;
			last = now;
			if ( now != null ) Console.WriteLine( string.Format( "{0:0.00}s: {1}: {2}", Time.time, what, now ) );
		}
	}
}
