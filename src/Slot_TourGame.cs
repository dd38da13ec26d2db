/*
 * One row of the tournament list. SetInfo stores the live tour entry and fills the static text
 * from the tour mode and map tables. Update then recomputes the status every frame from
 * close_time, is_open and is_pay and writes the countdown, and RefreshTimeStateUI switches the
 * star groups, ribbon and Go button to match. The Go button passes the entry and the current
 * status to the detail popup, so that popup sees the status from the most recent frame.
 */
using UnityEngine;
using System;
using Shared;
using System.Text;

/// <summary>
/// 투어 리스트 슬롯
/// </summary>
public class Slot_TourGame : MonoBehaviour 
{
	/// <summary>
	/// 스탯 정보
	/// </summary>
	public enum eTourGameStatus
	{
		AVAILABLE = 0,		// 선착순 신청 가능
		SIGNED,				// 신청됨
		LOCKED,				// 지원 불가
		FINISHED,			// 참가 마감
		MAX,
	}
	
	/// <summary>
	/// 토너먼트 제목
	/// </summary>
	public UILabel Label_TourTitle;
	
	/// <summary>
	/// 각 정보별 리스트
	/// </summary>
	public UILabel Label_TourDesc;
	
	/// <summary>
	/// 배경 이미지 (PVP_TourCategory_Image)
	/// </summary>
	public UISprite Sprite_TourImageBG;
	
	public UISprite Sprite_Ribbon;
	
	/// <summary>
	/// 참가, 잠금, 마감 버튼
	/// </summary>
	public UIButton Button_Go;
	
	/// <summary>
	/// 참가, 잠금, 마감 버튼상태에 따른 인포 텍스트
	/// </summary>
	public UILabel Label_Button_Info;
	
	/// <summary>
	/// 가능, 잠김, 마감에 따른 별 갯수
	/// </summary>
	public GameObject GameObject_Available;
	public GameObject GameObject_Locked;
	public GameObject GameObject_Finished;
	

	
	private TourLiveInfo targetTourInfo;
	
	private DateTime DT_CurrentServer = DateTime.UtcNow;
	
	/// <summary>
	/// Stays MAX until Update runs with an entry; until then OnButton_Go passes MAX, which the
	/// detail popup handles in its default branch, the same way as LOCKED.
	/// </summary>
	private eTourGameStatus curStatus = eTourGameStatus.MAX; 
			
	void Start () 
	{
	
	}
	
	void Update()
	{
		
		if(targetTourInfo == null)
		{
			return;
		}
		
		// Closing time takes priority: once UtcNow reaches close_time the slot is finished,
		// whatever is_open and is_pay say.
		if(DateTime.UtcNow >= targetTourInfo.close_time)
		{
			// 마감
			curStatus = eTourGameStatus.FINISHED;
			Label_Button_Info.text = Localization.Get("PVP_TITLE_FINISHED");
		}
		else if(targetTourInfo.is_open > 0)
		{
			// 선착순 마감전까지
			if(targetTourInfo.is_pay > 0)
			{
				curStatus = eTourGameStatus.SIGNED;
			}
			else
			{			
				curStatus = eTourGameStatus.AVAILABLE;
			}
			
			// Only the Hours, Minutes and Seconds parts of the remaining span are shown, so whole
			// days drop out, e.g. 1 day 2 h 5 min gives 2, 5 and 0.
			TimeSpan _timeSpan = targetTourInfo.close_time - DateTime.UtcNow;
			Label_Button_Info.text = string.Format(Localization.Get("PVP_DESC_CLOSE_IN_TIME"), _timeSpan.Hours, _timeSpan.Minutes, _timeSpan.Seconds);
		}
		else
		{
			// Not closed and not open counts as locked; RefreshTimeStateUI then clears the info
			// label.
			curStatus = eTourGameStatus.LOCKED;
		}
		
		RefreshTimeStateUI();
		
	}
	
	void RefreshTimeStateUI()
	{
		// Called every frame from Update, so these SetActive and sprite assignments repeat each
		// frame.
		switch(curStatus)
		{
		case eTourGameStatus.AVAILABLE:
		case eTourGameStatus.SIGNED:
			
			GameObject_Available.SetActive(true);

			GameObject_Finished.SetActive(false);
			
			GameObject_Locked.SetActive(false);
			
			
			Sprite_Ribbon.gameObject.SetActive(true);
			// A paid entry shows npvp_09, an unpaid one npvp_08.
			if(targetTourInfo.is_pay > 0)
			{
				Sprite_Ribbon.spriteName = "npvp_09";				
			}
			else
			{
				Sprite_Ribbon.spriteName = "npvp_08";
			}
			
			
			Button_Go.isEnabled = true;
			break;
			
		case eTourGameStatus.FINISHED:
			
			GameObject_Available.SetActive(false);
			
			GameObject_Finished.SetActive(true);
			
			GameObject_Locked.SetActive(false);
			
			
			Sprite_Ribbon.gameObject.SetActive(false);
						
			Button_Go.isEnabled = false;
			
			// Replaces the localized text Update wrote earlier in the same frame with this
			// literal.
			Label_Button_Info.text = "Finished";
			break;
			
		default:
			GameObject_Available.SetActive(false);
			
			GameObject_Finished.SetActive(false);
			
			GameObject_Locked.SetActive(true);
			
			
						
			Sprite_Ribbon.gameObject.SetActive(true);
			Sprite_Ribbon.spriteName = "npvp_07";
			
			Button_Go.isEnabled = false;
			
			Label_Button_Info.text = string.Empty;
			break;			
		}
				
	}
	
	void RefreshBasicInfoUI()
	{
		// With no entry, or a tour_index missing from the table, the text from an earlier fill
		// stays in place.
		if(targetTourInfo == null)
		{
			return;
		}
		
		Global_TourMode_Info tourInfo = Global_TourModeTable.GetInfo(targetTourInfo.tour_index);
		
		if(tourInfo == null)
		{
			return;
		}
		
		// map_pattern has to resolve, since mapInfo.hole is read directly below.
		Global_TourMap_Info mapInfo = Global_TourMapTable.GetInfo( tourInfo.map_pattern );
		
		Label_TourTitle.text = Localization.Get(tourInfo.tour_name);
		Sprite_TourImageBG.spriteName = NSUtils.GetThemeSpriteName((eFieldTheme)tourInfo.theme_code, true);
		 
		
		int TotalPrize = 0;
		eGlobal_ItemType TotalPrizeType = eGlobal_ItemType.GOLD;

		
		StringBuilder sb = new StringBuilder();
		sb.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_HOLE_TYPE"), mapInfo.hole));
		sb.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_TOUR_TOTAL_PRIZE"), TotalPrize, NSUtils.ToStringItemType(TotalPrizeType)) );
		sb.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE"), NSUtils.ToStringGradeCD(tourInfo.grade_range_min), NSUtils.ToStringGradeCD(tourInfo.grade_range_max)) );
		sb.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), targetTourInfo.current_participant, tourInfo.max_enter_num) );
			
		Label_TourDesc.text = sb.ToString();
		
	}
	
	/// <summary>
	/// 슬로 정보 설치
	/// </summary>
	/// <param name="info">Info.</param>
	public void SetInfo (TourLiveInfo info)
	{
		// Once this is non-null, Update starts computing the status and countdown every frame.
		targetTourInfo = info;
		RefreshBasicInfoUI();
	}
	#region Button Callback
	
	/// <summary>
	/// 순위 정보 보기 버튼 클릭 시 콜백
	/// </summary>
	public void OnButton_RankingInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		UIPanel _panel = PanelManager.GetPanel("Popup_PVPTourGameRankingInfo");
		if(_panel != null)
		{
			Popup_PVPTourGameRankingInfo _component = _panel.GetComponent<Popup_PVPTourGameRankingInfo>();
			// The ranking popup is opened without this slot's entry, because its ShowPopup takes
			// no arguments.
			_component.ShowPopup();
			
		}
		
		
	}
	
	/// <summary>
	/// 참가하기 버튼 클릭 시 콜백
	/// </summary>
	public void OnButton_Go()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		UIPanel _panel = PanelManager.GetPanel("Popup_PVPTourGameInfo");
		if(_panel != null)
		{
			Popup_PVPTourGameInfo _component = _panel.GetComponent<Popup_PVPTourGameInfo>();
			_component.ShowPopup(targetTourInfo, curStatus);
			
		}
		
	}
	#endregion
}
