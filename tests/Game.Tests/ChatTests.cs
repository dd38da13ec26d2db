using System.Collections.Generic;
using System.Linq;
using ChatServer;
using GameServer;
using LitJson;
using NetLib;
using UnityEngine;
using Xunit;

public class ChatTests : ServerTest
{
	const long BOB = 2002;
	readonly List<Packet> received = new List<Packet>();
	/// <summary>
	/// Counted by the disconnect callback; the tests expect exact counts, so each drop must fire it
	/// once.
	/// </summary>
	int disconnects;

	public ChatTests()
	{
		Login();
		CommonDataCenter.m_userInfo = new Shared.UserInfo { gameNick = Server.Player.gameNick };
		Server.Chat.Users[ BOB ] = new ChatUser { Nick = "Bob", Key = "bob-key" };
		UseChatServers( Server.Chat.Endpoint );
		// The callbacks go on the shared connector, so they outlive this test unless the connector
		// is reset.
		ChatConnector.AddProcessCallBack( p => received.Add( p ) );
		ChatConnector.AddDisconnectCallBack( () => disconnects++ );
	}

	public override void Dispose()
	{
		// Reset drops the link and the registered callbacks; without it the next test's connector
		// would still feed this test's list.
		ChatConnector.Instance.Reset();
		base.Dispose();
	}

	/// <summary>
	/// Connects to a server from the list set by UseChatServers, and fails the test unless the
	/// login completes within the pump's limit of 5.
	/// </summary>
	static ChatConnector LogIn()
	{
		ChatConnector chat = ChatConnector.Instance;
		chat.ConnectToRandomServer();
		Assert.True( Pump( () => chat.m_Initialized, 5 ) );
		return chat;
	}

	/// <summary>
	/// Only packets of the given sub type, decoded with the packet manager's own settings.
	/// </summary>
	List<T> Received<T>( ChatPacket.SUB sub )
	{
		return received.Where( p => p.m_SUB == (int)sub ).Select( p => JsonMapper.ToPacketObject<T>( p.m_Message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false ) ).ToList();
	}

	[Fact]
	public void ConnectLogsInAndARefusedServerIsDroppedForAnother()
	{
		// A full server answers the login with a refusal; it is taken off the list and the other is used.
		using ( var full = new ChatService( 0, 0 ) )
		{
			// The full server gets the player's entry, so its answer is the capacity refusal
			// rather than an unknown key.
			full.Users[ PacketManager.Instance.accessToken ] = Server.Chat.Users[ PacketManager.Instance.accessToken ];
			UseChatServers( full.Endpoint, Server.Chat.Endpoint );
			// Recommended first, so the refusal happens before the good server is tried.
			GameServerInfo.RecommendChatServer = full.Endpoint;

			ChatConnector chat = LogIn();
			Assert.Equal( Server.Chat.Endpoint, chat.m_ServerID );
			Assert.Equal( new[] { Server.Chat.Endpoint }, GameServerInfo.GetChatServerList( GameServerInfo.GetServiceZone() ) );
			Assert.False( GameServerInfo.serverInfo.useRecommendChat );
			// A random connect puts the player on channel 1.
			Assert.Equal( 1, chat.m_RecentlyChannelID );
			Assert.True( ChatConnector.isConnected );

			// The full server alone: once it is dropped, none is left to try.
			chat.Disconnect();
			// One frame lets the disconnect be handled before the list changes.
			Engine.Step();
			UseChatServers( full.Endpoint );
			chat.ConnectToRandomServer();
			Assert.True( Pump( () => GameServerInfo.GetChatServerList( GameServerInfo.GetServiceZone() ).Length == 0, 5 ) );
			Assert.False( chat.IsAlive );
		}

		// With none left, a refused connection turns chat off.
		int closed = Server.FreePort();
		GameServerInfo.RecommendChatServer = "127.0.0.1:" + closed;
		ChatConnector.Instance.ConnectToAnotherServer( "127.0.0.1", closed, -1 );
		// Checked at once: the refused connect is handled inside ConnectToAnotherServer.
		Assert.False( ChatConnector.Instance.IsAlive );
		Assert.Equal( string.Empty, GameServerInfo.RecommendChatServer );
		Assert.False( GameServerInfo.serverInfo.chatAvailable );
	}

	[Fact]
	public void KeepAliveTakesTheServerListAndSilenceDropsTheLink()
	{
		// Nothing listens on port 1; the list asserted below shows the keep-alive answer has
		// replaced it.
		UseChatServers( Server.Chat.Endpoint, "127.0.0.1:1" );
		GameServerInfo.RecommendChatServer = Server.Chat.Endpoint;
		ChatConnector chat = LogIn();
		Engine.RunFor( 19.5f );
		// No keep-alive answer before 19.5 s, one shortly after: the first keep-alive goes out at
		// about 20 s.
		Assert.Empty( Received<SC_KeepAliveRes>( ChatPacket.SUB.SC_KeepAliveRes ) );
		Assert.True( Pump( () => Received<SC_KeepAliveRes>( ChatPacket.SUB.SC_KeepAliveRes ).Count > 0, 5 ) );
		Assert.Equal( new[] { Server.Chat.Endpoint }, GameServerInfo.GetChatServerList( GameServerInfo.GetServiceZone() ) );
		Assert.True( chat.IsAlive );

		// A server that logs in and then stays silent: at 40 s the link is quit.
		var links = new List<Peer>();
		var closed = new List<Peer>();
		using ( var silent = new SocketServer() )
		{
			silent.OnClose = peer => { lock ( closed ) closed.Add( peer ); };
			silent.OnPacket = ( peer, sub, message ) =>
			{
				if ( sub != (int)ChatPacket.SUB.CS_AuthentificationReq ) return;
				lock ( links ) links.Add( peer );
				peer.Send( (int)ChatPacket.SUB.SC_AuthentificationRes, JsonMapper.ToPacketJson( new SC_AuthentificationRes { m_ErrorCode = eChatErrorCode.ERR_NONE }, "", false, false ) );
			};
			chat.ConnectToAnotherServer( "127.0.0.1", silent.Port, -1 );
			Assert.True( Pump( () => chat.m_Initialized, 5 ) );
			float loggedIn = Time.time;
			Engine.RunFor( 39.5f );
			Assert.Single( links );
			// Dropped at 40 s, and the disconnect callbacks run.
			Assert.True( Pump( () => disconnects == 1, 5 ) );
			Assert.InRange( Time.time - loggedIn, 39.9f, 40.5f );
			Assert.True( Pump( () => closed.Contains( links[ 0 ] ), 5 ) );
			Assert.False( ChatConnector.isConnected );
			// Ten more frames and still one link: a link dropped for silence is not taken up
			// again.
			Engine.Step( 10 );
			Assert.Single( links );
		}
	}

	[Fact]
	public void UserNotificationsReachTheOthersNoticesAndDuplicateLoginsShowTheirPopups()
	{
		ChatConnector chat = LogIn();
		var bob = new ChatPeer( Server.Chat.Endpoint, BOB );

		chat.SendCS_UserNotify_Item( Shared.eNotifyType.ITEM_GAIN_REWARD, Shared.eClothesGrade.S_GRADE, "ITEM_NAME", 0, string.Empty, 0, 0, 9999 );
		UserNotifyClass notify = bob.Read<SC_UserNotifyBroadCast>( bob.Wait( ChatPacket.SUB.SC_UserNotifyBroadCast ) ).userNotify;
		Assert.Equal( "Golfer", notify.userName );
		Assert.Equal( Shared.eNotifyType.ITEM_GAIN_REWARD, notify.notifyType );
		Assert.Equal( "ITEM_NAME", notify.itemNameKey );
		// Grades below 41 are not announced.
		chat.SendCS_UserNotify_PvpGradeUp( 40 );
		// Sent right after 40 so the next broadcast the second user reads can only be this one.
		chat.SendCS_UserNotify_PvpGradeUp( 41 );
		notify = bob.Read<SC_UserNotifyBroadCast>( bob.Wait( ChatPacket.SUB.SC_UserNotifyBroadCast ) ).userNotify;
		Assert.Equal( Shared.eNotifyType.PVP_GRADE_UP, notify.notifyType );
		Assert.Equal( 41, notify.pvpGradeKey );
		// The sender gets none of its own: the chat it sends next is the first broadcast it reads.
		chat.SendMainChat( "after the notices" );
		Assert.True( Pump( () => Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll ).Count == 1, 5 ) );
		Assert.DoesNotContain( received, p => p.m_SUB == (int)ChatPacket.SUB.SC_UserNotifyBroadCast );

		Server.Chat.NotifyAll( "Maintenance at noon" );
		Popup_InGameNotify notice = null;
		Assert.True( Pump( () => ( notice = UnityEngine.Object.FindObjectOfType<Popup_InGameNotify>() ) != null, 5 ) );
		Assert.Equal( "Maintenance at noon", notice.contentLabel.text );

		// The same account logs in on another link.
		new ChatPeer( Server.Chat.Endpoint, PacketManager.Instance.accessToken );
		Popup1 popup = null;
		Assert.True( Pump( () => ( popup = UnityEngine.Object.FindObjectOfType<Popup1>() ) != null, 5 ) );
		Assert.Equal( Localization.Get( "POPUP1_43" ), popup.contentLabel.text );
		Assert.False( GameServerInfo.serverInfo.chatAvailable );
		Assert.False( GameServerInfo.serverInfo.pvpAvailable );
		popup.OnButton_Confirm();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_Login", 10f ) );
	}

	[Fact]
	public void QuitResetAndDisconnectCloseTheLinkAndReconnectingLogsInAgain()
	{
		using ( var other = new ChatService() )
		{
			// The second server needs the player's entry to accept the login.
			other.Users[ PacketManager.Instance.accessToken ] = Server.Chat.Users[ PacketManager.Instance.accessToken ];
			ChatConnector chat = LogIn();

			chat.Quit();
			Engine.Step();
			Assert.False( ChatConnector.isConnected );
			Assert.False( chat.m_Initialized );
			// Quit runs the disconnect callbacks, once.
			Assert.Equal( 1, disconnects );
			Assert.True( Pump( () => Server.Chat.UserCount == 0, 5 ) );
			// Ten frames without a reconnect: a quit link stays down.
			Engine.Step( 10 );
			Assert.False( chat.IsAlive );

			string[] endpoint = other.Endpoint.Split( ':' );
			// Channel 3 is kept and reused by ReconnectRecentlyServer below.
			chat.ConnectToAnotherServer( endpoint[ 0 ], int.Parse( endpoint[ 1 ] ), 3 );
			Assert.True( Pump( () => chat.m_Initialized, 5 ) );
			Assert.Equal( 3, chat.m_RecentlyChannelID );
			Assert.Equal( other.Endpoint, chat.m_ServerID );

			// Dropped on purpose, then taken up again on the same server and channel.
			chat.Disconnect();
			Assert.False( chat.IsAlive );
			chat.ReconnectRecentlyServer();
			Assert.True( Pump( () => chat.m_Initialized, 5 ) );
			Assert.Equal( 3, chat.m_RecentlyChannelID );
			// One user, not two: the reconnect replaced the link on the server.
			Assert.Equal( 1, other.UserCount );

			chat.Reset();
			// Cleared here, so anything in it after the next login would come through the old
			// callback.
			received.Clear();
			Assert.Null( chat.m_ChatClient );
			Assert.False( ChatConnector.isConnected );
			Assert.True( Pump( () => other.UserCount == 0, 5 ) );
			// The callbacks went with the reset.
			var fresh = new List<Packet>();
			ChatConnector.AddProcessCallBack( p => fresh.Add( p ) );
			LogIn().SendMainChat( "after the reset" );
			Assert.True( Pump( () => fresh.Any( p => p.m_SUB == (int)ChatPacket.SUB.SC_BroadcastChatNotiAll ), 5 ) );
			Assert.Empty( received );
		}
	}
}
