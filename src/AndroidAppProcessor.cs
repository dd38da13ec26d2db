using System.Collections.Generic;

/// <summary>
/// The Android build's part of the login: the session's sign-in, and the channels its lobby links (Google Play, signed
/// in through Google Play Games first, and Facebook).
/// </summary>
public class AndroidAppProcessor : AppProcessor
{
	public override void Signin()
	{
		LoadingPanelManager.ShowTransparent( ID_TRANSPARENT_PANEL );

		NMSession.GetInstance().SignIn( OnSignIn );
	}

	public override void ConnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		base.ConnectToChannel( channel, OnSuccessedAction, OnFailedAction );

		LoadingPanelManager.ShowTransparent( ID_TRANSPARENT_PANEL );

		switch ( channel )
		{
			case NMChannel.Facebook:
				NMSession.GetInstance().ConnectToChannel( NMChannel.Facebook, OnConnectToFACEBOOK );
				break;

			case NMChannel.GooglePlus:
				GooglePlayManager.Instance.Authenticate( OnAuthenticated_GooglePlay );
				break;
		}
	}

	public override void DisconnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		base.DisconnectToChannel( channel, OnSuccessedAction, OnFailedAction );

		LoadingPanelManager.ShowTransparent( ID_TRANSPARENT_PANEL );

		switch ( channel )
		{
			case NMChannel.Facebook:
				NMSession.GetInstance().DisconnectFromChannel( NMChannel.Facebook, OnDisconnectToFACEBOOK );
				break;

			case NMChannel.GooglePlus:
				NMSession.GetInstance().DisconnectFromChannel( NMChannel.GooglePlus, OnDisconnectToFENRETO );
				break;
		}
	}

	void OnSignIn( NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList )
	{
		LoadingPanelManager.HideTransparent( ID_TRANSPARENT_PANEL );

		if ( result.IsSuccess() )
		{
			SetState( eAppState.SIGNIN_COMPLETE );
		}
		else
		{
			List_ConnectOption = ChannelConnectOptionList;

			// 탈퇴 진행 중일 경우
			if ( result.Code == 327681 )
				CancelGameAccount();
			else
				PopupManager.ViewPopup1( string.Format( Localization.Get( "ERR_APP_PROCESS_ON_SIGN_IN" ), result.Message ), RestartGame, PopupColorType.Blue, false );
		}
	}

	/// <summary>The Google account has signed in (or not): only then is Google Play linked to the player.</summary>
	void OnAuthenticated_GooglePlay( bool result )
	{
		if ( result )
		{
			NMSession.GetInstance().ConnectToChannel( NMChannel.GooglePlus, OnConnectToGOOGLEPLUS );
			return;
		}
		LoadingPanelManager.HideTransparent( ID_TRANSPARENT_PANEL );
		if ( Action_OnFailChannel != null )
			Action_OnFailChannel( Localization.Get( "POPUP_FAIL_CONNECT_CHANNEL" ) );
	}

	void OnCancelToGOOGLEPLUS()
	{
		if ( Action_OnFailChannel != null )
			Action_OnFailChannel( Localization.Get( "LOGIN_MSG_CANCEL_CHANNEL_CONNECT" ) );
	}

	/// <summary>As Game Center's on iOS: Google Play linked to another game account asks whether to load that one.</summary>
	void OnConnectToGOOGLEPLUS( NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList )
	{
		if ( result.Code == 327682 )
		{
			LoadingPanelManager.HideTransparent( ID_TRANSPARENT_PANEL );
			List_ConnectOption = ChannelConnectOptionList;
			CommonDataCenter.isChangedChannel = true;
			PopupManager.ViewPopupChannelOption( NMChannel.GooglePlus, result, LoadChannelGameAccount, OnCancelToGOOGLEPLUS, null, GetChannelConnectOption( NMChannelConnectOptionType.LoadChannelConnection ).PlayerID );
			return;
		}
		// Any other result ends as every channel's does.
		OnConnectToFENRETO( result, ChannelConnectOptionList );
	}

	public override void RunNmssSa( string playerID )
	{
		NMSession.GetInstance().NmssSaRun( playerID );
	}

	public override string GetCertValue( string strToken )
	{
		return NMSession.GetInstance().GetCertValue( strToken );
	}

	public override void DetectAppIntgError()
	{
		NMSession.GetInstance().DetectAppIntgError();
	}
}
