/*
 * Implements iOS sign-in and social channel linking on top of AppProcessor, forwarding most work
 * to NMSession and reacting in asynchronous callbacks. Each request shows a transparent loading
 * panel that the matching callback hides. Signin also registers a pause handler, so an
 * AppleGameCenter link started while the player is not authenticated can continue when the app
 * returns to the foreground. Link results end in Action_OnSuccessChannel or Action_OnFailChannel,
 * and some error codes open a popup to create or load a channel game account instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOSAppProcessor : AppProcessor
{
    /// <summary>
    /// Set when ConnectToChannel sends the player to the system Game Center page;
    /// OnApplicationPause consumes it once on the next resume.
    /// </summary>
    private bool isNeedConnectGAMECENTER = false;

    //
    //====================================================================================================
    // CONSTANT
    //====================================================================================================
    //
    readonly string KEY_NEED_CONNECT_GAMECENTER = "NEED_CONNECT_ONCE_MORE";

    #region 인터페이스

    //
    //====================================================================================================
    // PUBLIC METHOD
    //====================================================================================================
    //
    public IOSAppProcessor()
    {

    }

    public override void Signin()
    {
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        NMSession.GetInstance().SignIn(OnSignIn);

        // Without this handler, the pending AppleGameCenter link set up in ConnectToChannel would
        // never continue.
        Time_Handler.Instance.AddAction_OnAppPause(KEY_NEED_CONNECT_GAMECENTER, OnApplicationPause);
    }

    public override void ConnectToChannel(NMChannel channel, System.Action OnSuccessedAction = null, 
                                            System.Action<string> OnFailedAction = null)
    {
        base.ConnectToChannel(channel, OnSuccessedAction, OnFailedAction);
       
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        switch (channel)
        {
            case NMChannel.Facebook:
                NMSession.GetInstance().ConnectToChannel(NMChannel.Facebook, OnConnectToFACEBOOK);
                break;

			case NMChannel.AppleGameCenter:

				// 이미 로그인 되어 있다면
				if(GameCenterManager.IsAuthenticated() == true)
				{
					NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, OnConnectToGAMECENTER);
				}
				else
				{
					// The loading panel shown above stays up while the player is away;
					// OnAutheticatedGC or OnConnectToGAMECENTER hides it after the resume.
					isNeedConnectGAMECENTER = true;
					
					// Opens the system Game Center page through its URL scheme; when the app
					// pauses and then resumes, OnApplicationPause carries on with the link.
					Application.OpenURL("gamecenter:");
				}
                break;

            case NMChannel.EveryFenreto:
                NMSession.GetInstance().ConnectToChannel(NMChannel.EveryFenreto, OnConnectToFENRETO);
                break;
        }
    }

    public override void DisconnectToChannel(NMChannel channel, System.Action OnSuccessedAction = null, 
                                                System.Action<string> OnFailedAction = null)
    {
        base.DisconnectToChannel(channel, OnSuccessedAction, OnFailedAction);

        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        switch (channel)
        {
            case NMChannel.Facebook:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.Facebook, OnDisconnectToFACEBOOK);
                break;

            case NMChannel.AppleGameCenter:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.AppleGameCenter, OnDisconnectToGAMECENTER);
                break;

            case NMChannel.EveryFenreto:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.EveryFenreto, OnDisconnectToFENRETO);
                break;
        }
    }

    public override void LoginWaitEnter()
    {
    }

    public override void Login()
    {
    }

	// 애플 게임센터 승인이 결과가 나오면
	void OnAuthenticated_GameCenter(bool result)
	{
		// 로그인 성공 했다면
		if(result == true)
		{
		}
		else
		{
			// A stored 1 makes later successful sign-ins in OnSignIn skip automatic
			// authentication, so a refused prompt is not shown again.
			DataManager.PutData_Byte("CANCEL_LOGIN_APPLE_GAME_CENTER", (byte)1);
			DataManager.Save();
		}
	}

    private void OnSignIn(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);
        
        if (result.IsSuccess())
        {
			// 게임센터 재접 보류 기능 미리 체인지
			bool pending = DataManager.GetData_Byte("CANCEL_LOGIN_APPLE_GAME_CENTER", (byte)0) == 1;

			// 보류 플래그가 없고, 현재 안됐을 경우만 시도
			if(pending == false && AppManager.Instance.IsSignedGameCenter == false)
			{
				// Authentication runs in the background; SetState below does not wait for its
				// result.
				GameCenterManager.Authenticate(OnAuthenticated_GameCenter);
			}

            SetState(eAppState.SIGNIN_COMPLETE);
        }
        else
        {
            List_ConnectOption = ChannelConnectOptionList;           
          
            // 탈퇴 진행 중일 경우
            if(result.Code == 327681)
            {
                // Error code 327681 goes to account cancellation instead of the generic error
                // popup; any other failure only offers a restart.
                CancelGameAccount();
            }
            else
            {
                PopupManager.ViewPopup1
                (string.Format(Localization.Get("ERR_APP_PROCESS_ON_SIGN_IN"), result.Message),
                        RestartGame, PopupColorType.Blue, false);
            }
        }
    }

    /// <summary>
    /// Shared cancel path for both channel option popups in OnConnectToGAMECENTER.
    /// </summary>
    private void OnCancelToGAMECENTER()
    {
        if (Action_OnFailChannel != null)
        {
            Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"), (System.Action)null, PopupColorType.Blue, false);
        }
    }
	void OnAutheticatedGC(bool result)
	{
		// Hidden first because it has stayed visible since ConnectToChannel; on success it is
		// shown again until OnConnectToGAMECENTER hides it.
		LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);
		
		// 인증 승인 성공시   
		if(result == true)
		{
			LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);
			
			NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, OnConnectToGAMECENTER);
		}
		else
		{
			// 실패
			if(Action_OnFailChannel != null)
			{
				Action_OnFailChannel(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"));
			}
		}
	}
	void OnApplicationPause(bool pauseStatus)
	{
		// 시작시
		if(pauseStatus == true)
		{		
		}
		else
		{
			// 게임센터 요청 상태일 경우
			if(isNeedConnectGAMECENTER == true)
			{
				// Cleared before acting so a second resume does not start another link attempt.
				isNeedConnectGAMECENTER = false;

				// 로그인 되어 있다면 그대로 진행한다.
				if(GameCenterManager.IsAuthenticated() == true)
				{
					NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, OnConnectToGAMECENTER);
				}
				// 로그인이 안되어 있다면 다시 시도한다.
				else
				{
					GameCenterManager.Authenticate(OnAutheticatedGC);		
				}
			}
		}
	}
    
    private void OnConnectToGAMECENTER(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (Action_OnSuccessChannel != null)
            {
                Action_OnSuccessChannel();
            }
        }
        else
        {
            // The popups below read List_ConnectOption[0], so these codes need at least one
            // connect option in the returned list.
            List_ConnectOption = ChannelConnectOptionList;

            switch (result.Code)
            {
                case 327683:
                    CommonDataCenter.isChangedChannel = true;

                    // Offers to create a channel game account; cancelling goes to
                    // OnCancelToGAMECENTER, which reports it through Action_OnFailChannel or a
                    // popup.
                    PopupManager.ViewPopupChannelOption
                    (
                        List_ConnectOption[0].Channel,
                        result,
                        CreateChannelGameAccount,
                        OnCancelToGAMECENTER,
                        null,
                        string.Empty
                    );
                    break;

                case 327682:
                    CommonDataCenter.isChangedChannel = true;

                    // For this code the popup also shows the player ID of the
                    // LoadChannelConnection option, and accepting runs LoadChannelGameAccount.
                    var option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);

                    PopupManager.ViewPopupChannelOption
                    (
                        List_ConnectOption[0].Channel,
                        result,
                        LoadChannelGameAccount,
                        OnCancelToGAMECENTER,
                        null,
                        option.PlayerID
                    );
                    break;

                // This code reports a cancel message rather than the server message; with no
                // failure callback set, nothing is shown.
                case 131073:
                    if (Action_OnFailChannel != null)
                    {
                        Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
                    }
                    break;
                
                default:
                    if (Action_OnFailChannel != null)
                    {
                        Action_OnFailChannel(result.Message);
                    }
                    break;
            }
        }
    }

    private void OnDisconnectToGAMECENTER(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (Action_OnSuccessChannel != null)
            {
                Action_OnSuccessChannel();
            }
        }
        else
        {
            if (Action_OnFailChannel != null)
            {
                Action_OnFailChannel(result.Message);
            }
        }
    }

    public override void RunNmssSa(string playerID)
    {
        // Base work runs first, then the matching NMSession call.
        base.RunNmssSa(playerID);

        NMSession.GetInstance().NmssSaRun(playerID);
    }

    public override string GetCertValue(string strToekn)
    {
        // The base result is discarded; the value returned comes only from NMSession.
        base.GetCertValue(strToekn);

        return NMSession.GetInstance().GetCertValue(strToekn);
    }
    #endregion

    #region 유틸

    //
    //====================================================================================================
    // PUBLIC METHOD
    //====================================================================================================
    //
    public override void DetectAppIntgError()
    {
        base.DetectAppIntgError();
     
        NMSession.GetInstance().DetectAppIntgError();
    }

    #endregion
}
