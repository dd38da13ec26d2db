using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using PVPServer;
using Shared;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PvpLobbyTests : ServerTest
{
	/// <summary>
	/// The record gives 7 wins in 20 games, shown as 35.0%, and a streak of 3.
	/// </summary>
	public PvpLobbyTests()
	{
		Login();
		LoadTables();
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = Server.Player.gameNick };
		GolfTournament record = CommonDataCenter.m_userInfo.golfTournament;
		record.prizeMoney = 30000;
		record.playcount = new[] { 20, 7 };
		record.consecutive = new[] { 3 };
		record.seasonNum = 1;
		CommonDataCenter.SetTEEPEG( Server.Player.teepeg );
		CommonDataCenter.SetGOLD( Server.Player.gold );
		CommonDataCenter.SetCASH( (short)Server.Player.cash );
		// The profile scene builds nothing; the tests only check that it is loaded.
		Engine.RegisterScene( PvpLobbyScene.NAME, () => PvpLobbyScene.Build() );
		Engine.RegisterScene( "Scene_ProfileInfo", () => { } );
	}

	public override void Dispose()
	{
		// Reset so the next test does not start with this test's PVP link.
		PVPConnector.Instance.Reset();
		base.Dispose();
	}


	/// <summary>Opens the PVP lobby and waits for its records and missions.</summary>
	PVP_MainGlobal OpenLobby( bool withRecords = true )
	{
		// The previous lobby's instance may still be set, so the wait is for a different instance.
		PVP_MainGlobal before = PVP_MainGlobal.instance;
		Application.LoadLevel( PvpLobbyScene.NAME );
		Assert.True( Pump( () => PVP_MainGlobal.instance != null && PVP_MainGlobal.instance != before ) );
		Engine.Step();
		// Pass false when the lobby opens straight into the friendly room and its records are not
		// waited for.
		if ( withRecords )
			Assert.True( Pump( () => PVP_MainGlobal.instance.pvpRecordList != null && CommonDataCenter.m_dailyMission != null ) );
		return PVP_MainGlobal.instance;
	}

	static T Panel<T>( string name ) where T : Component
	{
		return PanelManager.GetPanel( name ).GetComponent<T>();
	}

	[Fact]
	public void LobbyShowsThePlayerAndItsFeesAndLocksTheNineHoleMatchBelowItsGrade()
	{
		PVP_MainGlobal main = OpenLobby();

		Assert.True( PanelManager.PanelVisible( "PVP_MainGlobal" ) );
		foreach ( string hidden in new[] { "PVP_FriendlyMatch", "Popup_ViewResult", "Panel_PVPRanking", "Popup_PVPMatch", "Popup_PVPTourGameList", "InGame_Scoreboard3" } )
			Assert.False( PanelManager.PanelVisible( hidden ), hidden );
		Assert.NotNull( PanelManager.GetPanel( "CashShopPopup" ) );
		Assert.Equal( "grade_02", main.Sprite_Grade.spriteName );
		Assert.Equal( "grade_lv_02", main.Sprite_GradeLevel.spriteName );
		Assert.Equal( Localization.Get( "GRADE_NAME_AMATEUR" ) + " 2", main.Text_GradeName.text );
		Assert.Equal( "Golfer", main.Text_NickName.text );
		Assert.Equal( "30,000", main.Text_CumulativePrize.text );
		Assert.Equal( "3", main.Text_WinningSteake.text );
		// 7 wins of the 20 played gives 35.0%, in yellow.
		Assert.Equal( string.Format( Localization.Get( "PVP_MAIN_WIN" ), 7, "[FFFF00]35.0%[FFFFFF]" ), main.Text_WinCount.text );
		Assert.True( main.unlockObjects[ 1 ].gameObject.activeSelf );
		Assert.False( main.unlockObjects[ 0 ].gameObject.activeSelf );
		Assert.True( main.gameObject_SeasonPrize.activeSelf );
		Assert.Equal( "X 2", main.Label_TeeCount.text );
		Assert.Equal( "500", main.Label_GoldCount.text );
		Assert.Equal( "X 5", main.startObjects[ 1 ].label_TeeCount.text );
		Assert.False( main.startObjects[ 1 ].label_GoldCount.gameObject.activeSelf );

		// A tour pro's grade opens the 9-hole match; off-season the season prize hides.
		CommonDataCenter.m_userInfo.golfTournament.prizeMoney = 300000;
		// 300000 in prize money gives grade_04, which opens the 9-hole match; season 0 hides the
		// season prize. SetInfoData redraws both.
		CommonDataCenter.m_userInfo.golfTournament.seasonNum = 0;
		main.SetInfoData();
		Assert.False( main.unlockObjects[ 1 ].gameObject.activeSelf );
		Assert.False( main.gameObject_SeasonPrize.activeSelf );
		Assert.Equal( "grade_04", main.Sprite_Grade.spriteName );
	}

	[Fact]
	public void ComingBackReopensTheLastPanelOrTheFriendlyRoom()
	{
		SceneChanger.instance.m_strLastPanel = "Panel_PVPRanking";
		OpenLobby();
		Assert.True( PanelManager.PanelVisible( "Panel_PVPRanking" ) );
		Assert.True( Pump( () => Panel<PVP_Popup_WinningRanking>( "Popup_WinningRanking" ).myRanking.label_Name.text == "Golfer" ) );
		// The last panel is cleared once it is reopened, so a later return does not reopen it.
		Assert.Equal( string.Empty, SceneChanger.instance.m_strLastPanel );

		CommonDataCenter.m_IsWithChallengers = true;
		PVP_MainGlobal main = OpenLobby( false );
		Assert.True( PanelManager.PanelVisible( "PVP_FriendlyMatch" ) );
		Assert.Equal( eFriendlyMatchState.MatchInfo, PVP_FriendlyMatch.instance.GetMatchState() );
		Assert.False( main.gameObject_Left.activeSelf );
		// The flag is used up once the room opens.
		Assert.False( CommonDataCenter.m_IsWithChallengers );

		// Back from the info page closes the room and shows the lobby's sides again.
		main.OnClick_Back();
		Assert.False( PanelManager.PanelVisible( "PVP_FriendlyMatch" ) );
		Assert.True( main.gameObject_Left.activeSelf );
	}

	[Fact]
	public void RecordsListNewestFirstAndARecordOpensOnTheScoreboardOfItsLength()
	{
		PVP_MainGlobal main = OpenLobby();
		main.OnClick_Result();
		PVP_Popup_ViewResult popup = Panel<PVP_Popup_ViewResult>( "Popup_ViewResult" );
		Assert.True( popup.gameObject.activeSelf );
		Assert.False( popup.label_Empty.gameObject.activeSelf );
		PVP_ResultListItem[] rows = popup.wrapContent.GetComponentsInChildren<PVP_ResultListItem>();
		Assert.Equal( new[] { "3 ROUND", "2 ROUND", "1 ROUND" }, rows.Select( r => r.text_order.text ) );
		// A record without score or points shows "-" for both.
		Assert.Equal( "[FFFF00]- [FFFFFF]/ -", rows[ 0 ].text_GameScore.text );
		Assert.Equal( "[FFFF00]34S [FFFFFF]/ 400P", rows[ 1 ].text_GameScore.text );

		rows[ 2 ].OnButton_ShowResult();
		Panel_Scoreboard three = Panel<Panel_Scoreboard>( "InGame_Scoreboard3" );
		Assert.True( Pump( () => three.gameObject.activeSelf ) );
		// The oldest record opens the 3-hole scoreboard, with tab-separated columns. Only two
		// players, so the third row hides.
		Assert.Equal( "Eagle\t3\t3\t4\t10S\t150P", three.label_Rows[ 0 ].text );
		Assert.Equal( "Golfer\t4\t3\t4\t11S\t120P", three.label_Rows[ 1 ].text );
		Assert.False( three.label_Rows[ 2 ].gameObject.activeSelf );

		rows[ 1 ].OnButton_ShowResult();
		Panel_Scoreboard nine = Panel<Panel_Scoreboard>( "InGame_Scoreboard9" );
		Assert.True( Pump( () => nine.gameObject.activeSelf ) );
		Assert.StartsWith( "Golfer\t4\t-", nine.label_Rows[ 0 ].text );

		// A record the server doesn't know is reported, and no scoreboard opens.
		three.gameObject.SetActive( false );
		// 999 is an id the server has no record for.
		main.ShowPVPResult( 999, 3 );
		Assert.True( Pump( () => Server.Reports.Count > 0 ) );
		Assert.False( three.gameObject.activeSelf );
	}

	[Fact]
	public void RankedStartChargesTheShortFundsOrJoinsTheQueueAndCancelLeavesIt()
	{
		var sale = new EventInfoTicketSale { m_SaleType = TicketSaleType.TEEPEG, m_SalePercent = 50, m_EndTime = Time_Handler.ServerTime.AddHours( 1 ) };
		CommonDataCenter.m_GlobalEventInfoList.Add( sale );
		PVP_MainGlobal main = OpenLobby();
		// The 50% sale halves the fee: 2 tees become 1 and 500 gold becomes 250.
		Assert.Equal( "X 1", main.startObjects[ 0 ].label_TeeCount.text );
		Assert.Equal( "250", main.startObjects[ 0 ].label_GoldCount.text );
		// Once the sale has ended, the next frame shows the full fee again.
		sale.m_EndTime = Time_Handler.ServerTime.AddSeconds( -1 );
		Engine.Step();
		Assert.Equal( "X 2", main.startObjects[ 0 ].label_TeeCount.text );
		Assert.Equal( "500", main.startObjects[ 0 ].label_GoldCount.text );

		// Too few tees (the full fee counts): the popup's button opens the shop at the tees.
		CommonDataCenter.SetTEEPEG( 1 );
		main.OnClick_3HoleStart();
		Popup2 popup = Object.FindObjectOfType<Popup2>();
		Assert.Equal( Localization.Get( "POPUP2_03" ), popup.contentLabel.text );
		popup.OnButton_Confirm();
		Engine.Step();
		Assert.Equal( eGlobal_ItemType.PLAY_TOKEN, Panel<Panel_CashShop>( "CashShopPopup" ).m_CurrentTab );
		// No match was asked for, so the queue is still empty.
		Assert.Equal( 0, Server.Pvp.Waiting );

		// Enough: the link comes up first, then the match is asked for and its popup's cancel leaves the queue.
		CommonDataCenter.SetTEEPEG( 20 );
		UsePvpServers( Server.Pvp.Endpoint );
		main.OnClick_3HoleStart();
		Assert.True( Pump( () => Server.Pvp.Waiting == 1 ) );
		PVP_Popup_Match match = Panel<PVP_Popup_Match>( "Popup_PVPMatch" );
		Assert.True( match.gameObject.activeSelf );
		match.OnClick_Cancel();
		Assert.True( Pump( () => Server.Pvp.Waiting == 0 && Server.Pvp.Received.Contains( ePVPCommand.PVPCMD_MATCH_CANCEL_REQ ) ) );
		Assert.False( match.gameObject.activeSelf );
	}

	const long BIRDIE = 3004;

	/// <summary>
	/// The player's friend Birdie, logged in on the PVP server through his own link; the player opens his friendly room
	/// from the PVP lobby, which he reaches from another scene (so his friend list comes first), and taps its second seat.
	/// </summary>
	PvpPeer OpenRoomWithBirdieOnline( out PVP_FriendlyMatch room )
	{
		// Birdie's session uses the game's key and compression, which is what his peer decodes
		// with by default. It must exist before his peer logs in.
		PvpService.Users[ BIRDIE ] = new PvpUser { Nick = "Birdie", UserCode = 2001, Key = PacketManager.Instance.asy, Compress = PacketManager.Instance.compressCD };
		var birdie = new PvpPeer( Server.Pvp.Endpoint, BIRDIE );
		UsePvpServers( Server.Pvp.Endpoint );
		SceneChanger.instance.LoadLevel( PvpLobbyScene.NAME );
		Assert.True( Pump( () => PVP_MainGlobal.instance != null ) );
		Engine.Step();
		PVP_MainGlobal.instance.OnClick_FriendlyStart();
		room = PVP_FriendlyMatch.instance;
		// An out parameter can't be captured in a lambda, so a local copy is used for the wait.
		PVP_FriendlyMatch r = room;
		Assert.True( Pump( () => r.isMeAndMaster ) );
		Assert.True( room.masterButtons.activeSelf );
		Assert.False( room.readyButton.activeSelf );
		room.inviteSlots[ 1 ].OnClick_Invite();
		Assert.True( room.friendListObject.activeSelf );
		return birdie;
	}

	[Fact]
	public void AFriendlyMatchIsSetUpInTheRoomWithAFriendAndPlayedThroughToItsResult()
	{
		Scenes.Register();
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance() );
		Server.Player.exp = 300;
		Server.Player.golfTournament.playcount = new[] { 5, 2 };
		PVP_FriendlyMatch room;
		PvpPeer birdie = OpenRoomWithBirdieOnline( out room );
		// Set after the room opens; the cards read these values when Birdie joins.
		PvpService.Users[ BIRDIE ].Player.exp = 700;
		PvpService.Users[ BIRDIE ].Wins = 4;

		// The rows are the player's friends with their grades: Birdie is online, the others not.
		Assert.Equal( new[] { "Birdie", "Eagle", "Bogey" }, room.friendItems.Select( f => f.text_NickName.text ) );
		Assert.Equal( new[] { USER_STATUS.US_LOBBY, USER_STATUS.US_NONE, USER_STATUS.US_NONE }, room.friendItems.Select( f => f.user_invite_status ) );
		Assert.Equal( new[] { "grade_01", "grade_01", "grade_03" }, room.friendItems.Select( f => f.sprite_Grade.spriteName ) );

		// Invited, he joins the seat; the player's chat goes out with the banned words starred.
		room.friendItems[ 0 ].OnClick_Invite();
		SC_FriendInviteNoti invite = birdie.Wait<SC_FriendInviteNoti>( ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI );
		birdie.client.SendCS_JoinRoom( invite.m_InviteRoomNum, invite.m_InviteSlotIndex );
		Assert.True( Pump( () => room.userInfos[ 1 ].gameObject.activeSelf ) );
		Assert.Equal( "Birdie", room.userInfos[ 1 ].text_NickName.text );
		Assert.Equal( "[FFFFFF]WAITING", room.userInfos[ 1 ].text_Info.text );
		// The cards show each player's level and wins.
		Assert.Equal( new[] { "Level.3", "Level.4" }, room.userInfos.Take( 2 ).Select( u => u.text_Level.text ) );
		// These follow from the values set above: the player's 2 wins and Birdie's 4. The levels
		// come from the exp of 300 and 700.
		Assert.Equal( new[] { "2", "4" }, room.userInfos.Take( 2 ).Select( u => u.text_WinCount.text ) );
		room.userInfos[ 0 ].chattingInput.value = "you IDIOT";
		room.userInfos[ 0 ].OnClick_Submit();
		Assert.True( Pump( () => room.m_ChatList.Contains( "Golfer > you *****" ) ) );

		// The master makes it a 1-hole game in the room's theme; Birdie gets ready; the master starts it.
		int theme = CommonDataCenter.Provider.GetThemeCode();
		room.OnClick_HoleCount( 1 );
		Assert.True( Pump( () => room.m_HoleCount == 1 ) );
		birdie.client.SendCS_ReadyGame();
		Assert.True( Pump( () => room.userInfos[ 1 ].text_Info.text == "[FFFFFF]READY" ) );
		room.OnClick_Start();
		Assert.True( Pump( () => Application.loadedLevelName == InGameScene.NAME && GameManager.instance != null ) );
		Assert.Equal( BattleGameType.SOCIAL, CommonDataCenter.m_BattleGameType );

		// Birdie plays the hole in two; the player's game shows his shots after the player's own.
		birdie.Wait<SC_StartGameNotiAll>( ePVPCommand.PVPCMD_START_GAME_NOTI );
		// His shots are sent only after the game has started for him: 90% of the way to the cup,
		// then into it.
		Vector3 cup = Ground.HOLECUP_POSITION;
		birdie.client.SendCS_UserShotResult( Vector3.zero, cup * 0.9f, eShotResultType.FAIRWAY, eShotResultType.GREEN, eShotType.NORMALSHOT, 0, 0, 0, 0, 0, 0, 0, 0, new List<int> { 1 }, false );
		birdie.client.SendCS_UserShotResult( cup * 0.9f, cup, eShotResultType.GREEN, eShotResultType.HOLE_IN, eShotType.NORMALSHOT, 0, 0, 0, 0, 0, 0, 0, 1, new List<int> { 2 }, false );
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.FULL_AUTO );
		// Full auto plays the player's own shots; the long limit is game time for the frames that
		// takes.
		Assert.True( Engine.RunUntil( () => GameManager.instance.GetState() == InGameState.PVP_USER_SHOT_SCENE, 300f ) );
		InGameUserMeta other = GameManager.instance.GetUserData( 1, false );
		Assert.True( other.ball.activeSelf );
		Assert.Equal( cup.x, other.ball.transform.position.x, 3 );
		Assert.Equal( 2, CommonDataCenter.m_PVPUserInfoUI_ItemList.Single( p => p.slotNum == 1 ).shotResultNotifyQueue.Count );

		// The player holes out: both are scored, the standings show until their Next, and the results come back in the lobby.
		InGame_Popup_PVPProgress progress = PanelManager.GetPanel( "InGame_PVPProgress" ).GetComponent<InGame_Popup_PVPProgress>();
		Assert.True( Engine.RunUntil( () => progress.gameObject.activeSelf, 600f ) );
		progress.OnBtn_Next();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == PvpLobbyScene.NAME && CommonDataCenter.m_PVPEndGame != null, 600f ) );
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.AUTO_OFF );
		PvpLobbyState.RecordDetail detail = Server.Lobby.details.Last();
		Assert.Equal( theme, detail.themeCode );
		Assert.Equal( 2, detail.records.Single( r => r.nickName == "Birdie" ).shotCnt );
		Assert.Equal( detail.records.Single( r => r.nickName == "Golfer" ).shotCnt, CommonDataCenter.m_PVPUserInfoUI_ItemList.Single( p => p.self ).count[ 0 ] );
		Assert.Equal( 2, CommonDataCenter.m_PVPEndGame.m_ListGameResults.Count );

		// It is the player's newest record, a friendly one, and a game of his streak.
		Global_BattleRecord record = Server.Lobby.records.Last();
		Assert.Equal( (byte)BattleGameType.SOCIAL, record.gameType );
		Assert.False( record.takeEnable );
		// The three earlier games of the streak plus this one.
		Assert.Equal( 4, Server.Lobby.streak.Count );
		Assert.Equal( record.gameRank, Server.Lobby.streak.Last().resultGrade );
	}

	[Fact]
	public void AnInviteToAFriendInARoomFailsOnItsRowAndAnUnansweredOneCountsDownThenTheMasterKicksFromTheCard()
	{
		PVP_FriendlyMatch room;
		PvpPeer birdie = OpenRoomWithBirdieOnline( out room );

		// Birdie is in a room of his own: the invite fails, the row says why and is back after 4 s.
		birdie.client.SendCS_CreateRoom();
		birdie.Wait<SC_CreateRoomRes>( ePVPCommand.PVPCMD_CREATE_ROOM_RES );
		UIButton inviteButton = room.friendItems[ 0 ].sprite_InviteButton.GetComponent<UIButton>();
		room.friendItems[ 0 ].OnClick_Invite();
		// The error is kept under the seat's index 1, with the friend's name.
		Assert.True( Pump( () => room.m_InviteErrors[ 1 ] == "Birdie: ERR_ROOM_COULD_NOT_INVITE_BUSY" ) );
		Assert.Equal( Localization.Get( "ERR_ROOM_COULD_NOT_INVITE_BUSY" ), room.friendItems[ 0 ].text_ErrorMessage.text );
		Assert.False( inviteButton.isEnabled );
		// Just past the 4 s the row stays disabled.
		Engine.RunFor( 4.1f );
		Assert.True( inviteButton.isEnabled );

		// Out of his room, Birdie lets the invite run out: the seat counts down from 10 and gives the row back.
		birdie.client.SendCS_LeaveRoom();
		birdie.Wait<SC_LeaveRoomRes>( ePVPCommand.PVPCMD_LEAVE_ROOM_RES );
		room.friendItems[ 0 ].OnClick_Invite();
		Assert.True( Pump( () => room.m_InviteNicknames[ 1 ] == "Birdie" ) );
		Engine.RunFor( 5f );
		// 5 s into the 10 s invite, the seat shows 6 left.
		Assert.Equal( string.Format( Localization.Get( "PVP_FRIENDLY_BEING_INVITED" ), 6 ), room.inviteSlots[ 1 ].label_SlotState.text );
		Assert.Equal( USER_STATUS.US_INVITE, room.friendItems[ 0 ].user_invite_status );
		// 10.5 s in all, past the 10 s, so the invite has run out.
		Engine.RunFor( 5.5f );
		Assert.Equal( USER_STATUS.US_LOBBY, room.friendItems[ 0 ].user_invite_status );
		Assert.Null( room.m_InviteNicknames[ 1 ] );

		// Invited again he joins; the master kicks him from his card.
		room.friendItems[ 0 ].OnClick_Invite();
		SC_FriendInviteNoti invite = birdie.Wait<SC_FriendInviteNoti>( ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI );
		birdie.client.SendCS_JoinRoom( invite.m_InviteRoomNum, invite.m_InviteSlotIndex );
		Assert.True( Pump( () => room.userInfos[ 1 ].gameObject.activeSelf ) );
		room.userInfos[ 1 ].OnClick_Kick();
		Assert.True( Pump( () => !room.userInfos[ 1 ].gameObject.activeSelf ) );
		Assert.True( room.inviteSlots[ 1 ].gameObject.activeSelf );
	}

	[Fact]
	public void TheFriendlyMatchInfoShowsTheStreakAndALostOneIsWonBackWithTrophiesOrSendsToTheShop()
	{
		// Opening the info asks for the streak: a win, two in a row, then a loss.
		OpenLobby().OnClick_1HoleStart();
		PVP_FriendlyMatch room = PVP_FriendlyMatch.instance;
		PVP_Popup_WinStreak popup = Panel<PVP_Popup_WinStreak>( "Popup_WinStreak" );
		Assert.True( Pump( () => popup.gameObject.activeSelf ) );
		Engine.Step();
		PVP_MatchStreakItem[] items = room.matchInfo.wrapContentMatchStreak.GetComponentsInChildren<PVP_MatchStreakItem>( true );
		Assert.Equal( new[] { "WIN", "WIN", "LOSE" }, items.Select( i => i.label_Outcome.text ) );
		// Three games, and the loss is at index 2.
		Assert.Equal( 3, room.streakCount );
		Assert.Equal( 2, room.failedProductionIndex );
		Assert.Equal( "fm_02", room.matchInfo.sprite_StreakTitle.spriteName );

		// The popup offers to win the lost streak back; with too few trophies the shop opens at them.
		Assert.Equal( "fm_11", popup.sprite_WinStreakIcon.spriteName );
		Assert.Equal( "X 10", popup.label_RecoverCount.text );
		Assert.True( popup.buttonObjs[ 0 ].activeSelf );
		// 5 trophies are fewer than the 10 the recovery costs.
		Server.Player.cash = 5;
		popup.OnClick_Recover();
		Assert.True( Pump( () => Object.FindObjectOfType<Popup2>() != null ) );
		Object.FindObjectOfType<Popup2>().OnButton_Confirm();
		Engine.Step();
		Assert.Equal( eGlobal_ItemType.CASH, Panel<Panel_CashShop>( "CashShopPopup" ).m_CurrentTab );

		// Enough: the trophies go, the loss is dropped and the popup closes.
		Server.Player.cash = 50;
		popup.OnClick_Recover();
		Assert.True( Pump( () => !popup.gameObject.activeSelf ) );
		// 50 less the 10 paid.
		Assert.Equal( 40, CommonDataCenter.GetCASH() );
		Assert.Equal( 300, room.m_NextRewardQty );
		Assert.Equal( 2, room.matchInfo.wrapContentMatchStreak.GetComponentsInChildren<PVP_MatchStreakItem>( true ).Length );
		Assert.Equal( string.Format( Localization.Get( "PVP_FRIENDLY_MATCH_TOTAL_WIN" ), 2 ), room.matchInfo.label_Streak.text );
		Assert.Equal( "x 200", room.matchInfo.label_StreakPrize.text );
		// -1 means there is no lost game left to show.
		Assert.Equal( -1, room.failedProductionIndex );

		// Opened with no streak the popup hides its icon; opened again after a win it shows it.
		Server.Lobby.streak.Clear();
		room.SetMatchState( eFriendlyMatchState.MatchInfo );
		// With the streak empty, the popup shows the challenge text instead.
		Assert.True( Pump( () => popup.gameObject.activeSelf && popup.label_ChallengeDesc.gameObject.activeSelf ) );
		Assert.False( popup.sprite_WinStreakIcon.gameObject.activeSelf );
		Assert.True( Pump( () => !popup.gameObject.activeSelf ) );
		Server.Lobby.streak.Add( new FriendlyMatchRecord { curWin = 1, gameOrder = 1 } );
		room.SetMatchState( eFriendlyMatchState.MatchInfo );
		Assert.True( Pump( () => popup.gameObject.activeSelf && popup.label_WinStreak.gameObject.activeSelf ) );
		Assert.True( popup.sprite_WinStreakIcon.gameObject.activeSelf );
	}

	[Fact]
	public void WinRankingTabsListTotalLocalAndFriendsAndARowOpensTheProfile()
	{
		PVP_MainGlobal main = OpenLobby();
		main.OnClick_Ranking();
		PVP_Popup_WinningRanking ranking = Panel<PVP_Popup_WinningRanking>( "Popup_WinningRanking" );
		Func<UIWrapContent_WinningRank, string[]> names = list => list.GetComponentsInChildren<PVP_WinningRankingItem>().Select( i => i.label_Name.text ).ToArray();
		// The ranking fills after its reply arrives, so the wait is for all four rows.
		Assert.True( Pump( () => names( ranking.wrapContentOther ).Length == 4 ) );
		Assert.Equal( new[] { "Eagle", "Albatross", "Birdie", "Golfer" }, names( ranking.wrapContentOther ) );
		Assert.Equal( "Golfer", ranking.myRanking.label_Name.text );
		Assert.Equal( "flag_kr", ranking.myRanking.sprite_Country.spriteName );

		ranking.OnClick_Area();
		Assert.True( Pump( () => names( ranking.wrapContentOther ).Length == 2 ) );
		Assert.Equal( new[] { "Birdie", "Golfer" }, names( ranking.wrapContentOther ) );

		// The friends' tab: the player's friends in the ranking (Birdie, Eagle; Bogey has no row) and himself.
		ranking.OnClick_Friend();
		Assert.True( Pump( () => names( ranking.wrapContentFriends ).Length == 3 ) );
		Assert.Equal( new[] { "Eagle", "Birdie", "Golfer" }, names( ranking.wrapContentFriends ) );
		Assert.False( ranking.wrapContentOther.gameObject.activeSelf );

		ranking.OnClick_Facebook();
		Assert.True( ranking.facebookLogin_Object.activeSelf );

		ranking.OnClick_Entirety();
		Assert.True( Pump( () => names( ranking.wrapContentOther ).Length == 4 ) );
		ranking.wrapContentOther.GetComponentsInChildren<PVP_WinningRankingItem>()[ 1 ].OnClick_UserInfo();
		Assert.True( Pump( () => Application.loadedLevelName == "Scene_ProfileInfo" ) );
		Assert.Equal( "Albatross", CommonDataCenter.selectUserNickname );
		// The panel to return to when the profile is left.
		Assert.Equal( "Popup_WinningRanking", CommonDataCenter.beforePanelName );
	}

	[Fact]
	public void TourListShowsEachTourAndASlotOpensItsInfo()
	{
		Ui.Texts( "PVP_DESC_CLOSE_IN_TIME", "{0:D2} : {1:D2} : {2:D2}", "PVP_TOUR_DESC_GRADE_RANGE", "Grades: {0} to {1}" );
		PVP_MainGlobal main = OpenLobby();
		main.OnClick_TourGameStart();
		Popup_TourGameList list = Panel<Popup_TourGameList>( "Popup_PVPTourGameList" );
		Slot_TourGame[] slots = list.WrapContent_GameList.GetComponentsInChildren<Slot_TourGame>( true );
		Assert.True( Pump( () => slots[ 0 ].Label_TourTitle.text == Localization.Get( "PVP_TOUR_NAME_1" ) ) );
		Engine.Step();
		Assert.True( slots[ 0 ].GameObject_Available.activeSelf );
		Assert.StartsWith( "01 : 29", slots[ 0 ].Label_Button_Info.text );
		Assert.Equal( Localization.Get( "PVP_TOUR_NAME_2" ), slots[ 1 ].Label_TourTitle.text );
		Assert.True( slots[ 2 ].GameObject_Finished.activeSelf );
		Assert.False( slots[ 3 ].gameObject.activeSelf );

		slots[ 1 ].OnButton_Go();
		Popup_PVPTourGameInfo info = Panel<Popup_PVPTourGameInfo>( "Popup_PVPTourGameInfo" );
		Assert.True( info.gameObject.activeSelf );
		Assert.Equal( Localization.Get( "PVP_TOUR_NAME_2" ), info.Label_TourTitle.text );
		Assert.Equal( "X 3,000", info.Label_Gold.text );
		Assert.Contains( "Grades: GRADE_NAME_AMATEUR to GRADE_NAME_TOUR_PRO", info.Label_TourDesc_Up.text );
		Assert.True( info.GameObject_Button_GoToMatch.activeSelf );
	}

	[Fact]
	public void BadgesShowWhatIsLeftToTakeAndARecordsRowTakesItsReward()
	{
		PVP_MainGlobal main = OpenLobby();
		Assert.True( main.newRecordObject.activeSelf );
		Assert.True( main.newMissionRewardObject.activeSelf );

		// Of the records only the 9-hole match's reward is left: its row offers it.
		main.OnClick_Result();
		PVP_ResultListItem[] rows = Panel<PVP_Popup_ViewResult>( "Popup_ViewResult" ).wrapContent.GetComponentsInChildren<PVP_ResultListItem>();
		// Only the middle record, the 9-hole match, still has a reward.
		Assert.Equal( new[] { false, true, false }, rows.Select( r => r.rewardButton.activeSelf ) );
		rows[ 1 ].OnButton_Reward();
		Popup_PVPReward popup = Panel<Popup_PVPReward>( "Popup_PvpReward" );
		Assert.True( Pump( () => popup.gameObject.activeSelf ) );
		Assert.Equal( "Gold X 300", popup.label_Reward.text.Trim() );
		// The 300 gold reward is added to the player's gold.
		Assert.Equal( 1300, CommonDataCenter.GetGOLD() );
		Assert.False( rows[ 1 ].rewardButton.activeSelf );
		Assert.False( main.newRecordObject.activeSelf );

		// A reward is taken once.
		popup.gameObject.SetActive( false );
		main.GetPVPReward( "502", null );
		Assert.True( Pump( () => Object.FindObjectOfType<Popup1>() != null ) );
		// The second claim of the same reward fails with a popup, and the server's gold stays the
		// same.
		Assert.Equal( 1300, Server.Player.gold );
	}

	[Fact]
	public void FriendlyMatchResourcesLoadWithDefaultsReportReadyOnceAndAreReleased()
	{
		var loader = new FriendlyMatch_ResourceLoader();
		var character = new CharacterInstance();
		character.character.index = 1;
		character.skin.index = 500001;
		character.cloth_up.index = 300001;
		loader.Load( character );
		int ready = 0;
		// Counts each frame on which OnUpdate reports ready, so a repeated ready would show below.
		Assert.True( Pump( () => { if ( loader.OnUpdate() ) ready++; return ready > 0; } ) );
		// Five more frames, and the ready is still reported only once.
		Engine.Step( 5 );
		Assert.False( loader.OnUpdate() );
		Assert.Equal( 1, ready );
		Assert.True( FriendlyMatch_ResourceLoader.m_dic_character[ 1 ].IsReadyToWork() );
		// The loader also loads costumes beyond the one the character wears.
		Assert.Equal( new[] { 300001, 300002, 300004, 300005, 500101 }, FriendlyMatch_ResourceLoader.m_dic_costume.Keys.OrderBy( k => k ) );
		GameObject costume = FriendlyMatch_ResourceLoader.m_dic_costume[ 300001 ].costumeGameObject;
		Assert.False( costume.activeSelf );

		loader.ReleaseObjects();
		Engine.Step();
		Assert.Empty( FriendlyMatch_ResourceLoader.m_dic_costume );
		// A destroyed UnityEngine.Object compares as false.
		Assert.False( costume );
	}

	[Fact]
	public void SmallRowsShowTheirData()
	{
		var grade = new GameObject( "grade" ).AddComponent<PVP_GradeListItem>();
		Scenes.Fill( grade );
		// Reward type 1 with a quantity shows the gold icon; with 0 and 0 below, both hide.
		grade.SetData( "grade_02", "grade_lv_01", "Amateur", "Win 3", 1, 1500, true );
		Assert.Equal( "icon_big_gold", grade.sprite_RewardIcon.spriteName );
		Assert.Equal( "X 1,500", grade.text_RewardQty.text );
		Assert.True( grade.clearObj.activeSelf );
		grade.SetData( "grade_02", "grade_lv_01", "Amateur", "Win 3", 0, 0, false );
		Assert.False( grade.sprite_RewardIcon.gameObject.activeSelf );
		Assert.False( grade.text_RewardQty.gameObject.activeSelf );

		var unlock = new GameObject( "unlock" ).AddComponent<PVP_MatchUnlock>();
		unlock.text_UnlockDesc = new GameObject( "desc" ).AddComponent<UILabel>();
		unlock.SetDesc( "Reach the Pro grade" );
		Assert.Equal( "Reach the Pro grade", unlock.text_UnlockDesc.text );
	}
}
