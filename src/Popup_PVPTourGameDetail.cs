using UnityEngine;

/// <summary>
/// 참가자 목록 보기
/// </summary>
public class Popup_PVPTourGameDetail : MonoBehaviour 
{
	/// <summary>
	/// 정렬 옵션 라디오버튼
	/// </summary>
	public RadioButton RadioButton_Category;
	
	/// <summary>
	/// 투어명
	/// </summary>
	public UILabel Label_TourGameTitle;
	
	/// <summary>
	/// 나의 정보 
	/// </summary>
	public Slot_TourGameDetail Detail_MyGameDetail;
	
	/// <summary>
	/// A popup that shows the participant list; it only holds its UI references.
	/// </summary>
	public UILabel Label_TeeCount;
	
	void Start () 
	{
	
	}
}
