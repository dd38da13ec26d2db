/*
 * Detail popup for one tournament, opened with a live tour entry and the status a list slot
 * computed for it. ShowPopup looks up the tour's static definition and map, resets every field
 * through InitUI, then writes the title, thumbnail, entry cost and two multi-line descriptions. It
 * then uses the status to choose which bottom button is visible. The entry and status are kept in
 * fields; apart from close, the button handlers only play a sound.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 선택된 토너먼트에 대한 상세 정보를 보여줌
/// </summary>
public class Popup_PVPTourGameInfo : MonoBehaviour 
{
	
	/// <summary>
	/// 투어룰 제목
	/// </summary>
	public UILabel Label_TourTitle;
	
	public UISprite Sprite_StageThumbnail;
	
	/// <summary>
	/// 홀수, 기본 상금, 예선 규칙
	/// </summary>
	public UILabel Label_TourDesc_Up;
	
	/// <summary>
	/// 현재 참가 인원, 나의 현재 예선 순위
	/// </summary>
	public UILabel Label_TourDesc_Down;
	
	/// <summary>
	/// 상금 정보
	/// </summary>
	public UILabel Label_PrizeInfo;
		
	
	/// <summary>
	/// 하단 버튼 영역
	/// </summary>
	public UIButton Button_EnterMatch;
	
	
	/// <summary>
	/// 경기장으로 이동버튼
	/// </summary>
	public GameObject GameObject_Button_GoToMatch;
	
	/// <summary>
	/// 남은 시간
	/// </summary>
	public UILabel Label_LeftTime;
	
	
	/// <summary>
	/// 신청 버튼 (no_challenger)
	/// </summary>
	public GameObject GameObject_Button_SignIn;
	
	/// <summary>
	/// GameObject_Button_SignIn 의 보유 골드
	/// </summary>
	public UILabel Label_Gold;
	
	
	/// <summary>
	/// 자리없음
	/// </summary>
	public GameObject GameObject_Button_NoVacancyNow;
	
	/// <summary>
	/// 참가 마감 (finish)
	/// </summary>
	public GameObject GameObject_Button_Closed;
	
	/// <summary>
	/// The entry and status from the last successful ShowPopup.
	/// </summary>
	private TourLiveInfo curInfo;
	
	private Slot_TourGame.eTourGameStatus curStatus = Slot_TourGame.eTourGameStatus.LOCKED; 
	
	void Start () 
	{
	
	}
	
	/// <summary>
	/// UI 정보 초기화
	/// </summary>
	void InitUI()
	{
		// Resets to placeholders with only the closed button visible, so any field ShowPopup does
		// not overwrite keeps these values.
		Label_TourTitle.text = "???";
		Sprite_StageThumbnail.spriteName = "???";
		Label_TourDesc_Up.text = string.Empty;
		Label_TourDesc_Down.text = string.Empty;
		Label_PrizeInfo.text = "???";
				
		GameObject_Button_GoToMatch.SetActive(false);
		
		GameObject_Button_SignIn.SetActive(false);
		
		GameObject_Button_NoVacancyNow.SetActive(false);
		
		GameObject_Button_Closed.SetActive(true);
	}
	
	
	/// <summary>
	/// 툴팁 열기 이벤트
	/// </summary>
	public void ShowPopup(TourLiveInfo info, Slot_TourGame.eTourGameStatus status)
	{
		// A null entry or an unknown tour_index returns before anything changes, and the popup is
		// not activated.
		if(info == null)
		{
			return;
		}
		
		Global_TourMode_Info tourModeInfo = Global_TourModeTable.GetInfo(info.tour_index);
		if(tourModeInfo == null)
		{
			return;
		}
		
		// 정보 셋팅
		curInfo = info;		
		curStatus = status;
				
		
		InitUI();
		
		// map_pattern has to resolve, since mapInfo.hole is read below without a check.
		Global_TourMap_Info mapInfo = Global_TourMapTable.GetInfo(tourModeInfo.map_pattern);
		
		
		int TotalPrize = 0;
		eGlobal_ItemType TotalPrizeType = eGlobal_ItemType.GOLD;
		
		/////////////////////////////////////		
		Label_TourTitle.text = Localization.Get(tourModeInfo.tour_name);
		Sprite_StageThumbnail.spriteName = NSUtils.GetThemeSpriteName( (eFieldTheme)tourModeInfo.theme_code, false );
		// The entry cost gets thousands separators, e.g. 1500 shows as "X 1,500" (the separator
		// depends on culture).
		Label_Gold.text = string.Format("X {0:N0}", tourModeInfo.enter_cost);
		
		StringBuilder upSB = new StringBuilder();
		// Each AppendLine ends its line, so every description sits on its own line in the label.
		upSB.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_HOLE_TYPE"), mapInfo.hole));
		upSB.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_TOUR_TOTAL_PRIZE"), TotalPrize, NSUtils.ToStringItemType(TotalPrizeType)) );
		upSB.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE"), NSUtils.ToStringGradeCD(tourModeInfo.grade_range_min), NSUtils.ToStringGradeCD(tourModeInfo.grade_range_max)) );
		
		Label_TourDesc_Up.text = upSB.ToString();
		/////////////////////////////////////
		StringBuilder downSB = new StringBuilder();
		// Shows the live participant count against the tour's maximum, followed by the user's
		// current rank.
		downSB.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), curInfo.current_participant, tourModeInfo.max_enter_num) );
		downSB.AppendLine( string.Format(Localization.Get("PVP_TOUR_DESC_MY_RANK"), curInfo.my_rank) );
		
		Label_TourDesc_Down.text = downSB.ToString();	
		
		//// 버튼 및 스테이터스
		switch(curStatus)
		{
		// AVAILABLE shows sign-in, SIGNED shows go-to-match, and FINISHED shows closed. LOCKED and
		// MAX fall to default and show no-vacancy. Button_EnterMatch is enabled only for AVAILABLE
		// and SIGNED.
		case Slot_TourGame.eTourGameStatus.AVAILABLE:
			Button_EnterMatch.isEnabled = true;
			
			GameObject_Button_GoToMatch.SetActive(false);
			
			GameObject_Button_SignIn.SetActive(true);
			
			GameObject_Button_NoVacancyNow.SetActive(false);
			
			GameObject_Button_Closed.SetActive(false);
			break;
		case Slot_TourGame.eTourGameStatus.SIGNED:
			Button_EnterMatch.isEnabled = true;
			
			GameObject_Button_GoToMatch.SetActive(true);
			
			GameObject_Button_SignIn.SetActive(false);
			
			GameObject_Button_NoVacancyNow.SetActive(false);
			
			GameObject_Button_Closed.SetActive(false);
			break;
			
		case Slot_TourGame.eTourGameStatus.FINISHED:
			Button_EnterMatch.isEnabled = false;
			
			GameObject_Button_GoToMatch.SetActive(false);
			
			GameObject_Button_SignIn.SetActive(false);
			
			GameObject_Button_NoVacancyNow.SetActive(false);
			
			GameObject_Button_Closed.SetActive(true);
			break;
			
		default:
			Button_EnterMatch.isEnabled = false;
			
			GameObject_Button_GoToMatch.SetActive(false);
			
			GameObject_Button_SignIn.SetActive(false);

			GameObject_Button_NoVacancyNow.SetActive(true);
			
			GameObject_Button_Closed.SetActive(false);
			break;			
		}
		

		List<Global_TourRankingReward_Info> reward_List = Global_TourRankingRewardTable.GetInfosFromRewardIndex(tourModeInfo.reward_index);
		
		// With a positive rank the prize label keeps the "???" set by InitUI; otherwise it shows
		// the localized unknown text.
		if(curInfo.my_rank > 0 )
		{
		}
		else
		{
			Label_PrizeInfo.text =  Localization.Get( "CLOTH_PROPERTY_NAME_000" );		// 알 수 없음
		}
		
		
		// The popup is activated only after every field and button has been set.
		this.gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// 팝업 닫기
	/// </summary>
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// 대회 예선에 참가하기
	/// </summary>
	public void OnButton_EnterMatch()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
	}
		
	/// <summary>
	/// 기본 상금 정보 보기
	/// </summary>
	public void OnButton_PrizeInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
	}
		
	/// <summary>
	/// 닫기 - Close 버튼
	/// </summary>
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		// Hides the popup the same way HidePopup does, after playing the click sound.
		this.gameObject.SetActive(false);
	}	
}
