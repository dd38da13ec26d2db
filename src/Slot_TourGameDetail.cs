using UnityEngine;

/// <summary>
/// 투어 이벤트 참가자 목록 혹은 본인의 기록 정보가 출력되는 슬롯
/// </summary>
public class Slot_TourGameDetail : MonoBehaviour 
{
	/// <summary>
	/// 배경 하나하나
	/// </summary>
	public UISprite Sprite_Background;
	
	/// <summary>
	/// 순위 딱지
	/// </summary>
	public UISprite Sprite_RankingGrade;
	
	/// <summary>
	/// 순위 번호
	/// </summary>
	public UILabel Label_RankingNum;
	
	/// <summary>
	/// 플레이어 등급 이미지
	/// </summary>
	public UISprite Sprite_UserInfo_Grade;
	
	/// <summary>
	/// 플레이어 국가 표시셈
	/// </summary>
	public UISprite Sprite_UserInfo_Flag;
	
	/// <summary>
	/// 플레이어 닉네임
	/// </summary>
	public UILabel Label_UserInfo_Nickname;
	
	/// <summary>
	/// 플레이어 등급
	/// </summary>
	public UILabel Label_UserInfo_Grade;
	
	/// <summary>
	/// 샷스코어
	/// </summary>
	public UILabel Label_ShotScore;
	
	/// <summary>
	/// 게임 스코어
	/// EX> + 5
	/// EX> - 10
	/// </summary>
	public UILabel Label_GameScore;
	
	/// <summary>
	/// 도전자 
	/// </summary>
	public UISprite Sprite_Challenges;
	
	/// <summary>
	/// 리벤지
	/// </summary>
	public UISprite Sprite_Revenge;
	
	/// <summary>
	/// 보상 기본 정보
	/// </summary>
	public GameObject GameObject_RewardType;
	
	public UISprite Sprite_RewardType_Left;
	
	public UILabel Label_RewardCount_Left;
	
	public UISprite Sprite_RewardType_Right;
	
	public UILabel Label_RewardCount_Right;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
