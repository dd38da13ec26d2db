using System.Collections;
using JALMETEC_PACKET;
using Shared;
using UnityEngine;

/// <summary>
/// The game's login driver, held by Scene_Login. After the launch logo it shows the update notice when the settings
/// ask for an update and the terms on the first run, signs in through the platform's AppProcessor, logs in
/// (CS_Authentification, CS_Login, then CS_NoticeList for the mailbox), runs the resource patch, keeps the player's data
/// (CS_GetUserInfo and the item lists) and loads the lobby.
/// </summary>
public class AppManager : SingletonMonoBehaviour<AppManager>
{
	public const string KEY_AGREEMENT = "AGREEMENT_ACCEPTED";

	public Panel_Agreement agreement;
	public Panel_Notice notice;
	public ResourceDownloadManager resourceDownload;

	readonly AppProcessor m_processor = Application.platform == RuntimePlatform.Android ? (AppProcessor)new AndroidAppProcessor() : new IOSAppProcessor();
	eAppState m_state = eAppState.NONE;
	bool m_newAccount;

	public bool IsSignedGameCenter { get { return GameCenterManager.IsAuthenticated(); } }

	/// <summary>Whether Facebook is linked to the signed-in player.</summary>
	public bool IsSignedFacebook { get { return NMSession.GetInstance().connectedChannels.Contains( NMChannel.Facebook ); } }

	/// <summary>The device's own id, which the servers tell devices apart by.</summary>
	public string GetDeviceUniqueIdentifier()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>Reports the cleared missions as done achievements to the signed-in Game Center.</summary>
	public void ReportClearedAchievements( System.Collections.Generic.List<int> missionIDs )
	{
		if ( IsSignedGameCenter == false )
			return;
		foreach ( int id in missionIDs )
			GameCenterManager.ReportAchievement( id.ToString(), 100.0 );
	}

	public bool IsSignedGooglePlay { get { return GooglePlayManager.Instance.IsSigned; } }

	/// <summary>Nothing to ready: the base registers the scene's driver as the instance.</summary>
	public override void Init()
	{
	}

	void Start()
	{
		// Only the login scene's driver, which holds its panels, starts the login, with the settings read afresh.
		if ( resourceDownload != null )
		{
			GameServerInfo.Load();
			SetState( eAppState.INIT );
		}
	}

	/// <summary>Drops the login session, so the next login starts over.</summary>
	public void Reset()
	{
		m_state = eAppState.NONE;
		PacketManager packetManager = PacketManager.Instance;
		packetManager.accessToken = 0;
		packetManager.sharedNode = 0;
		packetManager.asy = string.Empty;
		packetManager.compressCD = false;
		packetManager.isGuest = false;
		packetManager.userCode.Set(0);
	}

	public eAppState GetState()
	{
		return m_state;
	}

	public void ConnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		m_processor.ConnectToChannel( channel, OnSuccessedAction, OnFailedAction );
	}

	public void DisconnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		m_processor.DisconnectToChannel( channel, OnSuccessedAction, OnFailedAction );
	}

	public void SetState( eAppState state )
	{
		m_state = state;
		Debug.Log( "Login: " + state );
		switch ( state )
		{
			case eAppState.UPDATE_NOTICE:
				notice.SetContents( GameServerInfo.UpdateNotice, GameServerInfo.UpdateUrl, GameServerInfo.CurrentUpdateState == eClientUpdateState.FORCE_UPDATE, () => SetState( eAppState.AGREEMENT ) );
				notice.show();
				break;

			case eAppState.AGREEMENT:
				if ( DataManager.GetData_String( KEY_AGREEMENT ) == "1" )
					SetState( eAppState.SIGNIN );
				else
					agreement.gameObject.SetActive( true );
				break;

			case eAppState.SIGNIN:
				m_processor.Signin();
				break;

			case eAppState.SIGNIN_COMPLETE:
				// The integrity SDK runs for the signed-in player before anything is sent to the servers.
				m_processor.RunNmssSa( NMSession.GetInstance().GetPlayerID() );
				m_processor.DetectAppIntgError();
				SetState( eAppState.LOGIN );
				break;

			case eAppState.LOGIN:
				m_processor.LoginWaitEnter();
				CS_Authentification packet = new CS_Authentification();
				packet.fenretoPlayerID = NMSession.GetInstance().GetPlayerID();
				packet.fenretoGameToken = m_processor.GetCertValue( packet.fenretoPlayerID );
				Send( PACKET_URL.AUTHENTIFICATION, packet, AuthentificationResponseFunc );
				break;

			case eAppState.LOGIN_COMPLETE:
				Send( PACKET_URL.NOTICE_LIST, new CS_NoticeList(), NoticeListResponseFunc );
				break;

			case eAppState.USER_DATA:
				Send( PACKET_URL.GET_USER_INFO, new CS_GetUserInfo(), UserInfoResponseFunc );
				break;

			case eAppState.COMPLETE:
				SceneChanger.instance.LoadLevel( m_newAccount ? "Scene_CreateCharacterGlobal" : "Scene_MainGlobal" );
				ChatConnector.Instance.ConnectToRandomServer();
				PVPConnector.Instance.ConnectToRandomServer();
				break;
		}
	}

	void Update()
	{
		switch ( m_state )
		{
			case eAppState.INIT:
				// The login goes on once the launch logo has gone.
				if ( FindObjectOfType<StartLogo>() == null )
					SetState( GameServerInfo.CurrentUpdateState == eClientUpdateState.UPDATE || GameServerInfo.CurrentUpdateState == eClientUpdateState.FORCE_UPDATE ? eAppState.UPDATE_NOTICE : eAppState.AGREEMENT );
				break;

			case eAppState.AGREEMENT:
				// Panel_Agreement hides itself once both boxes are ticked; the choice is kept.
				if ( !agreement.gameObject.activeSelf )
				{
					DataManager.PutData_String( KEY_AGREEMENT, "1" );
					DataManager.Save();
					SetState( eAppState.SIGNIN );
				}
				break;

			case eAppState.RESOURCE:
				if ( resourceDownload.GetState() == eResourceDownloadManagerState.READY )
					resourceDownload.SendMessage( eResourceDownloadManagerMessage.RESOURCE_START );
				else if ( resourceDownload.GetState() == eResourceDownloadManagerState.END )
					SetState( eAppState.USER_DATA );
				break;
		}
	}

	/// <summary>A resource request failed: the patch stops and the player is told; confirming starts the login over.</summary>
	public void OnResourceNetworkDisconnected()
	{
		if ( resourceDownload != null )
			resourceDownload.SendMessage( eResourceDownloadManagerMessage.RESOURCE_NETWORK_DISCONNECTED );
		PopupManager.ViewPopup1( Localization.Get( "LOGIN_MSG_NETWORK_DISCONNECTED" ), () => SceneChanger.instance.GoToLoginScene(), PopupColorType.Blue, true );
	}

	void Send( string page, CSPacket packet, PacketManager.ResponseFunc responseFunc )
	{
		string body = LitJson.JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + page, body, responseFunc, true, true );
	}

	/// <summary>True when the reply is an error; the error is shown and the login stops there.</summary>
	bool ShowError( ErrorInfo error_info )
	{
		if ( error_info.error_code == eErrorCode.ERR_SUCCEED )
			return false;
		PopupManager.ViewPopup1( Localization.Get( error_info.error_code.ToString() ), null, PopupColorType.Blue, false );
		return true;
	}

	IEnumerator AuthentificationResponseFunc( WWW www )
	{
		yield return www;
		SC_Authentification spacket = LitJson.JsonMapper.ToPacketObject<SC_Authentification>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		if ( ShowError( spacket.error_info ) )
			yield break;

		m_processor.Login();
		CS_Login packet = new CS_Login();
		packet.deviceTypeCD = (byte)Application.platform;
		packet.timeZoneOffSetTick = System.TimeZoneInfo.Local.BaseUtcOffset.Ticks;
		packet.fenretoPlayerID = NMSession.GetInstance().GetPlayerID();
		packet.fenretoGameToken = m_processor.GetCertValue( packet.fenretoPlayerID );
		packet.deviceName = SystemInfo.deviceModel;
		packet.countryCode = NMSession.GetInstance().GetCountryCode();
		Send( PACKET_URL.LOGIN, packet, LoginResponseFunc );
	}

	IEnumerator LoginResponseFunc( WWW www )
	{
		yield return www;
		SC_Login spacket = LitJson.JsonMapper.ToPacketObject<SC_Login>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		if ( ShowError( spacket.error_info ) )
			yield break;
		if ( spacket.accountStatus == AccountStatCode.RESTRICTED )
		{
			PopupManager.ViewPopup1( string.Format( Localization.Get( "LOGIN_MSG_RESTRICTED_ACCOUNT" ), spacket.restrictReasonCD, spacket.restrictedExpireTime ), null, PopupColorType.Blue, false );
			yield break;
		}

		PacketManager packetManager = PacketManager.Instance;
		packetManager.accessToken = spacket.accessToken;
		packetManager.sharedNode = spacket.sharedNode;
		packetManager.cipherCD = spacket.cipherCD;
		packetManager.compressCD = spacket.compressCD != 0;
		packetManager.isGuest = spacket.isGuest;
		packetManager.userCode.Set( spacket.userCode );
		packetManager.asy = spacket.asy;
		GameServerInfo.RecommendPvpServer = spacket.recommendPvpServer;
		GameServerInfo.RecommendChatServer = spacket.recommendChatServer;
		m_newAccount = spacket.accountStatus == AccountStatCode.NEW_ACCOUNT;
		SetState( eAppState.LOGIN_COMPLETE );
	}

	IEnumerator NoticeListResponseFunc( WWW www )
	{
		yield return www;
		SC_NoticeList spacket = LitJson.JsonMapper.ToPacketObject<SC_NoticeList>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		if ( ShowError( spacket.error_info ) )
			yield break;
		// The notices are kept for the mailbox.
		CommonDataCenter.m_NoticeList = spacket.notices;
		SetState( eAppState.RESOURCE );
	}

	/// <summary>Keeps the player's data, then the items owned (the worn ones are taken from them) before the lobby loads.</summary>
	IEnumerator UserInfoResponseFunc( WWW www )
	{
		yield return www;
		SC_GetUserInfo spacket = LitJson.JsonMapper.ToPacketObject<SC_GetUserInfo>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		if ( ShowError( spacket.error_info ) )
			yield break;

		CommonDataCenter.m_userInfo = spacket.user_info;
		CommonDataCenter.SetGOLD( spacket.gold );
		CommonDataCenter.SetCASH( spacket.cash );
		CommonDataCenter.SetTEEPEG( spacket.teepeg );
		CommonDataCenter.m_characterCustomize = spacket.customize;
		CommonDataCenter.m_GlobalStageModeData = spacket.stage;
		foreach ( Global_StageStep step in spacket.clearedSteps )
			spacket.stage.set_step_clear( step );
		foreach ( int licence in spacket.allClearRewards )
			spacket.stage.get_license_info( licence ).isReceiveAllClearReward = true;
		CommonDataCenter.m_playGameCount = spacket.playCount;
		CommonDataCenter.SendPKGetUserBaseClubItemList();
		CommonDataCenter.SendPKGetUserClubSkinItemList();
		CommonDataCenter.SendPKGetUserClothesPackItemList();
		CommonDataCenter.SendPKGetUserBuffItemList();
		CommonDataCenter.SendPKGetUserClothesItemList( () =>
		{
			CommonDataCenter.SetCharacterDetailInstance( spacket.character );
			SetState( eAppState.COMPLETE );
		} );
	}

	/// <summary>The guest has linked a channel: the server keeps the account as a registered one.</summary>
	public void SetUserRegistered()
	{
		PacketManager.Instance.isGuest = false;
		CS_SetRegisteredUser request = new CS_SetRegisteredUser();
		request.isGuest = false;
		string json = LitJson.JsonMapper.ToPacketJson( request, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + PACKET_URL.SET_REGISTERED_USER, json, SetRegisteredUserResponse, false, false );
	}

	IEnumerator SetRegisteredUserResponse( WWW www )
	{
		yield return www;
		if ( www.error == null )
		{
			SC_SetRegisteredUser spacket = LitJson.JsonMapper.ToPacketObject<SC_SetRegisteredUser>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			if ( spacket.error_info.error_code != eErrorCode.SUCCESS )
				PacketManager.Instance.SendErrorReport( spacket.error_info );
		}
	}

	/// <summary>The game has no Google Play achievements of its own to report: signed in, the screen can open at once.</summary>
	public void RefreshProgress_Achievement( System.Action<bool> onFinished )
	{
		onFinished( IsSignedGooglePlay );
	}

	/// <summary>Reports the player's prize money to its leaderboard, then calls onFinished with the result.</summary>
	public void RefreshProgress_Leaderboard( System.Action<bool> onFinished )
	{
		if ( IsSignedGooglePlay == false )
		{
			onFinished( false );
			return;
		}
		GooglePlayManager.Instance.ReportScore( CommonDataCenter.m_userInfo.golfTournament.prizeMoney, golfg.GPGSIDs.leaderboard_prizemoney, onFinished );
	}

}
