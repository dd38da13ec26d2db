using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene loading, the scene stack and the back key. Each scene is registered as a stub that records
/// its name, so the tests can check which scenes were built and in what order.
/// </summary>
public class SceneTests : EngineTest
{
	readonly List<string> m_loaded = new List<string>();

	public SceneTests()
	{
		foreach ( string scene in new[] { "Scene_Login", "Scene_Empty", "Scene_MainGlobal", "Scene_ShopGlobal", "Scene_LockerRoom", "Scene_InGameGlobal" } )
			Engine.RegisterScene( scene, () => { m_loaded.Add( scene ); new GameObject( "SceneObject" ).AddComponent<UIPanel>(); } );
		Scenes.BuildKeptObjects();
		// Key and text pairs, so the quit and tutorial popups can be checked by their text.
		Ui.Texts( "POPUP2_11", "Quit the game?", "POPUP1_196", "Finish the tutorial first" );
		Application.LoadLevel( "Scene_MainGlobal" );
		// Every test starts in Scene_MainGlobal, which is why m_loaded always begins with it.
		Engine.Step();
	}

	static GameObject LoadingPanel => Object.FindObjectOfType<LoadingPanelManager>().loadingPanel;

	/// <summary>Runs frames until the scene is loaded and its loading panel gone.</summary>
	static void Arrive( string scene )
	{
		// The level name changes before loading ends, so the test also waits for the load to
		// finish and the panel to hide. The assert fails if 10 seconds pass first.
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == scene && !Application.isLoadingLevel && !LoadingPanel.activeSelf, 10f ) );
	}

	static void BackKey()
	{
		Input.Tap( KeyCode.Escape );
		// The tests check the result straight after, so they give the key's handler two frames to
		// act.
		Engine.Step( 2 );
	}

	[Fact]
	public void LoadLevelGoesThroughTheEmptySceneWithTheLoadingPanelKeepingTheLastingObjects()
	{
		SceneChanger changer = SceneChanger.instance;
		PacketManager packets = PacketManager.Instance;
		PopupManager popups = Object.FindObjectOfType<PopupManager>();
		GameObject sceneObject = GameObject.Find( "SceneObject" );

		changer.LoadLevel( "Scene_ShopGlobal" );
		// Two frames in, the load is still under way and the panel covers it.
		Engine.Step( 2 );
		Assert.True( LoadingPanel.activeSelf );
		Arrive( "Scene_ShopGlobal" );
		// Scene_Empty is always built between the old scene and the new one.
		Assert.Equal( new[] { "Scene_MainGlobal", "Scene_Empty", "Scene_ShopGlobal" }, m_loaded );
		// Unity's Object is false once destroyed, so this proves the lobby's own object did not
		// survive.
		Assert.False( sceneObject );
		Assert.True( changer && packets && popups );
		// The lasting objects are not only alive but are the same instances, not copies made by
		// the new scene.
		Assert.Same( changer, SceneChanger.instance );
		Assert.Same( packets, PacketManager.Instance );
	}

	[Fact]
	public void SceneStackRemembersWhereToGoBack()
	{
		SceneChanger changer = SceneChanger.instance;
		changer.LoadLevelAndPushStack( "Scene_ShopGlobal" );
		Arrive( "Scene_ShopGlobal" );
		changer.LoadLevelAndPushStack( "Scene_LockerRoom" );
		Arrive( "Scene_LockerRoom" );
		// Each push records the scene being left. Main, then Shop, then Locker leaves Shop on top.
		Assert.Equal( "Scene_ShopGlobal", changer.GetLatestStackPushedLevel() );

		changer.LoadBeforeScene();
		Arrive( "Scene_ShopGlobal" );
		changer.LoadBeforeScene();
		Arrive( "Scene_MainGlobal" );

		changer.LoadLevelAndPushStack( "Scene_ShopGlobal" );
		Arrive( "Scene_ShopGlobal" );
		changer.LoadLevelAndPushStack( "Scene_LockerRoom" );
		Arrive( "Scene_LockerRoom" );
		// With the stack emptied, going back falls through to the lobby.
		changer.PopAllScene();
		Assert.Null( changer.GetLatestStackPushedLevel() );
		changer.LoadBeforeScene();
		Arrive( "Scene_MainGlobal" );
	}

	[Fact]
	public void GoToLoginSceneResetsTheSession()
	{
		PacketManager.Instance.accessToken = 42;
		PacketManager.Instance.asy = "key";
		CommonDataCenter.m_userInfo = new Shared.UserInfo { gameNick = "Golfer" };
		CommonDataCenter.isWebConnect = true;
		Tutorial_Manager.Instance.is_tutorial = true;
		// Opens one loading indicator, so the reset can be seen bringing the count back to 0.
		LoadingPanelManager.ShowLoadingMini();

		SceneChanger.instance.GoToLoginScene();
		Arrive( "Scene_Login" );
		Assert.Equal( 0, PacketManager.Instance.accessToken );
		Assert.Equal( "", PacketManager.Instance.asy );
		Assert.Null( CommonDataCenter.m_userInfo );
		Assert.False( CommonDataCenter.isWebConnect );
		Assert.False( Tutorial_Manager.Instance.is_tutorial );
		Assert.Equal( 0, LoadingPanelManager.GetLoadingCount() );
		Assert.False( GameServerInfo.serverInfo.pvpAvailable );
		Assert.False( GameServerInfo.serverInfo.chatAvailable );
		// serverInfo is read statically and the reset cleared its flags, so it is loaded again
		// after the checks.
		GameServerInfo.Load();
	}

	[Fact]
	public void BackKeyInTheLobbyClosesPanelsAndPopupsThenAsksToQuit()
	{
		SceneChanger changer = SceneChanger.instance;
		using var chatServer = new GameServer.ChatService();
		chatServer.Users[ PacketManager.Instance.accessToken ] = new GameServer.ChatUser();
		// Endpoint is "host:port", and only the port is taken from it. This session's token is
		// registered first so the connector is accepted.
		ChatConnector.Instance.ConnectToAnotherServer( "127.0.0.1", int.Parse( chatServer.Endpoint.Split( ':' )[ 1 ] ), -1 );
		Assert.True( ChatConnector.Instance.IsAlive );
		var mailBox = new GameObject( "Panel_MailBox" );
		mailBox.AddComponent<UIPanel>();
		// A panel and a popup are open together. The back key closes the popup first, then the
		// panel, and only then asks to quit.
		PopupManager.ViewPopup1( "message" );
		Engine.Step();

		BackKey();
		Assert.False( PopupManager.IsPopupActive() );
		Assert.True( mailBox.activeSelf );
		BackKey();
		Assert.False( mailBox.activeSelf );

		BackKey();
		Popup2 quit = Object.FindObjectOfType<Popup2>();
		Assert.Equal( "Quit the game?", quit.contentLabel.text );
		// The quit question can be dismissed and asked again. Quitting happens only on confirm,
		// and confirming also closes the chat link.
		PopupManager.PopupEscape();
		Engine.Step();
		BackKey();
		quit = Object.FindObjectOfType<Popup2>();
		Assert.False( Application.quitRequested );
		quit.OnButton_Confirm();
		Assert.True( Application.quitRequested );
		Assert.False( ChatConnector.Instance.IsAlive );
	}

	[Fact]
	public void BackKeyElsewhereGoesBackOrClosesTheInGamePopups()
	{
		SceneChanger.instance.LoadLevelAndPushStack( "Scene_ShopGlobal" );
		Arrive( "Scene_ShopGlobal" );
		// A back key while the next load waits to start is not read, so that load goes on.
		SceneChanger.instance.LoadLevelAndPushStack( "Scene_LockerRoom" );
		// One frame, so the back key arrives while the locker load is still pending.
		Engine.Step();
		BackKey();
		Arrive( "Scene_LockerRoom" );
		// Each back key pops one scene off the stack.
		BackKey();
		Arrive( "Scene_ShopGlobal" );
		BackKey();
		Arrive( "Scene_MainGlobal" );

		// During the tutorial, the lobby's back key shows a notice instead of the quit question.
		Tutorial_Manager.Instance.is_tutorial = true;
		BackKey();
		Assert.Equal( "Finish the tutorial first", Object.FindObjectOfType<Popup1>().contentLabel.text );
		BackKey();
		Assert.False( PopupManager.IsPopupActive() );
		Tutorial_Manager.Instance.is_tutorial = false;

		// The in-game scene needs the tables and a stage to play.
		LoadTables();
		CommonDataCenter.GameModeGlobal = Shared.eGameModeGlobal.STAGE;
		CommonDataCenter.m_GlobalStageModeData.game_idx = 11010;
		Engine.RegisterScene( InGameScene.NAME, () => InGameScene.Build() );
		SceneChanger.instance.LoadLevel( InGameScene.NAME );
		Arrive( InGameScene.NAME );
		GameObject exit = PanelManager.GetPanel( "InGame_Popup_ExitGame" ).gameObject;
		Assert.False( exit.activeSelf );
		// In game, the back key toggles the exit popup.
		BackKey();
		Assert.True( exit.activeSelf );
		BackKey();
		Assert.False( exit.activeSelf );
	}
}
