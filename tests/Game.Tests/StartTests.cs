using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void LaunchLogoAnimatesFadesOutAndStartsTheLobbyMusic()
	{
		Scenes.Register();
		Application.LoadLevel( Scenes.LOGIN );
		// The logo object and its one-shot sound are only in place after two steps.
		Engine.Step( 2 );
		StartLogo logo = Object.FindObjectOfType<StartLogo>();
		UISprite bi = logo.m_Fenreto1.m_sprite;
		Assert.Equal( SoundManager.CLIP_FENRETO, SoundManager.Instance.m_Effect.lastOneShot.name );

		var frames = new List<string>();
		float fadeStart = -1f;
		// The time bound ends the loop if the logo never deactivates.
		while ( logo.gameObject.activeSelf && Time.time < 10f )
		{
			// A name is recorded only when it changes, so the list holds one entry per animation
			// frame, BI_00 through BI_24.
			if ( frames.Count == 0 || frames[ frames.Count - 1 ] != bi.spriteName ) frames.Add( bi.spriteName );
			if ( fadeStart < 0f && bi.alpha < 1f ) fadeStart = Time.time;
			// The lobby music must stay silent for as long as the logo is showing.
			Assert.False( SoundManager.Instance.m_BGM.isPlaying );
			Engine.Step();
		}

		Assert.Equal( 25, frames.Count );
		Assert.Equal( "BI_00", frames[ 0 ] );
		Assert.Equal( "BI_24", frames[ 24 ] );
		// The fade runs from the first frame with alpha below 1 until the logo deactivates, about
		// half a second.
		Assert.InRange( Time.time - fadeStart, 0.45f, 0.55f );
		Assert.False( logo.gameObject.activeSelf );
		Assert.True( SoundManager.Instance.m_BGM.isPlaying );
		Assert.Equal( SoundManager.CLIP_BGM_LOBBY, SoundManager.Instance.m_BGM.clip.name );
	}

	static void LoadLanguages()
	{
		Localization.LoadCSV( Encoding.UTF8.GetBytes( "KEY,English,Korean\nHELLO,Hello,Annyeong\n" ) );
	}

	static void Launch( SystemLanguage device )
	{
		LoadLanguages();
		Application.systemLanguage = device;
		Scenes.BuildLogin();
		Engine.Step();
	}

	[Fact]
	public void FirstLaunchTakesAKnownDeviceLanguageAndTheNextLaunchKeepsIt()
	{
		Launch( SystemLanguage.Korean );
		Assert.Equal( "Korean", DataManager.GetData_String( Panel_MainSetting.KEY_SETTING_LANGUAGE ) );
		Assert.Equal( "Annyeong", Localization.Get( "HELLO" ) );

		Relaunch();
		// The second launch reports English, but the language saved on the first launch wins.
		Launch( SystemLanguage.English );
		Assert.Equal( "Korean", Localization.language );
	}

	[Fact]
	public void FirstLaunchFallsBackToEnglishForAnUnknownDeviceLanguage()
	{
		Launch( SystemLanguage.Thai );
		Assert.Equal( "English", DataManager.GetData_String( Panel_MainSetting.KEY_SETTING_LANGUAGE ) );
		Assert.Equal( "Hello", Localization.Get( "HELLO" ) );
	}
}
