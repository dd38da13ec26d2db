using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The platform's part of the login (sign-in, channels, the integrity SDK), overridden per platform (IOSAppProcessor).
/// The base keeps the channel callbacks, the connect options of the last failure and the handlers that all platforms
/// share, and hands state changes to the login driver.
/// </summary>
public class AppProcessor
{
	public const string ID_TRANSPARENT_PANEL = "AppProcessor";

	protected List<NMChannelConnectOption> List_ConnectOption = new List<NMChannelConnectOption>();
	protected System.Action Action_OnSuccessChannel;
	protected System.Action<string> Action_OnFailChannel;

	public virtual void Signin() { }

	public virtual void ConnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		Action_OnSuccessChannel = OnSuccessedAction;
		Action_OnFailChannel = OnFailedAction;
	}

	public virtual void DisconnectToChannel( NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null )
	{
		Action_OnSuccessChannel = OnSuccessedAction;
		Action_OnFailChannel = OnFailedAction;
	}

	public virtual void LoginWaitEnter() { }

	public virtual void Login() { }

	/// <summary>Starts the integrity SDK for the player; the platform override runs the SDK itself.</summary>
	public virtual void RunNmssSa( string playerID ) { }

	/// <summary>The integrity SDK's certificate for a token; without an SDK there is none.</summary>
	public virtual string GetCertValue( string strToken ) { return string.Empty; }

	public virtual void DetectAppIntgError() { }

	protected void SetState( eAppState state )
	{
		AppManager.Instance.SetState( state );
	}

	protected void RestartGame()
	{
		SceneChanger.instance.GoToLoginScene();
	}

	/// <summary>The account is being withdrawn: the player is told, and the game starts over.</summary>
	protected void CancelGameAccount()
	{
		PopupManager.ViewPopup1( Localization.Get( "LOGIN_MSG_ACCOUNT_WITHDRAWING" ), RestartGame, PopupColorType.Blue, false );
	}

	/// <summary>The channel belongs to another game account: keep this one and start over signed in with the channel.</summary>
	protected void CreateChannelGameAccount()
	{
		RestartGame();
	}

	/// <summary>The channel belongs to another game account: load that account by starting over.</summary>
	protected void LoadChannelGameAccount()
	{
		RestartGame();
	}

	protected NMChannelConnectOption GetChannelConnectOption( NMChannelConnectOptionType type )
	{
		return List_ConnectOption.Find( option => option.Type == type );
	}

	void OnChannelResult( NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList )
	{
		LoadingPanelManager.HideTransparent( ID_TRANSPARENT_PANEL );
		if ( result.IsSuccess() )
		{
			if ( Action_OnSuccessChannel != null ) Action_OnSuccessChannel();
		}
		else
		{
			if ( ChannelConnectOptionList != null ) List_ConnectOption = ChannelConnectOptionList;
			if ( Action_OnFailChannel != null ) Action_OnFailChannel( result.Message );
		}
	}

	protected void OnConnectToFACEBOOK( NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList ) { OnChannelResult( result, ChannelConnectOptionList ); }
	protected void OnDisconnectToFACEBOOK( NMResult result ) { OnChannelResult( result, null ); }
	protected void OnConnectToFENRETO( NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList ) { OnChannelResult( result, ChannelConnectOptionList ); }
	protected void OnDisconnectToFENRETO( NMResult result ) { OnChannelResult( result, null ); }
}
