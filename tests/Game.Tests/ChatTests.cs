using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using ChatServer;
using GameServer;
using LitJson;
using NetLib;
using PVPNetwork;
using UnityEngine;
using Xunit;

public class ChatTests : EngineTest
{
	const long ALICE = 1001, BOB = 2002;
	readonly Server server = new Server();
	readonly List<Packet> received = new List<Packet>();
	int disconnects;

	public ChatTests()
	{
		server.Start();
		server.Chat.Users[ ALICE ] = new ChatUser { Nick = "Alice", Key = "alice-key", Compress = true };
		server.Chat.Users[ BOB ] = new ChatUser { Nick = "Bob", Key = "bob-key" };
		GameServerInfo.Load();
		UseChatServers( server.Chat.Endpoint );
		// What the login hands on: the session of Alice.
		PacketManager.Instance.accessToken = ALICE;
		PacketManager.Instance.asy = "alice-key";
		PacketManager.Instance.compressCD = true;
		CommonDataCenter.m_userInfo = new Shared.UserInfo { gameNick = "Alice" };
		CommonDataCenter.m_LangCd = "en";
		ChatConnector.AddProcessCallBack( p => received.Add( p ) );
		ChatConnector.AddDisconnectCallBack( () => disconnects++ );
	}

	public override void Dispose()
	{
		ChatConnector.Instance.Reset();
		server.Dispose();
		base.Dispose();
	}

	static void UseChatServers( params string[] endpoints )
	{
		GameServerInfo.OverwriteChatEndpointList( GameServerInfo.GetServiceZone(), endpoints.Select( e => new Shared.ConnectedServerInfo { ip = e.Split( ':' )[ 0 ], port = int.Parse( e.Split( ':' )[ 1 ] ) } ).ToList() );
		GameServerInfo.IsDirtyChatServer( true );
	}

	/// <summary>Runs frames until the condition holds, giving the socket threads real time; false after 5 s.</summary>
	static bool Pump( Func<bool> condition )
	{
		var watch = Stopwatch.StartNew();
		while ( !condition() )
		{
			if ( watch.Elapsed.TotalSeconds > 5 ) return false;
			Engine.Step();
			System.Threading.Thread.Sleep( 1 );
		}
		return true;
	}

	static ChatConnector Login()
	{
		ChatConnector chat = ChatConnector.Instance;
		chat.ConnectToRandomServer();
		Assert.True( Pump( () => chat.m_Initialized ) );
		return chat;
	}

	List<T> Received<T>( ChatPacket.SUB sub )
	{
		return received.Where( p => p.m_SUB == (int)sub ).Select( p => JsonMapper.ToPacketObject<T>( p.m_Message, "alice-key", true, false ) ).ToList();
	}

	/// <summary>Bob on a second link, through the game's ChatClient and NetLib.</summary>
	class Bob
	{
		public readonly ChatClient client = new ChatClient();
		public readonly List<Packet> packets = new List<Packet>();

		public Bob( string endpoint, long token = BOB )
		{
			var socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
			socket.Connect( "127.0.0.1", int.Parse( endpoint.Split( ':' )[ 1 ] ) );
			client.SetConnection( new Connection( socket, client, null, null ) );
			client.Listen();
			Send( ChatPacket.SUB.CS_AuthentificationReq, new CS_AuthentificationReq { m_AccessToken = token, m_LangCode = "en" } );
			Assert.NotNull( Wait( ChatPacket.SUB.SC_AuthentificationRes ) );
		}

		public void Send( ChatPacket.SUB sub, object packet ) { client.SendPacket( sub, packet, false, false ); }

		public Packet Wait( ChatPacket.SUB sub )
		{
			Packet found = null;
			Pump( () =>
			{
				for ( Packet p = client.GetPacketFromQueue(); p != null; p = client.GetPacketFromQueue() ) packets.Add( p );
				found = packets.FirstOrDefault( p => p.m_SUB == (int)sub );
				if ( found != null ) packets.Remove( found );
				return found != null;
			} );
			return found;
		}

		public T Read<T>( Packet p ) { return JsonMapper.ToPacketObject<T>( p.m_Message, "bob-key", false, false ); }
	}

	[Fact]
	public void ConnectLogsInAndARefusedServerIsDroppedForAnother()
	{
		// A full server answers the login with a refusal; it is taken off the list and the other is used.
		using ( var full = new ChatService( 0, 0 ) )
		{
			full.Users[ ALICE ] = server.Chat.Users[ ALICE ];
			UseChatServers( full.Endpoint, server.Chat.Endpoint );
			GameServerInfo.serverInfo.useRecommendChat = true;
			GameServerInfo.RecommendChatServer = full.Endpoint;

			ChatConnector chat = Login();
			Assert.Equal( server.Chat.Endpoint, chat.m_ServerID );
			Assert.Equal( new[] { server.Chat.Endpoint }, GameServerInfo.GetChatServerList( GameServerInfo.GetServiceZone() ) );
			Assert.False( GameServerInfo.serverInfo.useRecommendChat );
			Assert.Equal( 1, chat.m_RecentlyChannelID );
			Assert.True( ChatConnector.isConnected );
		}

		// With no server left, a refused connection turns chat off.
		ChatConnector.Instance.Disconnect();
		Engine.Step();
		UseChatServers();
		string closed = "127.0.0.1:" + Server.FreePort();
		GameServerInfo.RecommendChatServer = closed;
		ChatConnector.Instance.ConnectToAnotherServer( "127.0.0.1", int.Parse( closed.Split( ':' )[ 1 ] ), -1 );
		Assert.False( ChatConnector.Instance.IsAlive );
		Assert.Equal( string.Empty, GameServerInfo.RecommendChatServer );
		Assert.False( GameServerInfo.serverInfo.chatAvailable );
	}

	[Fact]
	public void MainChatReachesEveryClientOfTheChannel()
	{
		ChatConnector chat = Login();
		var bob = new Bob( server.Chat.Endpoint );

		chat.SendMainChat( "hello from Alice" );
		SC_BroadcastChatNotiAll atBob = bob.Read<SC_BroadcastChatNotiAll>( bob.Wait( ChatPacket.SUB.SC_BroadcastChatNotiAll ) );
		Assert.Equal( "Alice", atBob.m_Nickname );
		Assert.StartsWith( "[CHAT]\tAlice : hello from Alice\t", atBob.m_Message );

		bob.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "hi Alice" } );
		Assert.True( Pump( () => Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll ).Count == 2 ) );
		Assert.Equal( new[] { "Alice", "Bob" }, Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll ).Select( b => b.m_Nickname ) );
	}

	[Fact]
	public void AfterEnteringAChannelBroadcastsComeFromItOnly()
	{
		ChatConnector chat = Login();
		var bob = new Bob( server.Chat.Endpoint );

		chat.SendCS_EnterChannel( 7 );
		Assert.True( Pump( () => Received<SC_EnterChannelRes>( ChatPacket.SUB.SC_EnterChannelRes ).Any( r => r.m_ChannelID == 7 ) ) );

		bob.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "in channel 1" } );
		Assert.NotNull( bob.Wait( ChatPacket.SUB.SC_BroadcastChatNotiAll ) );
		chat.SendMainChat( "in channel 7" );
		Assert.True( Pump( () => Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll ).Count == 1 ) );
		Assert.Equal( "Alice", Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll )[ 0 ].m_Nickname );

		bob.Send( ChatPacket.SUB.CS_EnterChannelReq, new CS_EnterChannelReq { m_ChannelID = 7 } );
		Assert.NotNull( bob.Wait( ChatPacket.SUB.SC_EnterChannelRes ) );
		bob.Send( ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "now in 7" } );
		Assert.True( Pump( () => Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll ).Count == 2 ) );
		Assert.Contains( "now in 7", Received<SC_BroadcastChatNotiAll>( ChatPacket.SUB.SC_BroadcastChatNotiAll )[ 1 ].m_Message );
	}

	[Fact]
	public void KeepAliveTakesTheServerListAndSilenceDropsTheLink()
	{
		UseChatServers( server.Chat.Endpoint, "127.0.0.1:1" );
		GameServerInfo.RecommendChatServer = server.Chat.Endpoint;
		ChatConnector chat = Login();
		Engine.RunFor( 19.5f );
		Assert.Empty( Received<SC_KeepAliveRes>( ChatPacket.SUB.SC_KeepAliveRes ) );
		Assert.True( Pump( () => Received<SC_KeepAliveRes>( ChatPacket.SUB.SC_KeepAliveRes ).Count > 0 ) );
		Assert.Equal( new[] { server.Chat.Endpoint }, GameServerInfo.GetChatServerList( GameServerInfo.GetServiceZone() ) );
		Assert.True( chat.IsAlive );

		// A server that logs in and then stays silent: at 40 s the link is dropped.
		var links = new List<Peer>();
		using ( var silent = new SocketServer() )
		{
			silent.OnPacket = ( peer, sub, message ) =>
			{
				if ( sub != (int)ChatPacket.SUB.CS_AuthentificationReq ) return;
				lock ( links ) links.Add( peer );
				peer.Send( (int)ChatPacket.SUB.SC_AuthentificationRes, JsonMapper.ToPacketJson( new SC_AuthentificationRes { m_ErrorCode = eChatErrorCode.ERR_NONE }, "alice-key", true, false ) );
			};
			chat.ConnectToAnotherServer( "127.0.0.1", silent.Port, -1 );
			Assert.True( Pump( () => chat.m_Initialized ) );
			float loggedIn = Time.time;
			Assert.True( Pump( () => !links[ 0 ].Socket.Connected || silent.Peers.Length == 0 || links.Count > 1 ) );
			Assert.InRange( Time.time - loggedIn, 39.9f, 41f );
		}
	}
}
