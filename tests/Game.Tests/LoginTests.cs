using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The login flow of Scene_Login, against the sign-in stand-in and the servers stand-in.</summary>
public class LoginTests : ServerTest
{
	static AppManager Driver( bool agreed = true )
	{
		// A stored agreement makes the login skip the terms panel.
		if ( agreed ) DataManager.PutData_String( AppManager.KEY_AGREEMENT, "1" );
		return Scenes.BuildLoginDriver();
	}

	[Fact]
	public void TermsLoadAndOkGoesOnOnlyWithBothBoxesTickedAndTheChoiceIsKept()
	{
		AppManager driver = Driver( false );
		Panel_Agreement terms = driver.agreement;
		// The policies load asynchronously, so the test waits for both texts rather than just the
		// panel.
		Assert.True( Engine.RunUntil( () => terms.gameObject.activeSelf && terms.Text_LeftPolicy.text != "" && terms.Text_RightPolicy.text != "", 5f ) );
		Assert.StartsWith( "\nTerms of Service\n", terms.Text_LeftPolicy.text );
		Assert.Contains( "exists & deleted", terms.Text_RightPolicy.text );
		Assert.Contains( "[url=", terms.Text_RightPolicy.text );

		// With only one box ticked, OK shows the need-agreement popup and the state stays at
		// AGREEMENT.
		terms.OnButton_CheckboxLeft();
		terms.OnButton_OK();
		Engine.Step( 2 );
		Assert.Equal( Localization.Get( "POPUP_NEED_AGREEMENT" ), TopPopup<Popup1>().contentLabel.text );
		Assert.True( terms.gameObject.activeSelf );
		Assert.Equal( eAppState.AGREEMENT, driver.GetState() );

		terms.OnButton_CheckboxRight();
		terms.OnButton_OK();
		Engine.Step( 2 );
		Assert.False( terms.gameObject.activeSelf );
		Assert.NotEqual( eAppState.AGREEMENT, driver.GetState() );
		// This is the value Driver stores by default, and it makes later runs skip the terms.
		Assert.Equal( "1", DataManager.GetData_String( AppManager.KEY_AGREEMENT ) );
	}

	[Fact]
	public void ForcedUpdateOpensTheStoreAndQuitsOnCloseAndAnOptionalOneGoesOn()
	{
		// The server settings are edited in place, which turns the normal status into a forced
		// update.
		EditSettings( "\"NORMAL\"", "\"FORCE_UPDATE\"" );
		AppManager driver = Driver();
		Engine.Step( 2 );
		Assert.True( driver.notice.gameObject.activeSelf );
		Assert.Equal( string.Format( Localization.Get( "LOGIN_UPDATE_NOTICE_FORMAT" ), Localization.Get( GameServerInfo.UpdateNotice ) ), driver.notice.Text_Contents.text );
		// OK only opens the store and the notice stays up; in a forced update, closing quits the
		// app.
		driver.notice.OnBtn_OK();
		Assert.Contains( GameServerInfo.UpdateUrl, Application.openedURLs );
		Assert.True( driver.notice.gameObject.activeSelf );
		driver.notice.OnBtn_Close();
		Assert.True( Application.quitRequested );
		Assert.Equal( eAppState.UPDATE_NOTICE, driver.GetState() );

		Relaunch();
		// The forced update set above is still in the settings after Relaunch, so it is swapped
		// for an optional update, and closing it leads on to the terms.
		EditSettings( "\"FORCE_UPDATE\"", "\"UPDATE\"" );
		driver = Driver( false );
		Engine.Step( 2 );
		driver.notice.OnBtn_Close();
		Assert.False( Application.quitRequested );
		Assert.False( driver.notice.gameObject.activeSelf );
		Assert.True( driver.agreement.gameObject.activeSelf );
	}

	[Fact]
	public void SignInAndLoginSetTheSessionFromSC_Login()
	{
		AppManager driver = Driver();
		Assert.True( Engine.RunUntil( () => driver.GetState() == eAppState.RESOURCE, 5f ) );

		PacketManager pm = PacketManager.Instance;
		Assert.Equal( Server.Player.playerID, NMSession.GetInstance().GetPlayerID() );
		Assert.Equal( Server.Player.playerID, NMSession.GetInstance().nmssPlayerID );
		Assert.Equal( Server.Player.accessToken, pm.accessToken );
		Assert.Equal( Server.Player.sharedNode, pm.sharedNode );
		Assert.Equal( Server.Player.asy, pm.asy );
		Assert.Equal( Server.Player.userCode, pm.userCode.Get() );
		Assert.Equal( Server.Player.isGuest, pm.isGuest );
		Assert.Equal( Server.Player.compress, pm.compressCD );
		Assert.Equal( Server.Player.notices.Select( n => n.contents ), CommonDataCenter.m_NoticeList.Select( n => n.contents ) );
	}

	[Fact]
	public void ARestrictedAccountOrALoginErrorIsShownAndTheLoginStops()
	{
		// A restriction reason stops the login before any session is set, so the access token
		// stays 0.
		Server.Player.restrictReasonCD = 3;
		AppManager driver = Driver();
		Engine.RunFor( 2f );
		Assert.Contains( "restricted (reason 3)", TopPopup<Popup1>().contentLabel.text );
		Assert.Equal( eAppState.LOGIN, driver.GetState() );
		Assert.Equal( 0, PacketManager.Instance.accessToken );

		Relaunch();
		Scenes.BuildKeptObjects();
		// A device player id the server does not know is answered with ERR_NOTEXIST_USERCODE.
		NMSession.localPlayerID = "someone-else";
		driver = Driver();
		Engine.RunFor( 2f );
		Assert.Equal( Localization.Get( Shared.eErrorCode.ERR_NOTEXIST_USERCODE.ToString() ), TopPopup<Popup1>().contentLabel.text );
		Assert.Equal( eAppState.LOGIN, driver.GetState() );
	}

	[Fact]
	public void ResourcePatchDownloadsWhatIsOutOfDateWithProgressExtractsTheImagesAndEnds()
	{
		AppManager driver = Driver();
		ResourceDownloadManager patch = driver.resourceDownload;
		var labels = new List<string>();
		var sliders = new List<float>();
		// Labels and the slider are sampled on every fixed step, so each progress state is seen at
		// least once.
		Engine.FixedStep += () => { labels.Add( patch.Label_State.text + " " + patch.Label_DownloadPercent.text ); sliders.Add( patch.Slider_Percent.value ); };
		Assert.True( Engine.RunUntil( () => patch.GetState() == eResourceDownloadManagerState.END, 20f ) );

		Assert.True( TableLoader.IsInitialized() );
		string first = labels.First( l => l.Contains( "(1 / " ) );
		Assert.StartsWith( Localization.Get( "LOGIN_DESC_LOADING_CLUB" ), first );
		// The total is read from the first "(1 / N)" label rather than hard-coded.
		int total = int.Parse( first.Split( '/' )[ 1 ].Split( ')' )[ 0 ] );
		// Every item but the sound bundle, which SOUND counts without a label, shows its count, percent and slider.
		for ( int n = 1; n < total; n++ )
			Assert.Contains( labels, l => l.EndsWith( string.Format( "({0} / {1}) {2}%", n, total, n * 100 / total ) ) );
		Assert.Contains( sliders, v => v > 0f && v < 1f );
		Assert.Equal( 1f, sliders.Last() );
		Assert.False( patch.gameObject.activeSelf );
		Assert.True( File.Exists( Path.Combine( DataFolder, "resource/image/tip_01.png" ) ) );
		Assert.False( File.Exists( Path.Combine( DataFolder, "resource/200002" ) ) );
		// Exactly one start log and one end log are sent for the patch.
		Assert.Equal( new[] { "LOG_ACCOUNT_PATCHSTART", "LOG_ACCOUNT_PATCHEND" }, Server.Logs.Select( l => l.Key ) );
	}

	[Fact]
	public void ALostNetworkDuringThePatchShowsItsMessage()
	{
		// The download address points at a free port where nothing listens, so every download
		// fails.
		EditSettings( Server.ServerAddress + "cdn/", "http://127.0.0.1:" + GameServer.Server.FreePort() + "/cdn/" );
		AppManager driver = Driver();
		Engine.RunFor( 2f );
		Assert.Equal( Localization.Get( "LOGIN_MSG_NETWORK_DISCONNECTED" ), TopPopup<Popup1>().contentLabel.text );
		// Repeated failures must still leave only one popup.
		Assert.Single( Object.FindObjectsOfType<Popup1>() );
		Assert.NotEqual( eResourceDownloadManagerState.END, driver.resourceDownload.GetState() );
	}

	[Fact]
	public void FromTheStartToTheLobbyWithThePlayersDataAndTheSecondRunSkipsTheTerms()
	{
		// The agreement stored on the first run carries over, so only that run sees the terms.
		for ( int run = 0; run < 2; run++ )
		{
			Scenes.Register();
			Application.LoadLevel( Scenes.LOGIN );
			bool termsShown = false;
			Assert.True( Engine.RunUntil( () =>
			{
				AppManager driver = Object.FindObjectOfType<AppManager>();
				// OK is pressed only after the policy text has loaded.
				if ( driver != null && driver.agreement.gameObject.activeSelf && driver.agreement.Text_LeftPolicy.text != "" )
				{
					termsShown = true;
					driver.agreement.OnButton_CheckboxLeft();
					driver.agreement.OnButton_CheckboxRight();
					driver.agreement.OnButton_OK();
				}
				return Application.loadedLevelName == Scenes.LOBBY;
			}, 30f ) );
			Assert.Equal( run == 0, termsShown );
			Assert.NotEqual( 0, PacketManager.Instance.accessToken );

			// The lobby shows the player's data as the login kept it; the top menu counts its amounts up.
			Engine.RunFor( 5f );
			LevelBox level = Panel_MainGlobal.instance.levelbox;
			CommonTopMenuGlobal menu = Object.FindObjectOfType<CommonTopMenuGlobal>();
			Assert.Equal( new[] { "Golfer", "Lv.1", "1,000", "20", "5/20" }, new[] { level.Label_NickName.text, level.Label_Level.text, menu.Text_Gold.text, menu.Text_Gem.text, menu.Text_Teepeg.text } );
			Assert.Equal( 2, CommonDataCenter.m_GlobalStageModeData.get_license_info( 11000 ).progress );
			Assert.Equal( 4, CommonDataCenter.m_Inventory.GetPlayerBaseClubs().Count );
			Assert.Same( CommonDataCenter.m_Inventory.GetClubSkin( 100 ).instance, CommonDataCenter.GetCharacterDetail().club_skin_instance );
			Assert.True( ChatConnector.Instance.IsAlive );

			// Sent back to the login (as by a maintenance pop-up), which turns chat off: the login reads the settings afresh.
			SceneChanger.instance.GoToLoginScene();
			Assert.False( ChatConnector.Instance.IsAlive );
			Assert.True( Engine.RunUntil( () => Application.loadedLevelName == Scenes.LOBBY && ChatConnector.Instance.IsAlive, 30f ) );
			// State is reset before the next run, but the stored agreement is kept.
			Relaunch();
			Scenes.BuildKeptObjects();
		}
	}

	[Fact]
	public void ChannelsConnectAndDisconnectWithTheirCallbacks()
	{
		AppManager driver = Driver();
		Assert.True( Engine.RunUntil( () => driver.GetState() == eAppState.RESOURCE, 5f ) );
		var results = new List<string>();
		System.Action ok = () => results.Add( "ok" );
		System.Action<string> failed = message => results.Add( message );

		foreach ( NMChannel channel in new[] { NMChannel.Facebook, NMChannel.EveryFenreto } )
		{
			driver.ConnectToChannel( channel, ok, failed );
			// Connecting twice reports "already connected", and disconnecting twice reports "not
			// connected".
			driver.ConnectToChannel( channel, ok, failed );
			driver.DisconnectToChannel( channel, ok, failed );
			driver.DisconnectToChannel( channel, ok, failed );
		}
		Assert.Equal( new[] { "ok", "Facebook is already connected", "ok", "Facebook is not connected",
			"ok", "EveryFenreto is already connected", "ok", "EveryFenreto is not connected" }, results );

		// Game Center: not signed in on the device, so its app opens; on coming back it signs in (or not) and connects.
		results.Clear();
		driver.ConnectToChannel( NMChannel.AppleGameCenter, ok, failed );
		Assert.Contains( "gamecenter:", Application.openedURLs );
		// Leaving and returning to the app with no Game Center player signed in ends in the
		// connect failure.
		Engine.Pause( true );
		Engine.Pause( false );
		Assert.Equal( new[] { Localization.Get( "POPUP_FAIL_CONNECT_CHANNEL" ) }, results );

		// With a player id set, the return alone signs in and connects.
		GameCenterManager.localPlayerID = "gc-player";
		driver.ConnectToChannel( NMChannel.AppleGameCenter, ok, failed );
		Engine.Pause( false );
		driver.DisconnectToChannel( NMChannel.AppleGameCenter, ok, failed );
		Assert.Equal( new[] { Localization.Get( "POPUP_FAIL_CONNECT_CHANNEL" ), "ok", "ok" }, results );
	}
}
