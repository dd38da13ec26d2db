using System;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: loads the first scene and runs frames, printing what a player would see and hear, and
/// taps what a player must tap on the way to the lobby (the terms' boxes and OK), printing each tap.
/// Once the lobby has loaded it prints what the lobby shows of the player and stops; it stops too if the app quits. Options: --language NAME sets the device language; --seconds N
/// runs at most that long (60 by default).
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		float seconds = 60f;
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
		Engine.RunUntil( () => Application.loadedLevelName == Scenes.LOBBY || Application.quitRequested, seconds );
		// The top menu counts its amounts up over four seconds.
		Engine.RunFor( 5f );
		PrintLobby();
		Console.WriteLine( string.Format( "{0:0.00}s: stopped", Time.time ) );
		return 0;
	}

	/// <summary>What the lobby shows of the player: nickname and level, gold, gems and tee pegs.</summary>
	static void PrintLobby()
	{
		Panel_MainGlobal main = Panel_MainGlobal.instance;
		CommonTopMenuGlobal menu = UnityEngine.Object.FindObjectOfType<CommonTopMenuGlobal>();
		if ( main == null || menu == null )
			return;
		Console.WriteLine( string.Format( "{0:0.00}s: lobby: {1} {2}, gold {3}, gems {4}, tee pegs {5}", Time.time, main.levelbox.Label_NickName.text,
			main.levelbox.Label_Level.text, menu.Text_Gold.text, menu.Text_Gem.text, menu.Text_Teepeg.text ) );
	}

	/// <summary>Prints each change of what the player sees or hears.</summary>
	class Watcher
	{
		string m_scene, m_sprite, m_language, m_bgm, m_player, m_session, m_patch, m_popup, m_chat;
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
			AppManager driver = UnityEngine.Object.FindObjectOfType<AppManager>();
			if ( driver != null )
			{
				if ( driver.notice.gameObject.activeSelf )
					Report( ref m_popup, driver.notice.Text_Contents.text, "update notice" );
				Panel_Agreement terms = driver.agreement;
				if ( terms.gameObject.activeSelf && terms.Text_LeftPolicy.text != "" && terms.Text_RightPolicy.text != "" )
				{
					Console.WriteLine( string.Format( "{0:0.00}s: terms shown: {1} | {2}", Time.time, FirstLine( terms.Text_LeftPolicy.text ), FirstLine( terms.Text_RightPolicy.text ) ) );
					Tap( "the terms' left box", terms.OnButton_CheckboxLeft );
					Tap( "the terms' right box", terms.OnButton_CheckboxRight );
					Tap( "the terms' OK", terms.OnButton_OK );
				}
				ResourceDownloadManager patch = driver.resourceDownload;
				if ( patch.gameObject.activeSelf )
					Report( ref m_patch, patch.Label_State.text + " " + patch.Label_DownloadPercent.text + string.Format( " [{0:0.00}]", patch.Slider_Percent.value ), "patch" );
			}
			Report( ref m_player, NMSession.GetInstance().GetPlayerID(), "signed in as" );
			if ( PacketManager.Instance.accessToken != 0 )
				Report( ref m_session, string.Format( "user {0}, guest {1}, compressed {2}", PacketManager.Instance.userCode.Get(), PacketManager.Instance.isGuest, PacketManager.Instance.compressCD ), "logged in" );
			foreach ( Popup1 popup in UnityEngine.Object.FindObjectsOfType<Popup1>() )
				Report( ref m_popup, popup.contentLabel.text, "popup" );
			if ( ChatConnector.Instance.IsAlive )
				Report( ref m_chat, ChatConnector.Instance.m_Initialized ? "logged in" : "connected", "chat" );
			if ( SoundManager.IsInit )
				Report( ref m_bgm, SoundManager.Instance.m_BGM.isPlaying ? SoundManager.Instance.m_BGM.clip.name : null, "music playing" );
		}

		static string FirstLine( string text )
		{
			return text.Trim().Split( '\n' )[ 0 ];
		}

		static void Tap( string what, Action handler )
		{
			Console.WriteLine( string.Format( "{0:0.00}s: tap {1}", Time.time, what ) );
			handler();
		}

		static void Report( ref string last, string now, string what )
		{
			if ( now == last || now == "" ) return;
			last = now;
			if ( now != null ) Console.WriteLine( string.Format( "{0:0.00}s: {1}: {2}", Time.time, what, now ) );
		}
	}
}
