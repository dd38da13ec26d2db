using System.Collections;
using JALMETEC_PACKET;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>A test with the servers stand-in on a free port, the settings pointed at it, and the kept objects of Scene_Login.</summary>
public abstract class ServerTest : EngineTest
{
	protected readonly GameServer.Server Server = new GameServer.Server();

	protected ServerTest()
	{
		Server.Start();
		GameServerInfo.Load();
		GameServerInfo.ServerAddress = Server.ServerAddress;
		CommonDataCenter.Clear();
		NMSession.GetInstance().playerID = Server.Player.playerID;
		Scenes.BuildKeptObjects();
		SceneChanger.instance.Initialize();
	}

	public override void Dispose()
	{
		Server.Dispose();
		base.Dispose();
	}

	/// <summary>Sends a request as the game's code does and runs frames until its reply is decoded.</summary>
	protected T Send<T>( string page, CSPacket packet, bool secure = true ) where T : class
	{
		T reply = null;
		PacketManager pm = PacketManager.Instance;
		string json = JsonMapper.ToPacketJson( packet, secure ? pm.asy : "", secure && pm.compressCD );
		pm.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + page, json, www => Decode<T>( www, r => reply = r ) );
		Engine.RunUntil( () => reply != null, 5f );
		return reply;
	}

	static IEnumerator Decode<T>( WWW www, System.Action<T> done )
	{
		yield return www;
		done( JsonMapper.ToPacketObject<T>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD ) );
	}

	protected SC_Login Login()
	{
		var login = Send<SC_Login>( PACKET_URL.LOGIN, new CS_Login { fenretoPlayerID = Server.Player.playerID }, false );
		PacketManager pm = PacketManager.Instance;
		pm.accessToken = login.accessToken;
		pm.sharedNode = login.sharedNode;
		pm.compressCD = login.compressCD != 0;
		pm.asy = login.asy;
		return login;
	}

	protected Popup1 TopPopup1()
	{
		Engine.Step();
		return Object.FindObjectOfType<Popup1>();
	}
}

public class PacketTests : ServerTest
{
	[Fact]
	public void RequestsReachTheServerAndRepliesComeBackDecodedInEveryEnvelope()
	{
		SC_Login login = Login();
		Assert.Equal( 1, PACKET_CONFIG.m_clientPacketSequence );
		Assert.Equal( Server.Player.asy, login.asy );
		Assert.NotEqual( 0, login.accessToken );
		Assert.True( PacketManager.Instance.compressCD );

		// Compressed and encrypted with the session key, both ways.
		var notices = Send<SC_NoticeList>( PACKET_URL.NOTICE_LIST, new CS_NoticeList() );
		Assert.Equal( 2, PACKET_CONFIG.m_clientPacketSequence );
		Assert.Equal( "Welcome to the course.", notices.notices[ 0 ].contents );
		Assert.Contains( "\"e\":1", JsonMapper.ToPacketJson( new CS_NoticeList(), login.asy, true ) );

		var registered = Send<SC_SetRegisteredUser>( PACKET_URL.SET_REGISTERED_USER, new CS_SetRegisteredUser { isGuest = false } );
		Assert.Equal( Shared.eErrorCode.SUCCESS, registered.error_info.error_code );
		Assert.False( Server.Player.isGuest );
		Assert.Equal( 3, CommonDataCenter.perfHistory.Count );
		Assert.Equal( "SetRegisteredUser.aspx", CommonDataCenter.perfHistory[ 2 ].pname );
	}

	[Fact]
	public void EnvelopeSaysForItselfWhatApplies()
	{
		var packet = new CS_QueryPreviousUserInfo { player_id = "someone" };
		foreach ( bool compress in new[] { false, true } )
			foreach ( string key in new[] { "", "session-key" } )
			{
				string message = JsonMapper.ToPacketJson( packet, key, compress );
				Assert.Equal( "someone", JsonMapper.ToPacketObject<CS_QueryPreviousUserInfo>( message, key, !compress ).player_id );
			}
		Assert.Throws<System.Security.Cryptography.CryptographicException>( () => JsonMapper.ToPacketObject<SC_Login>( JsonMapper.ToPacketJson( packet, "session-key", false ), "other-key", false ) );
		Assert.ThrowsAny<System.Exception>( () => JsonMapper.ToPacketObject<SC_Login>( "<html>error</html>", "", false ) );
	}

	[Fact]
	public void BillingVerifyAlwaysAnswersUnpaid()
	{
		Login();
		var verify = Send<SC_BillingVerify>( PACKET_URL.BILLING_VERIFY, new CS_BillingVerify { purchases = "receipt" } );
		Assert.Equal( Shared.eErrorCode.ERR_BILLING_VERIFY_FAILED, verify.error_info.error_code );
		Assert.Equal( Server.Player.gold, verify.gold );
	}
}
