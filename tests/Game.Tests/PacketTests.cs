using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using ChatServer;
using JALMETEC_PACKET;
using LitJson;
using NetLib;
using PVPNetwork;
using PVPServer;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A test with the servers stand-in on a free port, the settings pointed at it, and the kept objects of Scene_Login.</summary>
public abstract class ServerTest : EngineTest
{
	protected readonly GameServer.Server Server = new GameServer.Server();

	/// <summary>
	/// The servers start first, because their addresses are known only once they run, and the
	/// settings file is rewritten with them.
	/// </summary>
	protected ServerTest()
	{
		Server.Start();
		EditSettings( "http://127.0.0.1:8080/", Server.ServerAddress, "127.0.0.1:8081", Server.Chat.Endpoint, "127.0.0.1:8082", Server.Pvp.Endpoint );
		NMSession.GetInstance().playerID = Server.Player.playerID;
		Scenes.BuildKeptObjects();
		SceneChanger.instance.Initialize();
	}

	/// <summary>
	/// The variable is cleared so the next test reads the shipped settings again, not this test's
	/// edited copy.
	/// </summary>
	public override void Dispose()
	{
		Server.Dispose();
		Environment.SetEnvironmentVariable( "GAME_SERVER_INFO", null );
		base.Dispose();
	}

	/// <summary>The game's settings file, the shipped one with each text of the pairs replaced by the next, read again at each login's start.</summary>
	protected void EditSettings( params string[] pairs )
	{
		// If an earlier call in this test set the variable, the edited copy is read, so a second
		// call edits on top of the first.
		string path = Environment.GetEnvironmentVariable( "GAME_SERVER_INFO" ) ?? System.IO.Path.Combine( AppContext.BaseDirectory, GameServerInfo.SETTINGS_FILE );
		string text = System.IO.File.ReadAllText( path );
		// i + 1 < Length: an odd last entry has no replacement and is ignored.
		for ( int i = 0; i + 1 < pairs.Length; i += 2 )
			text = text.Replace( pairs[ i ], pairs[ i + 1 ] );
		System.IO.Directory.CreateDirectory( DataFolder );
		path = System.IO.Path.Combine( DataFolder, "GameServerInfo.json" );
		System.IO.File.WriteAllText( path, text );
		// The variable is set before Load, so this load and every later one read the copy.
		Environment.SetEnvironmentVariable( "GAME_SERVER_INFO", path );
		GameServerInfo.Load();
	}

	/// <summary>Sends a request as the game's code does and runs frames until its reply is decoded.</summary>
	protected T Send<T>( string page, CSPacket packet, bool secure = true ) where T : class
	{
		// secure false sends plain and uncompressed, as the login must before any key exists.
		// Compression applies only when both secure and compressCD are set.
		T reply = null;
		PacketManager pm = PacketManager.Instance;
		string json = JsonMapper.ToPacketJson( packet, secure ? pm.asy : "", secure && pm.compressCD );
		pm.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + page, json, www => Decode<T>( www, r => reply = r ) );
		// If no reply is decoded within 5 s, null is returned.
		Engine.RunUntil( () => reply != null, 5f );
		return reply;
	}

	/// <summary>
	/// Waits for the download to finish before reading its text. It decodes with the key and
	/// compression the PacketManager holds at that moment.
	/// </summary>
	protected static IEnumerator Decode<T>( WWW www, System.Action<T> done )
	{
		yield return www;
		done( JsonMapper.ToPacketObject<T>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD ) );
	}

	protected SC_Login Login()
	{
		// Sent without a key, because the session key only comes in this reply.
		var login = Send<SC_Login>( PACKET_URL.LOGIN, new CS_Login { fenretoPlayerID = Server.Player.playerID }, false );
		PacketManager pm = PacketManager.Instance;
		// Later Sends encrypt and compress with what the login returned: a nonzero compressCD
		// turns compression on.
		pm.accessToken = login.accessToken;
		pm.sharedNode = login.sharedNode;
		pm.compressCD = login.compressCD != 0;
		pm.asy = login.asy;
		return login;
	}

	/// <summary>Runs frames until the condition holds, giving the socket threads and the servers real time; false after the seconds.</summary>
	protected static bool Pump( Func<bool> condition, double seconds = 10 )
	{
		// The timeout is wall-clock time, not game time, and the condition is checked before any
		// frame, so it can return true without stepping.
		var watch = Stopwatch.StartNew();
		while ( !condition() )
		{
			if ( watch.Elapsed.TotalSeconds > seconds ) return false;
			Engine.Step();
			// The 1 ms sleep lets the socket threads and the servers' threads run between frames.
			System.Threading.Thread.Sleep( 1 );
		}
		return true;
	}

	/// <summary>The game's chat server list for its zone, as the servers' list would set it.</summary>
	protected static void UseChatServers( params string[] endpoints )
	{
		// Each endpoint must be "host:port". With no colon the split has no second part and the
		// parse throws.
		GameServerInfo.OverwriteChatEndpointList( GameServerInfo.GetServiceZone(), endpoints.Select( e => new Shared.ConnectedServerInfo { ip = e.Split( ':' )[ 0 ], port = int.Parse( e.Split( ':' )[ 1 ] ) } ).ToList() );
		GameServerInfo.IsDirtyChatServer( true );
	}

	/// <summary>The game's PVP server list for its zone, as the servers' list would set it.</summary>
	protected static void UsePvpServers( params string[] endpoints )
	{
		// Only the port is taken: the host is always 127.0.0.1.
		GameServerInfo.OverwritePvpEndpointList( GameServerInfo.GetServiceZone(), endpoints.Select( e => new Shared.ConnectedServerInfo { ip = "127.0.0.1", port = int.Parse( e.Split( ':' )[ 1 ] ) } ).ToList() );
		GameServerInfo.IsDirtyPVPServer( true );
	}

	/// <summary>Another player on a second chat link, through the game's ChatClient and NetLib.</summary>
	protected class ChatPeer
	{
		public readonly ChatClient client = new ChatClient();
		public readonly List<Packet> packets = new List<Packet>();

		/// <summary>
		/// The constructor returns only after the authentication reply, so a built peer is signed
		/// in to chat.
		/// </summary>
		public ChatPeer( string endpoint, long token )
		{
			var socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
			socket.Connect( "127.0.0.1", int.Parse( endpoint.Split( ':' )[ 1 ] ) );
			client.SetConnection( new Connection( socket, client, null, null ) );
			client.Listen();
			Send( ChatPacket.SUB.CS_AuthentificationReq, new CS_AuthentificationReq { m_AccessToken = token, m_LangCode = "en" } );
			Assert.NotNull( Wait( ChatPacket.SUB.SC_AuthentificationRes ) );
		}

		/// <summary>
		/// Packets go out with both flags false.
		/// </summary>
		public void Send( ChatPacket.SUB sub, object packet ) { client.SendPacket( sub, packet, false, false ); }

		public Packet Wait( ChatPacket.SUB sub )
		{
			Packet found = null;
			Pump( () =>
			{
				// The whole queue is drained into packets each round, so packets of other kinds
				// stay kept for later Waits.
				for ( Packet p = client.GetPacketFromQueue(); p != null; p = client.GetPacketFromQueue() ) packets.Add( p );
				found = packets.FirstOrDefault( p => p.m_SUB == (int)sub );
				// Only the matched packet is removed. Duplicates of the same kind wait for the
				// next Wait.
				if ( found != null ) packets.Remove( found );
				return found != null;
			}, 5 );
			return found;
		}

		public T Read<T>( Packet p ) { return JsonMapper.ToPacketObject<T>( p.m_Message, "bob-key", false, false ); }
	}

	/// <summary>Another player on a second PVP link, through the game's PVPClient and NetLib.</summary>
	protected class PvpPeer : PacketSeqAllocator
	{
		public readonly PVPClient client = new PVPClient();
		readonly List<Packet> packets = new List<Packet>();
		readonly string key;
		long seq;

		/// <summary>Logs in as the token's session, whose key is the game's unless given.</summary>
		public PvpPeer( string endpoint, long token, string key = null )
		{
			// The default key is read once, here, so a later login does not change what this peer
			// decodes with.
			this.key = key ?? PacketManager.Instance.asy;
			var socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
			socket.Connect( "127.0.0.1", int.Parse( endpoint.Split( ':' )[ 1 ] ) );
			// The allocator is set before the link starts, so SendCS_Init already gets a sequence
			// number.
			client.SetSeqAllocator( this );
			client.SetConnection( new Connection( socket, client, null, null ) );
			client.Listen();
			client.SendCS_Init( token, 1 );
			Assert.Equal( ePVPErrorCode.NO_ERROR, Wait<SC_BattleLoginRes>( ePVPCommand.PVPCMD_LOGIN_RES ).m_ErrorCode );
		}

		/// <summary>
		/// Pre-increment: the first packet is 1, then 2, 3 and so on.
		/// </summary>
		public long GetPacketSeq() { return ++seq; }

		public T Wait<T>( ePVPCommand command )
		{
			Packet found = null;
			// Unlike ChatPeer.Wait, this asserts within Pump's default 10 s instead of returning
			// null.
			Assert.True( Pump( () =>
			{
				for ( Packet p = client.GetPacketFromQueue(); p != null; p = client.GetPacketFromQueue() ) packets.Add( p );
				found = packets.FirstOrDefault( p => p.m_SUB == (int)command );
				// Removing null when nothing matched leaves the list as it is.
				packets.Remove( found );
				return found != null;
			} ) );
			// Decodes with the peer's key but the game's compression flag.
			return JsonMapper.ToPacketObject<T>( found.m_Message, key, PacketManager.Instance.compressCD, false );
		}
	}
}

public class PacketTests : ServerTest
{
	[Fact]
	public void RequestsReachTheServerAndRepliesComeBackDecodedInEveryEnvelope()
	{
		SC_Login login = Login();
		// The login is the first request of the session, so the client's sequence is 1.
		Assert.Equal( 1, PACKET_CONFIG.m_clientPacketSequence );
		Assert.Equal( Server.Player.asy, login.asy );
		Assert.NotEqual( 0, login.accessToken );
		Assert.True( PacketManager.Instance.compressCD );

		// Compressed and encrypted with the session key, both ways.
		var notices = Send<SC_NoticeList>( PACKET_URL.NOTICE_LIST, new CS_NoticeList() );
		Assert.Equal( 2, PACKET_CONFIG.m_clientPacketSequence );
		Assert.Equal( "Welcome to the course.", notices.notices[ 0 ].contents );
		// A packet built with a key and compression carries "e":1 in its envelope.
		Assert.Contains( "\"e\":1", JsonMapper.ToPacketJson( new CS_NoticeList(), login.asy, true ) );

		var registered = Send<SC_SetRegisteredUser>( PACKET_URL.SET_REGISTERED_USER, new CS_SetRegisteredUser { isGuest = false } );
		Assert.Equal( Shared.eErrorCode.SUCCESS, registered.error_info.error_code );
		Assert.False( Server.Player.isGuest );
		// One entry per request so far: login, notice list, then this one at index 2.
		Assert.Equal( 3, CommonDataCenter.perfHistory.Count );
		Assert.Equal( "SetRegisteredUser.aspx", CommonDataCenter.perfHistory[ 2 ].pname );

		// A new login ends the session before: its token no longer signs in to chat or PVP.
		Login();
		// The old token is gone from both the chat users and the PVP users.
		Assert.False( Server.Chat.Users.ContainsKey( login.accessToken ) || GameServer.PvpService.Users.ContainsKey( login.accessToken ) );
	}

	[Fact]
	public void EnvelopeSaysForItselfWhatApplies()
	{
		var packet = new CS_QueryPreviousUserInfo { player_id = "someone" };
		foreach ( bool compress in new[] { false, true } )
			foreach ( string key in new[] { "", "session-key" } )
			{
				string message = JsonMapper.ToPacketJson( packet, key, compress );
				// The receiver passes the opposite compression flag and still decodes, so the
				// envelope itself says whether it is compressed or encrypted.
				Assert.Equal( "someone", JsonMapper.ToPacketObject<CS_QueryPreviousUserInfo>( message, key, !compress ).player_id );
			}
		// A wrong key throws CryptographicException, and a reply that is not an envelope throws
		// too.
		Assert.Throws<System.Security.Cryptography.CryptographicException>( () => JsonMapper.ToPacketObject<SC_Login>( JsonMapper.ToPacketJson( packet, "session-key", false ), "other-key", false ) );
		Assert.ThrowsAny<System.Exception>( () => JsonMapper.ToPacketObject<SC_Login>( "<html>error</html>", "", false ) );
	}
}

public class PacketFailureTests : ServerTest
{
	[Fact]
	public void FailedRequestOffersRetriesThatResendThenGoesToLogin()
	{
		Ui.Texts( "POPUP1_1", "Lost {0}: ", "POPUP1_2", "Retry {0} ({1})" );
		// Two retry popups are offered before the request is given up.
		GameServerInfo.serverInfo.packetRetry = 2;
		int port = Server.HttpPort;
		Server.Dispose();

		SC_Login reply = null;
		// Built unsecured, like the real login.
		string json = JsonMapper.ToPacketJson( new CS_Login { fenretoPlayerID = Server.Player.playerID }, "", false );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + PACKET_URL.LOGIN, json, www => Decode<SC_Login>( www, r => reply = r ) );
		Assert.True( Engine.RunUntil( () => Object.FindObjectOfType<Popup1>() != null, 30f ) );
		Assert.Equal( "Retry 1 (P3)", TopPopup<Popup1>().contentLabel.text );
		// The first retry popup comes only after at least 25 s of game time, not as soon as the
		// request fails.
		Assert.True( Time.time >= 25f );

		TopPopup<Popup1>().OnButton_Confirm();
		// One frame so the confirm's resend is under way before waiting for the next failure.
		Engine.Step();
		Assert.True( Engine.RunUntil( () => Object.FindObjectOfType<Popup1>() != null, 30f ) );
		Assert.Equal( "Retry 2 (P3)", TopPopup<Popup1>().contentLabel.text );

		// The servers come back: the confirm resends the same request, and its reply is handled.
		using ( var again = new GameServer.Server() )
		{
			again.Start( port );
			TopPopup<Popup1>().OnButton_Confirm();
			Assert.True( Engine.RunUntil( () => reply != null, 5f ) );
			Assert.Equal( again.Player.userCode, reply.userCode );
			// Still 1: the retries resend the first request under its sequence number instead of
			// counting each resend.
			Assert.Equal( 1, PACKET_CONFIG.m_clientPacketSequence );
		}
	}

	[Fact]
	public void RetriesUsedUpLeadToTheLoginScene()
	{
		Ui.Texts( "POPUP1_1", "Lost {0}: ", "POPUP1_2", "Retry {0} ({1})" );
		GameServerInfo.serverInfo.packetRetry = 1;
		// With the network unreachable, the request fails at once, so the popup is there without
		// running frames.
		Application.internetReachability = NetworkReachability.NotReachable;
		// Loaded from the main scene, so the move to Scene_Login can be seen.
		Application.LoadLevel( "Scene_MainGlobal" );
		Engine.Step();

		string json = JsonMapper.ToPacketJson( new CS_NoticeList(), "", false );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + PACKET_URL.NOTICE_LIST, json, Never );
		Assert.Equal( "Retry 1 (P1)", TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		// With one retry allowed, the second failure shows the lost popup; its confirm leads to
		// the login scene.
		Assert.Equal( "Lost P1: Never", TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_Login", 5f ) );
	}

	/// <summary>
	/// Throws if called, so any reply handed to it fails the test.
	/// </summary>
	static IEnumerator Never( WWW www )
	{
		throw new System.InvalidOperationException( "no reply was expected" );
	}
}

public class ReportAndServerCheckTests : ServerTest
{
	[Fact]
	public void ErrorReportsCarryTheLastRequestReplyAndPage()
	{
		Login();
		// This request and its error reply are what the reports below carry.
		Send<SC_QueryPreviousUserInfo>( PACKET_URL.QUERY_PREVIOUS_USER_INFO, new CS_QueryPreviousUserInfo { player_id = "nobody" } );

		PacketManager.Instance.SendErrorReport( new Shared.ErrorInfo { error_code = Shared.eErrorCode.ERR_MEMCACHED_ERROR } );
		PacketManager.Instance.SendErrorReport( new Shared.ErrorInfo { error_code = Shared.eErrorCode.ERR_NOTEXIST_USERCODE, error_msg = "no such user" } );
		PacketManager.Instance.SendCustomReport( new Shared.CustomReport { title = "bug", contents = "ball stuck" } );

		// Three calls, two reports. The first report holds the second call's message, so the
		// memcached error is not reported.
		Assert.Equal( 2, Server.Reports.Count );
		CS_ClientReport report = Server.Reports[ 0 ];
		Assert.Equal( Server.Player.playerID, report.playerid );
		Assert.Equal( "CS_QueryPreviousUserInfo", report.packet_name );
		Assert.Contains( "\"player_id\":\"nobody\"", report.cs_packet );
		Assert.Contains( "\"error_code\":" + (int)Shared.eErrorCode.ERR_NOTEXIST_USERCODE, report.sc_packet );
		Assert.Equal( GameServerInfo.ServerAddress + PACKET_URL.QUERY_PREVIOUS_USER_INFO, report.page_name );
		Assert.Equal( "no such user", report.etc_comments );
		Assert.Equal( "CS_ClientReport", Server.Reports[ 1 ].packet_name );
		Assert.Contains( "ball stuck", Server.Reports[ 1 ].etc_comments );

		// With client error reports off, nothing is sent.
		GameServerInfo.serverInfo.useClientErrorReport = false;
		PacketManager.Instance.SendErrorReport( "GAME/StartStage.aspx", "failed" );
		Assert.Equal( 2, Server.Reports.Count );
	}

	[Fact]
	public void MaintenanceSendsPlayersToLoginUnlessWhitelisted()
	{
		Ui.Texts( "SERVER_DOWN_MESSAGE_KEY", "Under maintenance" );
		Application.LoadLevel( "Scene_MainGlobal" );
		Login();

		// Status 1 is maintenance; a whitelisted player's requests still go through.
		Server.ServerStatus = 1;
		GameServerInfo.serverInfo.whitelist.Add( Server.Player.playerID );
		Send<SC_NoticeList>( PACKET_URL.NOTICE_LIST, new CS_NoticeList() );
		Assert.Null( TopPopup<Popup1>() );

		GameServerInfo.serverInfo.whitelist.Clear();
		Send<SC_NoticeList>( PACKET_URL.NOTICE_LIST, new CS_NoticeList() );
		Assert.Equal( "Under maintenance", TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_Login", 5f ) );
		// Being sent to login clears the access token.
		Assert.Equal( 0, PacketManager.Instance.accessToken );

		// With status 2 the popup shows at login even for a whitelisted player.
		Server.ServerStatus = 2;
		GameServerInfo.serverInfo.whitelist.Add( Server.Player.playerID );
		Login();
		Assert.Equal( "Under maintenance", TopPopup<Popup1>().contentLabel.text );
	}
}
