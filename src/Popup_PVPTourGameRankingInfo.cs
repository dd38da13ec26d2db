using UnityEngine;
using Shared;

/// <summary>
/// 투어 찬가 현황 팝업
/// </summary>
public class Popup_PVPTourGameRankingInfo : MonoBehaviour 
{
	
	/// <summary>
	/// 투어명
	/// </summary>
	public UILabel Label_TourGameTitle;
	
	/// <summary>
	/// 나의 정보
	/// </summary>
	public Slot_TourGameDetail TGDetail_MyInfo;
	
	/// <summary>
	/// 현재 투어에 대한 정보
	/// </summary>
	private TourLiveInfo targetTourInfo;
		
	void Start () 
	{
	
	}
		
	/// <summary>
	/// 팝업 열기
	/// </summary>
	public void ShowPopup()
	{
		
		
	}
}
