/*
 * Fills one row of the win ranking board from values the list's item callback passes in: a rank
 * badge or number, country flag, name, win and play counts, and score. A row whose nickname equals
 * the logged-in user's gameNick is drawn in yellow, with highlighted backgrounds and info button.
 * Clicking the row stores the nickname and the return panel name in CommonDataCenter, then opens
 * the profile scene.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 승리랭킹 보드 하나하나의 슬롯 관리자
/// </summary>
public class PVP_WinningRankingItem : MonoBehaviour 
{
	public UILabel label_Ranking;
	public UISprite sprite_Ranking;
	public UISprite sprite_Info;
	public UISprite sprite_Country;
	
	public UILabel label_Name;
	public UILabel label_WinAndGame;
	public UILabel label_Score;
	
	public UILabel labelText;
	
	public UISprite[] sprite_ItemBackgrounds;
	
	/// <summary>
	/// Indexed directly by rank, so ranks 1 to 3 map to entries 1 to 3 and entry 0 is never used.
	/// </summary>
	private readonly string[] rankingSpriteNames = new string[]{ string.Empty, "icon_rank_01", "icon_rank_02", "icon_rank_03"};
	private readonly string[] itemSpriteNames = new string[]{"box_30", "box_35", "box_36" };
	private readonly string[] infoSpriteNames = new string[]{ "bt_02", "bt_01" };
	private readonly string[] countrySpriteNames = new string[]{"Flag_Korea", "Flag_Canada", "Flag_China", "Flag_France", "Flag_Japan", "Flag_Uk", "Flag_Usa" };
	
	private bool isMe;
	
	void Awake()
	{
		isMe = false;
	}
	
	void OnEnable ()
	{
		labelText.text = Localization.Get ("PVP_RANKING_INFO"); 
	}
	
	void Update () 
	{
	
	}
	
	// 데이터 셋팅
	public void SetData(int rank, string countryCodeName, string nickName, int winCount, int playNum, int score)
	{
		isMe = false;
		// The match is exact and case-sensitive, and gameNick must be non-null for Equals to be
		// called on it.
		if(CommonDataCenter.m_userInfo.gameNick.Equals(nickName))
		{
			isMe = true;
		}
		
		// 승수랭킹의 경우 10등 이상이면 아무런 순위번호도 주어지지 않는다.
		if(rank == -1)
		{
			label_Ranking.gameObject.SetActive(true);
			sprite_Ranking.gameObject.SetActive(false);
			label_Ranking.text = "-";
			label_Ranking.color = isMe ? Color.yellow : Color.white;
			
		}
		// 1 - 3위는 이미지로 출력
		else if(rank <= 3)
		{
			// Reached for any rank up to 3 other than -1; the rank itself is the table index, e.g.
			// rank 2 shows icon_rank_02.
			label_Ranking.gameObject.SetActive(false);
			sprite_Ranking.gameObject.SetActive(true);
			sprite_Ranking.spriteName = rankingSpriteNames[rank];
			
		}
		// 4 - 10위는 텍스트로 출력
		else
		{
			label_Ranking.gameObject.SetActive(true);
			sprite_Ranking.gameObject.SetActive(false);
			label_Ranking.text = rank.ToString();
			label_Ranking.color = isMe ? Color.yellow : Color.white;
		}
		
		// The country code is lowercased before the lookup; when no entry is found, the flag keeps
		// whatever sprite the row showed before.
		Global_CountryInfo countryInfo = ThreadSafeSingleton<Global_CountryInfoTable>.Instance.GetInfo(countryCodeName.ToLower());		

		if(countryInfo != null)
		{
			sprite_Country.spriteName = countryInfo.countryRes;			
		}
		else
		{
			
		}

		
		label_Name.text = nickName;
		label_Name.color = isMe ? Color.yellow : Color.white;
		label_WinAndGame.text = string.Format("{0:n0} / {1:n0}", winCount,playNum);
		label_WinAndGame.color = isMe ? Color.yellow : Color.white;
		
		label_Score.text = string.Format("{0:n0}", score);
		label_Score.color = isMe ? Color.yellow : Color.white;
		
		// For other players, background 0 gets box_35 and every other background gets box_30. For
		// the user, backgrounds 0 and 2 get box_36 and the rest get box_35.
		for(int i = 0; i < sprite_ItemBackgrounds.Length; i++)
		{
			if(i == 0)
			{
				sprite_ItemBackgrounds[i].spriteName = isMe ? itemSpriteNames[2] : itemSpriteNames[1];			
			}
			else if(i == 2)
			{
				sprite_ItemBackgrounds[i].spriteName = isMe ? itemSpriteNames[2] : itemSpriteNames[0];						
			}
			else
			{
				sprite_ItemBackgrounds[i].spriteName = isMe ? itemSpriteNames[1] : itemSpriteNames[0];									
			}
		}
		
		sprite_Info.spriteName = isMe ? infoSpriteNames[1] : infoSpriteNames[0];		
		// The button's normal sprite is set to match, so the button keeps this sprite when it
		// returns to its normal state.
		sprite_Info.GetComponent<UIButton>().normalSprite = sprite_Info.spriteName;
	}
	
	public void OnClick_UserInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		CommonDataCenter.m_IsWithChallengers = true;
		CommonDataCenter.beforePanelName = "Popup_WinningRanking";
		// The nickname comes from the label SetData filled, and all three values are set before
		// the scene is pushed.
		CommonDataCenter.selectUserNickname = label_Name.text;
		SceneChanger.instance.LoadLevelAndPushStack ("Scene_ProfileInfo");
	}
	
}
