/*
 * Popup listing the tournaments currently running. ShowPopup activates it and sends a GetTourList
 * request behind a transparent loading overlay. The response coroutine hides the overlay and
 * parses the packet; on success it stores the server time and passes the tour list to the wrap
 * content, which fills one slot per tour. Error codes and unparseable replies show a localized
 * popup.
 */
using UnityEngine;
using System;
using System.Collections;
using JALMETEC_PACKET;
using Shared;
using System.Collections.Generic;

/// <summary>
/// 현재 진행중인 대회 리스트를 보여줌
/// </summary>
public class Popup_TourGameList : MonoBehaviour {


	public UIWrapContent_TourGameList WrapContent_GameList;
	
	
	private DateTime DT_ServerTime = DateTime.UtcNow;
	private List<TourLiveInfo> List_TourLiveInfo = new List<TourLiveInfo>();
		
	private readonly string KEY_TRANSPARENT_REFRESH_TOUR_LIST = "tour_list_loading";
	
	// Use this for initialization
	void Start ()
	{
		

	}

	void RefreshTourGameList()
	{
		
		// The same key is passed to HideTransparent in the response handler, which pairs the two
		// calls.
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_REFRESH_TOUR_LIST);
		
		CS_GetTourList csPkt = new CS_GetTourList();
		string sendMessage = LitJson.JsonMapper.ToPacketJson(csPkt, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		
		// GetTourListResponseFunc is passed as the coroutine that handles the response.
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/GetTourList.aspx", sendMessage, GetTourListResponseFunc, false, true);
	}
	IEnumerator GetTourListResponseFunc(WWW www)
	{
		yield return www;
		
		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_REFRESH_TOUR_LIST);
		
		if ( www.error == null )
		{
			SC_GetTourList sPkt = LitJson.JsonMapper.ToPacketObject<SC_GetTourList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(sPkt != null)
			{
				// A memcached error gets its own popup; any other non-success code shows that
				// code's localized text and is sent as an error report.
				if (sPkt.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
					PacketManager.Instance.ShowMemcachedErrorPopup();
				
				else if (sPkt.error_info.error_code == eErrorCode.SUCCESS)
				{
					//// 정보 읽기
					DT_ServerTime = sPkt.server_time;
					// A null tour_list leaves the previous list and the displayed slots unchanged.
					if(sPkt.tour_list != null)
					{
						List_TourLiveInfo = sPkt.tour_list;
						
						WrapContent_GameList.UpdateInfosList(List_TourLiveInfo);						
					}
					
				}
				else
				{
					// 에러 메세지 출력
					PopupManager.ViewPopup1(Localization.Get(sPkt.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
					PacketManager.Instance.SendErrorReport(sPkt.error_info);	// .. logging
				}
				
				
			}
			else
			{
				// A response that cannot be parsed shows a network-failure message, with HidePopup
				// given as its callback.
				PopupManager.ViewPopup1( Localization.Get( "ERR_NETWORK_FAIL" ), HidePopup, PopupColorType.Blue, false);
			}
		}
	}
	
	/// <summary>
	/// 팝업 닫기 버튼
	/// </summary>
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		this.HidePopup();
	}

	public void ShowPopup()
	{
		this.gameObject.SetActive(true);
		
		RefreshTourGameList();
		
	}
	
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}
}
