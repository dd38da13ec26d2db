using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using JALMETEC_PACKET;
using PVPServer;
using Shared;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PvpTests : ServerTest
{
	const long BOB = 3003;
	readonly PVPConnector pvp;

	public PvpTests()
	{
		Login();
		PacketManager.Instance.userCode.Set( Server.Player.userCode );
		Ui.Texts( "POPUP1_44", "You were put out by the operator.",
			"PVP_NOTI_FINISH_HOLE", "{0} finished hole {1}.", "NOTICE_EVENT", "Event {0} starts at {1}." );
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = Server.Player.gameNick };
		CommonDataCenter.SetTEEPEG( Server.Player.teepeg );
		CommonDataCenter.SetGOLD( Server.Player.gold );
		PvpService.Users[ BOB ] = new PvpUser { Nick = "Bob", UserCode = 2002, Key = PacketManager.Instance.asy, Compress = PacketManager.Instance.compressCD, Tee = 5, Gold = 1000 };
		UsePvpServers( Server.Pvp.Endpoint );
		Server.Pvp.MatchWait = Server.Pvp.GameStartWait = TimeSpan.FromSeconds( 1.5 );
		Engine.RegisterScene( PvpLobbyScene.NAME, () => PvpLobbyScene.Build() );
		pvp = PVPConnector.Instance;
	}

	public override void Dispose()
	{
		PVPConnector.Instance.Reset();
		base.Dispose();
	}

	void LogIn()
	{
		pvp.ConnectToRandomServer();
		Assert.True( Pump( () => pvp.m_Initialized ) );
	}

	static void Arrive( string scene )
	{
		Assert.True( Pump( () => Application.loadedLevelName == scene && !Application.isLoadingLevel ) );
	}

	/// <summary>From the PVP lobby, a ranked match of the holes with a bot, the waits shortened, until the in-game scene is loaded.</summary>
	void StartGame( byte holes )
	{
		Application.LoadLevel( "Scene_PVPMainGlobal" );
		Engine.Step( 2 );
		LogIn();
		Server.Pvp.MatchWait = Server.Pvp.GameStartWait = TimeSpan.FromSeconds( 0.1 );
		pvp.SendMatchEntrance( holes );
		Arrive( "Scene_InGameGlobal" );
	}

	[Fact]
	public void LoginHeartbeatReconnectWithResendAndOperatorKick()
	{
		LogIn();
		Assert.Equal( Server.Pvp.Endpoint, pvp.m_ServerID );
		Assert.True( PVPConnector.isConnected );

		// The link is lost before the room request is answered: the new link sends it again.
		pvp.SendCreateRoom();
		pvp.Disconnect();
		Assert.True( Pump( () => pvp.m_Initialized && CommonDataCenter.m_PVPRoomIndex != 0 ) );
		Assert.Equal( 2, Server.Pvp.Received.Count( c => c == ePVPCommand.PVPCMD_CREATE_ROOM_REQ ) );
		Assert.Equal( CommonDataCenter.m_PVPRoomIndex, Server.Pvp.Rooms.Single().Id );

		// After 20 s without a handled packet a keep-alive goes out; its reply brings the running servers.
		using ( var other = new PvpService() )
		{
			Assert.True( Pump( () => GameServerInfo.PvpServers( GameServerInfo.GetServiceZone() ).Contains( other.Endpoint ) ) );
			Assert.Contains( Server.Pvp.Endpoint, GameServerInfo.PvpServers( GameServerInfo.GetServiceZone() ) );
			Assert.Contains( ePVPCommand.PVPCMD_KEEP_ALIVE_REQ, Server.Pvp.Received );
		}

		// The operator puts the player out: a popup, then the login scene.
		Server.Pvp.KickByOperator( Server.Player.gameNick );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup1>() != null ) );
		Assert.Equal( "You were put out by the operator.", Object.FindObjectOfType<Popup1>().contentLabel.text );
		Object.FindObjectOfType<Popup1>().OnButton_Confirm();
		Arrive( "Scene_Login" );
		Assert.False( pvp.IsAlive );
	}

	[Fact]
	public void AConnectThatFailsLeavesTheLinkDownAndIsTriedAgain()
	{
		// No socket can take this port: the connect throws, and no client is made on the socket.
		UsePvpServers( "127.0.0.1:70000" );
		pvp.ConnectToRandomServer();
		Assert.False( pvp.m_Connect );
		Assert.Null( pvp.m_PVPClient );

		// The reconnect check takes it up and logs in on a server that answers.
		UsePvpServers( Server.Pvp.Endpoint );
		Assert.True( Pump( () => pvp.m_Initialized ) );
	}

	[Fact]
	public void ASecondLoginOfTheAccountShowsTheDuplicateLoginPopupAndLeavesPvpToIt()
	{
		LogIn();

		// The same account logs in on another device, a session of its own: this one shows the popup, goes back to the login and logs in no more.
		var other = Send<SC_Login>( PACKET_URL.LOGIN, new CS_Login { fenretoPlayerID = Server.Player.playerID }, false );
		new PvpPeer( Server.Pvp.Endpoint, other.accessToken, other.asy );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup1>() != null ) );
		Assert.Equal( Localization.Get( "POPUP1_43" ), Object.FindObjectOfType<Popup1>().contentLabel.text );
		Object.FindObjectOfType<Popup1>().OnButton_Confirm();
		Arrive( "Scene_Login" );
		Assert.Equal( 2, Server.Pvp.Received.Count( c => c == ePVPCommand.PVPCMD_LOGIN_REQ ) );
	}

	[Fact]
	public void ARankedMatchShortOfTheTablesFeeOffersTheShop()
	{
		Application.LoadLevel( "Scene_PVPMainGlobal" );
		Engine.Step( 2 );
		LogIn();

		// The 3-hole match costs 2 tees and 500 gold (Global_BattleFeeReward): one tee short, then gold short, the popup's button opens the shop at that tab.
		PvpUser me = PvpService.Users[ PacketManager.Instance.accessToken ];
		me.Tee = 1;
		Assert.True( pvp.SendMatchEntrance( 3 ) );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup2>() != null ) );
		Object.FindObjectOfType<Popup2>().OnButton_Confirm();
		Engine.Step();
		Assert.Equal( eGlobal_ItemType.PLAY_TOKEN, Object.FindObjectOfType<Panel_CashShop>().m_CurrentTab );
		me.Tee = 20;
		me.Gold = 499;
		pvp.SendMatchEntrance( 3 );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup2>() != null ) );
		Object.FindObjectOfType<Popup2>().OnButton_Confirm();
		Assert.Equal( eGlobal_ItemType.GOLD, Object.FindObjectOfType<Panel_CashShop>().m_CurrentTab );
		Assert.Equal( 0, Server.Pvp.Waiting );
	}

	/// <summary>Runs the game's frames (no real waits: the servers answer on their own threads meanwhile) until the condition holds.</summary>
	static void Play( Func<bool> condition, float seconds = 600f )
	{
		Assert.True( Engine.RunUntil( condition, seconds ) );
	}

	[Fact]
	public void ARankedThreeHoleMatchAgainstABotIsPlayedThroughToItsResultAndRecord()
	{
		LoadTables();
		Scenes.Register();
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance() );
		int tees = Server.Player.teepeg, gold = Server.Player.gold;
		Server.Player.golfTournament.prizeMoney = 42000;
		Application.LoadLevel( PvpLobbyScene.NAME );
		Assert.True( Pump( () => PVP_MainGlobal.instance != null ) );
		Engine.Step();
		PVP_MainGlobal.instance.OnClick_3HoleStart();
		Arrive( "Scene_InGameGlobal" );

		// The match: the player and a bot, who has played already and tees off first; the fee (2 tees, 500 gold) is taken.
		List<PVPUserInfoUI_Item> players = CommonDataCenter.m_PVPUserInfoUI_ItemList;
		Assert.True( players[ 0 ].self && players[ 1 ].bot );
		Assert.Equal( new[] { 1, 0 }, CommonDataCenter.m_PlayerOrder );
		Assert.Equal( eGameMode.PvpModeGame, CommonDataCenter.GameMode );
		Assert.Equal( tees - 2, CommonDataCenter.GetTEEPEG() );
		Assert.Equal( gold - 500, CommonDataCenter.GetGOLD() );
		Assert.True( Server.Player.teepeg == tees - 2 && Server.Player.gold == gold - 500 );
		List<int> maps = Server.Pvp.Rooms.Single().Maps;

		// The PVP intro ends by itself; the bot's shot is shown: its ball where it holed out.
		Play( () => GameManager.instance != null && GameManager.instance.GetState() == InGameState.PVP_USER_SHOT_SCENE );
		InGameUserMeta bot = GameManager.instance.GetUserData( 1, false );
		Assert.True( bot.ball.activeSelf );
		Assert.Equal( Ground.HOLECUP_POSITION.x, bot.ball.transform.position.x, 3 );
		Assert.Equal( Ground.HOLECUP_POSITION.z, bot.ball.transform.position.z, 3 );

		// The player plays the three holes of the room's maps; each shot goes to the PVP server, each hole is scored for both.
		// From hole 2 on, the tee order is the last hole's standings.
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.FULL_AUTO );
		IEnumerable<int> teeOrder = null;
		for ( int hole = 1; hole <= 3; hole++ )
		{
			Play( () => GameManager.instance != null && GameManager.hole_number == hole && GameManager.instance.GetState() == InGameState.READY_TO_SHOT );
			Assert.Equal( maps[ hole - 1 ], CommonDataCenter.Provider.CurrentMapID() );
			if ( hole > 1 )
			{
				Assert.True( players.All( p => p.count[ hole - 2 ] > 0 && p.score[ hole - 2 ] > 0 ) );
				Assert.Equal( new[] { 1, 2 }, teeOrder.Select( slot => GameManager.instance.GetUserData( slot, false ).currentOrder ) );
			}

			// Holed, the hole's end shows the standings (fewest strokes, then most points) until its Next; after the last, the match's end.
			InGame_Popup_PVPProgress progress = PanelManager.GetPanel( "InGame_PVPProgress" ).GetComponent<InGame_Popup_PVPProgress>();
			Play( () => progress.gameObject.activeSelf && ( hole < 3 || CommonDataCenter.m_PVPEndGame != null ) );
			Engine.RunFor( 5f );
			Assert.True( progress.gameObject.activeSelf && progress.type == InGame_Popup_PVPProgress.Popup_Type.Hole_End );
			IEnumerable<PVPUserInfoUI_Item> standings = players.OrderBy( p => p.count.Take( hole ).Sum() ).ThenByDescending( p => p.score.Take( hole ).Sum() ).ThenBy( p => p.slotNum );
			Assert.Equal( standings.Select( ( p, i ) => ( i + 1 ) + ". " + p.userNickname ), progress.label_Rows.Take( 2 ).Select( l => l.text ) );
			teeOrder = standings.Select( p => p.slotNum ).ToList();
			// The menu's ranking view opened over the standings goes on as they do.
			UnityEngine.Object.FindObjectOfType<InGameUI_Menu>().OnBtn_Ranking();
			progress.OnBtn_Next();
		}
		Play( () => Application.loadedLevelName == PvpLobbyScene.NAME && CommonDataCenter.m_PVPEndGame != null );
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.AUTO_OFF );
		PvpLobbyState.RecordDetail detail = Server.Lobby.details.Last();
		Assert.Equal( Server.Pvp.Received.Count( c => c == ePVPCommand.PVPCMD_USER_SHOT_RESULT_REQ ), detail.records.Where( r => r.nickName == Server.Player.gameNick ).Sum( r => r.shotCnt ) );
		foreach ( PVPUserInfoUI_Item p in players )
			Assert.Equal( detail.records.Where( r => r.nickName == p.userNickname ).Select( r => r.shotCnt ), p.count );
		Assert.Equal( 3, CommonDataCenter.m_PVPEndGame.m_ListGameResults.Single( r => r.m_UserNick == Server.Player.gameNick ).m_PlayHoleCount );

		// Back in the lobby the match is the newest record; played through, its points can be taken in gold. The lobby shows the prize the server holds after it.
		Assert.True( Pump( () => PVP_MainGlobal.instance != null && PVP_MainGlobal.instance.pvpRecordList != null ) );
		Assert.Equal( string.Format( "{0:n0}", Server.Player.golfTournament.prizeMoney ), PVP_MainGlobal.instance.Text_CumulativePrize.text );
		Global_BattleRecord record = PVP_MainGlobal.instance.pvpRecordList.First();
		Assert.Equal( CommonDataCenter.m_PVPModeData.gameIndex, record.seqGameID );
		Assert.Equal( detail.statistics.Single( r => r.nickName == Server.Player.gameNick ).gameRank, record.gameRank );
		Assert.True( record.takeEnable && record.totalScore > 0 );
		Assert.Equal( players[ 0 ].score.Sum(), record.totalScore );
		PVP_MainGlobal.instance.OnClick_Result();
		PVP_ResultListItem row = PanelManager.GetPanel( "Popup_ViewResult" ).GetComponent<PVP_Popup_ViewResult>().wrapContent.GetComponentInChildren<PVP_ResultListItem>();
		Assert.Equal( record.order + " ROUND", row.text_order.text );
		Assert.True( row.rewardButton.activeSelf );
	}

	[Fact]
	public void FriendlyRoomInviteRejectJoinChatKickAndLeaveAndOnlyTheMasterChangesIt()
	{
		Application.LoadLevel( "Scene_PVPMainGlobal" );
		Engine.Step( 2 );
		LogIn();
		pvp.SendCreateRoom();
		PVP_FriendlyMatch room = PVP_FriendlyMatch.instance;
		Assert.True( Pump( () => room.isMeAndMaster ) );
		Assert.Equal( eFriendlyMatchState.WithFriends, room.GetMatchState() );

		// An invite Bob turns down: the host's slot tells why.
		var bob = new PvpPeer( Server.Pvp.Endpoint, BOB );
		pvp.SendFriendInvite( "Bob", 1 );
		Assert.True( Pump( () => room.m_InviteNicknames[ 1 ] == "Bob" ) );
		SC_FriendInviteNoti invite = bob.Wait<SC_FriendInviteNoti>( ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI );
		Assert.Equal( Server.Player.gameNick, invite.m_HostNickname );
		Assert.Equal( "", invite.m_ServerIP );
		bob.client.SendCS_InviteReject();
		Assert.True( Pump( () => room.m_InviteErrors[ 1 ] == "Bob: ERR_INVITE_REJECTED" ) );

		// Invited again, he joins the slot.
		pvp.SendFriendInvite( "Bob", 1 );
		invite = bob.Wait<SC_FriendInviteNoti>( ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI );
		bob.client.SendCS_JoinRoom( invite.m_InviteRoomNum, invite.m_InviteSlotIndex );
		Assert.Equal( 2, bob.Wait<SC_RoomInfoRes>( ePVPCommand.PVPCMD_ROOM_INFO_RES ).m_Players.Count );
		Assert.True( Pump( () => room.m_Slots[ 1 ] != null && room.m_Slots[ 1 ].userNickname == "Bob" ) );
		Assert.Null( room.m_InviteNicknames[ 1 ] );
		Assert.Equal( 2, CommonDataCenter.m_PVPUserInfoUI_ItemList.Count );

		// Only the master changes the room.
		bob.client.SendCS_ChangeRoomInfo( 1, 3 );
		Assert.Equal( ePVPErrorCode.ERR_ROOM_NOTMASTER, bob.Wait<SC_ChangeRoomInfoRes>( ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_RES ).m_ErrorCode );

		// Room chat reaches everyone in the room.
		bob.client.SendCS_SendChat( "[CHAT]\t hi" );
		Assert.True( Pump( () => room.m_ChatList.Contains( "Bob > hi" ) ) );

		// The master kicks Bob, then leaves.
		pvp.SendKickUser( 1 );
		Assert.True( Pump( () => room.m_Slots[ 1 ] == null ) );
		Assert.Equal( 1, bob.Wait<SC_KickUserNotiAll>( ePVPCommand.PVPCMD_KICK_USER_NOTI ).m_SlotNum );
		Assert.Single( CommonDataCenter.m_PVPUserInfoUI_ItemList );
		pvp.SendLeaveRoom();
		Assert.True( Pump( () => CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 0 && !pvp.m_RoomCreate ) );
		Assert.False( PanelManager.PanelVisible( "PVP_FriendlyMatch" ) );
		Assert.Empty( Server.Pvp.Rooms );
	}

	[Fact]
	public void AnInviteShowsThePopupAndAcceptJoinsOnTheHostsServer()
	{
		Scenes.BuildTopMenu();
		LogIn();
		int tees = CommonDataCenter.GetTEEPEG();
		using ( var other = new PvpService() )
		{
			var bob = new PvpPeer( other.Endpoint, BOB );
			bob.client.SendCS_CreateRoom();
			long roomId = bob.Wait<SC_CreateRoomRes>( ePVPCommand.PVPCMD_CREATE_ROOM_RES ).m_SeqRoomID;

			// Turned down: the host is told.
			bob.client.SendCS_FriendInvite( Server.Player.gameNick, 2 );
			Assert.True( Pump( () => Object.FindObjectOfType<Popup_PVPInvite>() != null ) );
			Assert.Equal( "Bob", Object.FindObjectOfType<Popup_PVPInvite>().nicknameLabel.text );
			Object.FindObjectOfType<Popup_PVPInvite>().OnButton_Deny();
			SC_FriendInviteRes res;
			do res = bob.Wait<SC_FriendInviteRes>( ePVPCommand.PVPCMD_FRIEND_INVITE_RES ); while ( res.m_ErrorCode == ePVPErrorCode.NO_ERROR );
			Assert.Equal( ePVPErrorCode.ERR_INVITE_REJECTED, res.m_ErrorCode );
			Engine.Step( 2 );

			// Accepted with no tee peg: the popup says so and the screen is not left blocked.
			CommonDataCenter.SetTEEPEG( 0 );
			bob.client.SendCS_FriendInvite( Server.Player.gameNick, 2 );
			Assert.True( Pump( () => Object.FindObjectOfType<Popup_PVPInvite>() != null ) );
			Object.FindObjectOfType<Popup_PVPInvite>().OnButton_Accept();
			Assert.True( Pump( () => Object.FindObjectOfType<Popup2>() != null ) );
			Assert.False( LoadingPanelManager.Instance.loadingTransparent.activeSelf );
			Object.FindObjectOfType<Popup2>().OnButton_Confirm();
			CommonDataCenter.SetTEEPEG( tees );
			Engine.Step( 2 );

			// Accepted: the player moves to Bob's server and into his room.
			bob.client.SendCS_FriendInvite( Server.Player.gameNick, 2 );
			Assert.True( Pump( () => Object.FindObjectOfType<Popup_PVPInvite>() != null ) );
			Object.FindObjectOfType<Popup_PVPInvite>().OnButton_Accept();
			Assert.True( Pump( () => CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 2 ) );
			Assert.Equal( other.Endpoint, pvp.m_ServerID );
			Assert.Equal( roomId, CommonDataCenter.m_PVPRoomIndex );
			PVPUserInfoUI_Item host = CommonDataCenter.m_PVPUserInfoUI_ItemList.Single( i => i.is_master );
			Assert.Equal( "Bob", host.userNickname );
			Assert.Equal( 2, CommonDataCenter.m_PVPUserInfoUI_ItemList.Single( i => i.self ).slotNum );
			Assert.True( CommonDataCenter.m_IsFriendlyInvite );
			Arrive( "Scene_PVPMainGlobal" );
			Assert.Equal( "Golfer", bob.Wait<SC_JoinUserNotiAll>( ePVPCommand.PVPCMD_JOIN_ROOM_NOTI ).m_Nickname );

			// Both ready, the host starts: the game loads with both players.
			pvp.SendReadyGame();
			Assert.True( bob.Wait<SC_ReadyGameNotiAll>( ePVPCommand.PVPCMD_READY_GAME_NOTI ).m_IsReady );
			bob.client.SendCS_StartGame();
			Assert.Equal( ePVPErrorCode.NO_ERROR, bob.Wait<SC_StartGameRes>( ePVPCommand.PVPCMD_START_GAME_RES ).m_ErrorCode );
			Arrive( "Scene_InGameGlobal" );
			Assert.Equal( new[] { "Bob", "Golfer" }, CommonDataCenter.m_PVPUserInfoUI_ItemList.Select( i => i.userNickname ) );
			Assert.Equal( tees, CommonDataCenter.GetTEEPEG() );
			Assert.Equal( BattleGameType.SOCIAL, CommonDataCenter.m_BattleGameType );
			pvp.Reset();
		}
	}

	[Fact]
	public void GameEndResultsAreKeptAndNoticesShowOnTopAndInTheLobbyChat()
	{
		StartGame( 1 );

		// The player's last shot ends his game; the bot has finished already, so the results come.
		pvp.SendUserShotResult( Vector3.zero, Vector3.one, eShotResultType.GREEN, eShotResultType.HOLE_IN, eShotType.NORMALSHOT, 0, 0, 0, 0, 0, 0, 0, 1, new List<int> { -5 }, false );
		Assert.True( Pump( () => CommonDataCenter.m_PVPEndGame != null ) );
		Assert.True( CommonDataCenter.m_IsGetResultInGame );
		Assert.Equal( 2, CommonDataCenter.m_PVPEndGame.m_ListGameResults.Count );
		Assert.Equal( PvpService.WIN_PRIZE, CommonDataCenter.m_userInfo.rankPoint );
		Assert.Equal( new[] { 1, 1 }, CommonDataCenter.m_userInfo.golfTournament.playcount );
		Assert.Equal( 1, CommonDataCenter.m_userInfo.golfTournament.consecutive[ 0 ] );
		Assert.Equal( 1, CommonDataCenter.m_PVPUserInfoUI_ItemList.Single( i => i.self ).playHoleCount );
		Assert.Equal( 1, CommonDataCenter.m_playGameCount );

		// An operator's notice shows on top and in the lobby chat; a broadcast waits until it has gone.
		Panel_LobbyChat chat = Scenes.LobbyPanel<Panel_LobbyChat>( "Main_LobbyChat" );
		Server.Pvp.NotifyAll( IngameNotifyType.FINISH_HOLE, "PVP_NOTI_FINISH_HOLE", "Bob", "3" );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup_InGameNotify>() != null ) );
		Assert.Equal( "Bob finished hole 3.", Object.FindObjectOfType<Popup_InGameNotify>().contentLabel.text );
		Assert.Equal( new KeyValuePair<eChatMsgType, string>( eChatMsgType.SYSTEM, "Bob finished hole 3." ), chat.m_ChatList.Single() );
		Server.Pvp.Broadcast( new NotifyBroadcastContents { acceptCountry = "ALL", notifyType = 2, localizationKey = "NOTICE_EVENT", contents = "Gold.noon" } );
		Assert.True( Pump( () => chat.m_ChatList.Count == 2 ) );
		Assert.Equal( "Event Gold starts at noon.", Object.FindObjectOfType<Popup_InGameNotify>().contentLabel.text );
	}

	[Fact]
	public void AGameLeftIdleIsGivenUpAtItsTimeLimitAndLost()
	{
		LoadTables();
		Scenes.Register();
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance() );
		StartGame( 3 );
		Play( () => GameManager.instance != null && GameManager.instance.GetState() == InGameState.READY_TO_SHOT );

		// The game's ten minutes are over: it is given up on the PVP server, and the player goes back to the lobby where the results come.
		CommonDataCenter.m_PVPLimitDateTime = DateTime.Now;
		Assert.True( Pump( () => Server.Pvp.Received.Contains( ePVPCommand.PVPCMD_RETIRE_GAME_REQ ) ) );
		Arrive( "Scene_PVPMainGlobal" );
		Assert.True( Pump( () => CommonDataCenter.m_IsGetResultInGame ) );

		// Given up, the game is lost whatever the bot scored, and its record has no reward.
		Assert.Equal( 0, CommonDataCenter.m_userInfo.rankPoint );
		Assert.Equal( new[] { 1, 0 }, CommonDataCenter.m_userInfo.golfTournament.playcount );
		Global_BattleRecord record = Server.Lobby.records.Last();
		Assert.Equal( 1, record.battleResult );
		Assert.Equal( 2, record.gameRank );
		Assert.False( record.takeEnable );
	}

	[Fact]
	public void ALostLinkInAGameRejoinsItOnTheSameServer()
	{
		StartGame( 3 );
		// The player holes the first hole in one, then the link is lost.
		pvp.SendUserShotResult( Vector3.zero, Vector3.one, eShotResultType.GREEN, eShotResultType.HOLE_IN, eShotType.NORMALSHOT, 0, 0, 0, 0, 0, 0, 0, 0, new List<int> { -5 }, false );
		Assert.True( Pump( () => Server.Pvp.Rooms.Single().Humans.Single().Holes == 1 ) );
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

		Server.Pvp.DropLinks();
		Assert.True( Pump( () => CommonDataCenter.m_IsReconnect ) );
		Assert.Equal( Server.Pvp.Endpoint, pvp.m_ServerID );
		Assert.Equal( PVPServer.eRoomGameState.GAME, CommonDataCenter.m_PVPState );
		Assert.Equal( new[] { Server.Player.gameNick, "Bot1" }, CommonDataCenter.m_PVPUserInfoUI_ItemList.Select( i => i.userNickname ) );
		// Each player's strokes and points of the holes played come back.
		List<PVPUserInfoUI_Item> players = CommonDataCenter.m_PVPUserInfoUI_ItemList;
		PvpRoom game = Server.Pvp.Rooms.Single();
		Assert.Equal( new[] { 1, -1, -1 }, players[ 0 ].count );
		Assert.Equal( game.Slots[ 0 ].Points[ 0 ], players[ 0 ].score[ 0 ] );
		Assert.Equal( new[] { game.Slots[ 1 ].Strokes[ 0 ], -1, -1 }, players[ 1 ].count );
		Assert.Equal( Server.Pvp.Rooms.Single().Maps, CommonDataCenter.Provider.GetMapIndices( 0, -1 ) );
		Assert.Equal( "Scene_InGameGlobal", Application.loadedLevelName );
	}
}
