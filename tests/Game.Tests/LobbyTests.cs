using System;
using System.Collections.Generic;
using System.Reflection;
using ChatServer;
using JALMETEC_PACKET;
using Shared;
using UnityEngine;
using Xunit;

/// <summary>The lobby after a login against the servers stand-in, with the player's data as the lobby reads it.</summary>
public class LobbyTests : ServerTest
{
	/// <summary>
	/// The lobby's state is a private field read by reflection. If "_MainGlobalState" is renamed,
	/// GetField returns null and every State call fails.
	/// </summary>
	static readonly FieldInfo s_state = typeof( Panel_MainGlobal ).GetField( "_MainGlobalState", BindingFlags.NonPublic | BindingFlags.Instance );

	public LobbyTests()
	{
		LoadTables();
		Login();
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = "Golfer", exp = 450, caddieCode = 2 };
		// The prize money is what the leaderboard test expects as the posted score.
		CommonDataCenter.m_userInfo.golfTournament.prizeMoney = 1500;
		var character = new CharacterInstance();
		character.character.index = 1;
		character.skin.index = 500001;
		character.body.index = 2;
		CommonDataCenter.m_currentCharacterInstance = character;
		CommonDataCenter.m_characterCustomize.char_cd = CharacterCode.DEFAULT_GIRL;
		// Two base clubs. The entry test expects the one from 100002 on the putter bone; the other
		// is passed over.
		CommonDataCenter.m_Inventory.AddBaseClubFromInstance( new Global_BaseClubItemInstance { item_index = 100004, item_seq = 1 } );
		CommonDataCenter.m_Inventory.AddBaseClubFromInstance( new Global_BaseClubItemInstance { item_index = 100002, item_seq = 2 } );
		// These scenes build nothing, so loading one only changes loadedLevelName, which the tests
		// check.
		foreach ( string scene in new[] { "Scene_GameChoice", "Scene_PVPMainGlobal", "Scene_ProfileInfo", "Scene_ShopGlobal", "Scene_LockerRoom", "Scene_Empty" } )
			Engine.RegisterScene( scene, () => { } );
		Engine.RegisterScene( "Scene_MainGlobal", () => Scenes.BuildLobby() );
	}

	static Panel_MainGlobal Enter()
	{
		Application.LoadLevel( "Scene_MainGlobal" );
		Engine.Step( 2 );
		return Panel_MainGlobal.instance;
	}

	static eMainGlobalState State( Panel_MainGlobal main ) { return (eMainGlobalState)s_state.GetValue( main ); }

	/// <summary>The lobby with its entry steps done and no panel open.</summary>
	static Panel_MainGlobal Lobby()
	{
		// Marks attendance as passed so the entry steps do not stop on the attendance panels.
		CommonDataCenter.is_SocialAttendancePass = true;
		Panel_MainGlobal main = Enter();
		// The 5 is seconds of play before giving up; both the state and the character's animation
		// setup must be done.
		Assert.True( Engine.RunUntil( () => State( main ) == eMainGlobalState.NONE && CharacterManager.Instance.isAnimationSetting, 5f ) );
		Engine.Step( 5 );
		return main;
	}

	static bool Shown( string panel ) { return PanelManager.GetPanel( panel ).gameObject.activeSelf; }

	static string LastSound() { return SoundManager.Instance.m_Effect.lastOneShot.name; }

	[Fact]
	public void EntryStepsRunInOrderWithTheServersAnswersAndTheMailboxOpensWhenFlagged()
	{
		// Two server mails give mail_count 2. The mission count lights the achievement badge.
		Server.Player.mails.Clear();
		Server.Player.mails.Add( new MailInfo() );
		Server.Player.mails.Add( new MailInfo() );
		Server.Player.missionCompleteCount = 1;
		CommonDataCenter.isPopupPackageMainEntered = true;
		CommonDataCenter.isNewShop = true;
		CommonDataCenter.IsNeedToShowMailbox = true;
		// An event starting later than now is what lights the event badge here.
		CommonDataCenter.m_GlobalEventInfoList.Add( new EventInfoBase { m_StartTime = DateTime.Now.AddHours( 2 ) } );
		// This stored flag gives the locker badge the "notify_04" icon.
		DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 1 );

		Panel_MainGlobal main = Enter();
		var states = new List<eMainGlobalState>();
		System.Func<string, bool> waitFor = panel => Engine.RunUntil( () =>
		{
			// Each polled frame adds the state only when it differs from the last one recorded, so
			// this list is the order of states seen. A state entered and left within one frame is
			// not recorded.
			if ( states.Count == 0 || states[ states.Count - 1 ] != State( main ) ) states.Add( State( main ) );
			return panel == null ? State( main ) == eMainGlobalState.NONE : Shown( panel );
		}, 5f );

		// The character and the iron (the putter is passed over) are loaded and posed.
		Assert.True( waitFor( "Panel_DailyBonus" ) );
		Character character = CharacterManager.GetCharacter();
		Assert.True( character.gameObject.activeSelf );
		Assert.Equal( new Vector3( -0.1f, -0.92f, 1.68f ), character.transform.position );
		Assert.Equal( 156f, character.transform.eulerAngles.y, 2 );
		Assert.Equal( eAnimation.LOBBY_IDLE_1, character.GetCurrentAnimation() );
		Assert.Equal( (Color)new Color32( 255, 224, 196, 255 ), character.skinColor );
		Assert.Equal( 2, character.bodyIndex );
		Transform club = character.MainChar.putter_bone.GetChild( 0 );
		Assert.StartsWith( "club_1000_", club.name );
		Assert.Same( CharacterManager.GetClub( (eClubDetailType)Global_BaseClubItemTable.GetGlobalBaseClubItemInfo( 100002 ).club_detail_kind_cd ).transform, club );
		Assert.True( club.gameObject.activeSelf );
		Assert.Equal( -0.771f, UnityEngine.Object.FindObjectOfType<ShadowReceiveBox>().transform.position.y, 3 );

		// The day's attendance was asked of the server: day 1 of the newcomers' month.
		Assert.Equal( 1, Server.Player.attendanceCount );
		var daily = PanelManager.GetPanel( "Panel_DailyBonus" ).GetComponent<Panel_DailyBonus>();
		Assert.Equal( "Gold", daily.Label_Item.text );
		Assert.Equal( "x300", daily.Label_Qty.text );
		daily.OnBtn_Close();

		Assert.True( waitFor( "Panel_AttendanceReward" ) );
		var reward = PanelManager.GetPanel( "Panel_AttendanceReward" ).GetComponent<Panel_AttendanceReward>();
		Assert.Equal( new[] { "x300", "x500", "x10" }, new[] { reward.Label_Qty[ 0 ].text, reward.Label_Qty[ 1 ].text, reward.Label_Qty[ 2 ].text } );
		Assert.True( reward.Sprite_Stamp[ 0 ].gameObject.activeSelf );
		Assert.False( reward.Sprite_Stamp[ 1 ].gameObject.activeSelf );
		Assert.False( reward.Label_Qty[ 3 ].gameObject.activeSelf );
		Assert.True( reward.Sprite_NewStamp.gameObject.activeSelf );
		Assert.True( CommonDataCenter.is_SocialAttendancePass );
		reward.OnBtn_Close();

		Assert.True( waitFor( "Popup_ShopNew" ) );
		PanelManager.GetPanel( "Popup_ShopNew" ).GetComponent<Popup_ShopNew>().OnBtn_Close();

		// Badges from the server's counts, then the flagged mailbox opens.
		Assert.True( waitFor( null ) );
		Engine.Step( 5 );
		Assert.Equal( new[] { eMainGlobalState.SET_CLUB, eMainGlobalState.DAILY_BNOUS, eMainGlobalState.ATTENDANCE_REWARD, eMainGlobalState.POPUP_PACKAGE,
			eMainGlobalState.CHECK_CONTINUOUS_GAME, eMainGlobalState.MAIL_CHECK, eMainGlobalState.EVENTNOTY_POPUP, eMainGlobalState.NONE },
			states.FindAll( s => s > eMainGlobalState.LOAD_CHARACTER && s != eMainGlobalState.POPUP_PACKAGE_ENTER || s == eMainGlobalState.NONE ) );
		Assert.Equal( 2, CommonDataCenter.mail_count );
		Assert.True( main.Sprite_NewMail.enabled );
		Assert.True( main.Sprite_NewAchievement.enabled );
		Assert.True( main.Sprite_NewEvent.enabled );
		Assert.True( main.Sprite_NewShop.enabled );
		Assert.True( main.Sprite_NewLocker.gameObject.activeSelf );
		Assert.Equal( "notify_04", main.Sprite_NewLocker_Icon.spriteName );
		Assert.True( Shown( "Panel_MailBox" ) );
		Assert.False( Shown( "Main_Achievement" ) );
	}

	[Fact]
	public void EntryTakesCachedOrTakenAttendanceCountsBelowTheStoredOnesAndOpensMissionsWhenFlagged()
	{
		// Already taken today: the panels still open once and the day is not counted twice.
		Server.Player.lastAttendanceDay = DateTime.Today;
		// The day is already taken, so the count must stay at 4 and not become 5.
		Server.Player.attendanceCount = 4;
		Panel_MainGlobal main = Enter();
		Assert.True( Engine.RunUntil( () => Shown( "Panel_DailyBonus" ), 5f ) );
		Assert.Equal( 4, CommonDataCenter.m_SocialAttendance.accruedCnt );
		Assert.True( CommonDataCenter.is_SocialAttendancePass );

		// Cached attendance is shown without asking again; a stored count above the server's shows no badge.
		Server.Player.attendanceCount = 9;
		CommonDataCenter.is_SocialAttendancePass = false;
		// A stored mail count of 3, above the server's 2, must show no badge and be brought down
		// to 2.
		CommonDataCenter.mail_count = 3;
		CommonDataCenter.IsNeedToShowAchievement = true;
		Server.Player.mails.Clear();
		Server.Player.mails.Add( new MailInfo() );
		Server.Player.mails.Add( new MailInfo() );
		main = Enter();
		Assert.True( Engine.RunUntil( () => Shown( "Panel_DailyBonus" ), 5f ) );
		Assert.Equal( 4, CommonDataCenter.m_SocialAttendance.accruedCnt );
		PanelManager.GetPanel( "Panel_DailyBonus" ).GetComponent<Panel_DailyBonus>().OnBtn_Close();
		Assert.True( Engine.RunUntil( () => Shown( "Panel_AttendanceReward" ), 5f ) );
		PanelManager.GetPanel( "Panel_AttendanceReward" ).GetComponent<Panel_AttendanceReward>().OnBtn_Close();
		Assert.True( Engine.RunUntil( () => State( main ) == eMainGlobalState.NONE, 5f ) );
		Engine.Step( 5 );
		Assert.False( main.Sprite_NewMail.enabled );
		Assert.Equal( 2, CommonDataCenter.mail_count );
		Assert.True( Shown( "Main_Achievement" ) );
		Assert.False( main.Sprite_NewAchievement.enabled );

		// Attendance refused by the server: the entry steps go on without the daily panels.
		CommonDataCenter.m_SocialAttendance = null;
		CommonDataCenter.is_SocialAttendancePass = false;
		Server.Handle<CS_SocialAttendance>( "SOCIAL/Attendance.aspx", r => new SC_SocialAttendance( r.packet_sequence ) { error_info = new ErrorInfo { error_code = eErrorCode.ERR_UNKNOWN } } );
		main = Enter();
		Assert.True( Engine.RunUntil( () => State( main ) == eMainGlobalState.NONE, 5f ) );
		Assert.False( Shown( "Panel_DailyBonus" ) );
	}

	[Fact]
	public void StartButtonsSwingThenLoadTheirSceneAndTheOtherButtonsOpenTheirSceneOrPanel()
	{
		foreach ( var start in new[] { new[] { "OnBtn_StageStart", "Scene_GameChoice" }, new[] { "OnBtn_PvpStart", "Scene_PVPMainGlobal" } } )
		{
			Panel_MainGlobal main = Lobby();
			Character character = CharacterManager.GetCharacter();
			float pressed = Time.time;
			main.SendMessage( start[ 0 ] );
			Assert.Equal( eAnimation.SHOT_DRIVE, character.GetCurrentAnimation() );
			Assert.Equal( "BUTTON_GAMESTART", LastSound() );
			// Presses repeated during the swing must not restart it. Both timings below are
			// measured from the first press and would fail if they did.
			main.OnBtn_StageStart();
			main.OnBtn_PvpStart();
			Assert.True( Engine.RunUntil( () => LastSound() == "BUTTON_GAMESTART_SWING", 2f ) );
			Assert.InRange( Time.time - pressed, 0.65f, 0.8f );
			Assert.True( Engine.RunUntil( () => Application.loadedLevelName == start[ 1 ], 10f ) );
			Assert.InRange( Time.time - pressed, 2.5f, 4f );
		}

		foreach ( var button in new[] { new[] { "OnBtn_MyInfo", "Scene_ProfileInfo" }, new[] { "OnBtn_Shop", "Scene_ShopGlobal" }, new[] { "OnBtn_Locker", "Scene_LockerRoom" } } )
		{
			Lobby().SendMessage( button[ 0 ] );
			Assert.True( Engine.RunUntil( () => Application.loadedLevelName == button[ 1 ], 10f ) );
		}

		Panel_MainGlobal lobby = Lobby();
		// The daily gift button needs attendance data to open its panel.
		CommonDataCenter.m_SocialAttendance = new SC_SocialAttendance { accruedCnt = 1 };
		foreach ( var button in new[] { new[] { "OnBtn_Mission", "Main_Achievement" }, new[] { "OnBtn_Mail", "Panel_MailBox" }, new[] { "OnBtn_Friend", "Popup_FriendsInfo" },
			new[] { "OnBtn_Setting", "Panel_MainSetting" }, new[] { "OnBtn_Event", "Panel_EventList" }, new[] { "OnBtn_DailyGift", "Panel_AttendanceReward" } } )
		{
			Assert.False( Shown( button[ 1 ] ) );
			lobby.SendMessage( button[ 0 ] );
			Assert.True( Shown( button[ 1 ] ) );
		}
	}

	[Fact]
	public void TheCharacterPlaysAnIdleWithAFaceAndAVoiceEveryFiveSecondsAndOnATap()
	{
		// A fixed seed fixes which idle the taps land on.
		UnityEngine.Random.seed = 3;
		Panel_MainGlobal main = Lobby();
		Character character = CharacterManager.GetCharacter();
		AudioSource effect = SoundManager.Instance.m_Effect;
		Assert.True( Engine.RunUntil( () => effect.lastOneShot != null && effect.lastOneShot.name == "Voice_2_MAIN", 6f ) );
		// The first idle voice comes after five seconds, before any tap.
		Assert.InRange( Time.time, 5f, 6f );

		// Taps go on, up to 20, until the random pick leaves LOBBY_IDLE_1. Each tap must play the
		// voice even when the idle is unchanged.
		for ( int tap = 0; tap < 20 && character.GetCurrentAnimation() == eAnimation.LOBBY_IDLE_1; tap++ )
		{
			// A dummy clip goes first so the assert below proves that this tap played the voice.
			effect.PlayOneShot( new AudioClip { name = "none" } );
			main.OnBtn_Character();
			Engine.Step();
			Assert.Equal( "Voice_2_MAIN", effect.lastOneShot.name );
		}
		eAnimation idle = character.GetCurrentAnimation();
		Assert.Contains( idle, new[] { eAnimation.LOBBY_IDLE_2, eAnimation.LOBBY_IDLE_3, eAnimation.LOBBY_IDLE_4 } );
		Assert.Equal( FaceMaker.Face.SMILE, character.face.currentFace );

		// After the clip it goes back to the first idle with the normal face.
		float length = character.GetAnimationLength();
		// Just before the clip ends the chosen idle still plays; 0.2 seconds later it is back to
		// the first one.
		Engine.RunFor( length - 0.1f );
		Assert.Equal( idle, character.GetCurrentAnimation() );
		Engine.RunFor( 0.2f );
		Assert.Equal( eAnimation.LOBBY_IDLE_1, character.GetCurrentAnimation() );
		Assert.Equal( FaceMaker.Face.NORMAL, character.face.currentFace );
	}

	[Fact]
	public void TheStoreReviewIsAskedOnlyWhenItsConditionsHoldAndEachAnswerIsKept()
	{
		const string CANCELLED = "Cancelled_Review_DateTime";
		// Two games played is below what asking for a review needs; three is enough.
		CommonDataCenter.m_playGameCount = 2;
		Lobby();
		Assert.False( NMUiView.isShowing );

		CommonDataCenter.m_playGameCount = 3;
		Lobby();
		Assert.True( NMUiView.isShowing );
		NMUiView.Answer( NMUiViewState.CLOSED );
		// Relaunching and rebuilding the kept objects shows the cancel time was stored, not only
		// held in memory.
		Relaunch();
		Scenes.BuildKeptObjects();
		string cancelled = DataManager.GetData_String( CANCELLED );
		// The cancel time is stored as the string of DateTime.ToBinary and must be within a minute
		// of now.
		Assert.InRange( ( DateTime.Now - DateTime.FromBinary( Convert.ToInt64( cancelled ) ) ).TotalSeconds, 0, 60 );
		Engine.RegisterScene( "Scene_MainGlobal", () => Scenes.BuildLobby() );
		Lobby();
		Assert.False( NMUiView.isShowing );

		// A day after the cancel it is asked again; a reward asks the billing server, which finds nothing paid.
		DataManager.PutData_String( CANCELLED, DateTime.Now.AddHours( -25 ).ToBinary().ToString() );
		Lobby();
		NMUiView.Answer( NMUiViewState.REWARDED );
		Assert.True( IAPManager.Instance.isCheckingRemainReward );
		Assert.True( Engine.RunUntil( () => !IAPManager.Instance.isCheckingRemainReward, 5f ) );

		Lobby();
		NMUiView.Answer( NMUiViewState.OPENED );
		Assert.True( CommonDataCenter.m_alreadyDidReview );
		Assert.Equal( 1, DataManager.GetData_Byte( "Already_Write_Review", 0 ) );
		Lobby();
		Assert.False( NMUiView.isShowing );

		// Not while the build is in the store's review, nor when the server turns it off.
		CommonDataCenter.m_alreadyDidReview = false;
		GameServerInfo.CurrentUpdateState = eClientUpdateState.INREVIEW;
		Lobby();
		Assert.False( NMUiView.isShowing );
		GameServerInfo.CurrentUpdateState = eClientUpdateState.NORMAL;
		GameServerInfo.serverInfo.useReview = false;
		Lobby();
		Assert.False( NMUiView.isShowing );
	}

	[Fact]
	public void GooglePlayOpensItsMenuAchievementsAndLeaderboardsOnceSignedIn()
	{
		// An empty device account makes authentication fail, so the achievements button shows
		// nothing.
		GooglePlayGames.PlayGamesPlatform.deviceAccount = string.Empty;
		GooglePlayManager.Instance.Authenticate( ok => { } );
		Panel_MainGlobal main = Lobby();
		main.OnBtn_GameCenter2();
		Assert.Null( GooglePlayGames.PlayGamesPlatform.Instance.shownUI );

		GooglePlayGames.PlayGamesPlatform.deviceAccount = "golfer@example";
		GooglePlayManager.Instance.Authenticate( ok => Assert.True( ok ) );
		// The first press plays the opening animation and the second the closing one.
		main.OnBtn_GameCenter1();
		Assert.True( main.Ani_Main.IsPlaying( "Ani_OpenGameCenter" ) );
		main.OnBtn_GameCenter1();
		Assert.True( main.Ani_Main.IsPlaying( "Ani_CloseGameCenter" ) );
		main.OnBtn_GameCenter2();
		Assert.Equal( "achievements", GooglePlayGames.PlayGamesPlatform.Instance.shownUI );
		main.OnBtn_GameCenter3();
		Assert.Equal( "leaderboards", GooglePlayGames.PlayGamesPlatform.Instance.shownUI );
		Assert.Equal( 1500, GooglePlayGames.PlayGamesPlatform.Instance.scores[ golfg.GPGSIDs.leaderboard_prizemoney ] );
	}

	[Fact]
	public void OnAndroidTheGooglePlayButtonLinksGooglePlayAndOneLinkedToAnotherAccountLeadsToTheLoginScene()
	{
		Application.platform = RuntimePlatform.Android;
		NMSession session = NMSession.GetInstance();
		GooglePlayGames.PlayGamesPlatform.deviceAccount = "golfer@example";
		Panel_MainGlobal main = Lobby();
		main.OnBtn_GameCenter1();
		Assert.True( AppManager.Instance.IsSignedGooglePlay );
		Assert.Contains( NMChannel.GooglePlus, session.connectedChannels );
		Assert.Equal( Localization.Get( "LOGIN_MSG_SUCCESS_CHANNEL_CHANGE_NO_RESTART" ), TopPopup<Popup1>().contentLabel.text );

		// Signing out, then in again with the channel owned by another player, makes the press
		// offer a switch instead of a link.
		GooglePlayGames.PlayGamesPlatform.deviceAccount = string.Empty;
		GooglePlayManager.Instance.Authenticate( ok => { } );
		GooglePlayGames.PlayGamesPlatform.deviceAccount = "golfer@example";
		session.connectedChannels.Clear();
		session.channelOwners[ NMChannel.GooglePlus ] = "another-player";
		main.OnBtn_GameCenter1();
		Engine.Step();
		Popup_SelectChannelOption option = UnityEngine.Object.FindObjectOfType<Popup_SelectChannelOption>();
		Assert.Contains( "another-player", option.contentLabel.text );
		Assert.True( CommonDataCenter.isChangedChannel );
		option.OnButton_Left();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_Login", 5f ) );
		Assert.False( CommonDataCenter.isChangedChannel );
	}

	[Fact]
	public void TheChatPanelSendsAndShowsTheLinesOfItsChannelBesideTheTickerAndTheChatButtonLightsOpensOrSaysChatIsOff()
	{
		PacketManager pm = PacketManager.Instance;
		Server.Chat.Users[ pm.accessToken ] = new GameServer.ChatUser { Nick = "Golfer", Key = pm.asy, Compress = pm.compressCD };
		Server.Chat.Users[ 7 ] = new GameServer.ChatUser { Nick = "Rival", Key = "rival-key" };
		UseChatServers( Server.Chat.Endpoint );
		Panel_MainGlobal main = Lobby();
		ChatConnector.Instance.ConnectToRandomServer();
		Assert.True( Pump( () => ChatConnector.Instance.m_Initialized, 5 ) );
		Panel_LobbyChat chat = PanelManager.GetPanel( "Main_LobbyChat" ).GetComponent<Panel_LobbyChat>();
		var rival = new ChatPeer( Server.Chat.Endpoint, 7 );
		// Reads the next broadcast the rival gets. The rival also hears its own lines, so each
		// send of the rival's is followed by a read to drain it.
		Func<string> rivalHears = () => rival.Read<SC_BroadcastChatNotiAll>( rival.Wait( ChatPacket.SUB.SC_BroadcastChatNotiAll ) ).m_Message;

		// The rival's line, with the panel closed: it shows in the panel and the ticker, and the chat button's notice lights.
		rival.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "hi Golfer" } );
		rivalHears();
		Assert.True( Pump( () => chat.m_ChatList.Count == 1, 5 ) );
		Assert.Equal( new KeyValuePair<eChatMsgType, string>( eChatMsgType.OTHER_USER, "Rival : hi Golfer" ), chat.m_ChatList[ 0 ] );
		Assert.Equal( "Rival : hi [deb887]Golfer[-]", main.Label_Chat.text );
		Assert.True( main.chatNotiEffect.enabled );

		// Open, the notice goes out; two lines typed in the panel reach the rival, and come back as the player's own.
		main.OnBtn_Chat();
		Assert.True( Shown( "Main_LobbyChat" ) );
		Assert.False( main.chatNotiEffect.enabled );
		foreach ( string line in new[] { "hello", "how are you" } )
		{
			chat.chatInput.value = line;
			chat.OnBtn_Send();
			Assert.Equal( string.Empty, chat.chatInput.value );
			// The broadcast carries the sender's line between tab-separated fields.
			Assert.StartsWith( "[CHAT]\tGolfer : " + line + "\t", rivalHears() );
		}
		Assert.True( Pump( () => chat.m_ChatList.Count == 3, 5 ) );
		Assert.Equal( new KeyValuePair<eChatMsgType, string>( eChatMsgType.SELF, "Golfer : how are you" ), chat.m_ChatList[ 2 ] );
		Assert.Equal( "[b4d6f6]Golfer[-] : how are you", main.Label_Chat.text );
		Assert.False( main.chatNotiEffect.enabled );

		// In channel 7 the player hears that channel alone, and keeps it for a reconnect.
		chat.channelInput.value = "7";
		chat.OnBtn_Channel();
		Assert.True( Pump( () => ChatConnector.Instance.m_RecentlyChannelID == 7, 5 ) );
		// The rival is still in channel 1. The player, now in 7, must not get this line, so the
		// count only reaches 4 with "now in 7".
		rival.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "still in 1" } );
		rivalHears();
		rival.Send( ChatPacket.SUB.CS_EnterChannelReq, new CS_EnterChannelReq { m_ChannelID = 7 } );
		Assert.NotNull( rival.Wait( ChatPacket.SUB.SC_EnterChannelRes ) );
		rival.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "now in 7" } );
		Assert.True( Pump( () => chat.m_ChatList.Count == 4, 5 ) );
		Assert.Equal( "Rival : now in 7", chat.m_ChatList[ 3 ].Value );

		Server.Chat.AnnounceAll( "Maintenance at noon" );
		Assert.True( Pump( () => chat.m_ChatList.Count == 5, 5 ) );
		Assert.Equal( new KeyValuePair<eChatMsgType, string>( eChatMsgType.SYSTEM, "Maintenance at noon" ), chat.m_ChatList[ 4 ] );
		Assert.Equal( "[dc143c]Maintenance at noon[-]", main.Label_Chat.text );

		// Chat is turned off here and the connector and server info are restored at the end, since
		// this state is shared.
		GameServerInfo.serverInfo.chatAvailable = false;
		PanelManager.ShowPanel( "Main_LobbyChat", false );
		main.OnBtn_Chat();
		Assert.False( Shown( "Main_LobbyChat" ) );
		Assert.Equal( Localization.Get( "MAIN_CHATTING_AVAILABLE_FAILED" ), TopPopup<Popup1>().contentLabel.text );
		ChatConnector.Instance.Reset();
		GameServerInfo.Load();
	}
}
