/*
 * Drives one licence button on the global stage map, with one button per licence of a theme.
 * Set_HoleInfo stores the theme and licence, sets name and position, and picks Open, Lock or
 * Invisible from the licence's admission conditions. For open licences it shows an event icon or a
 * difficulty icon. Set_State toggles overlays, cloud and collider and, when open, shows cleared
 * missions as a percentage. A newly unlocked licence keeps the theme lock icon until
 * ShowOpenEffect plays the effect and swaps in the licence image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Shared;
public class StageGlobal_HoleItemNew : MonoBehaviour
{
	public GameObject ob_Open;
	public GameObject ob_Lock;
	public UISprite sprite_HoleImg;
	public UILabel label_Name;
	public UILabel label_Progress;
	public UISprite sprite_New;
	public UISprite sprite_now;
	public GameObject start_EF;
	public UIButton button_rewardInfo;
	public GameObject ob_Cloud;

	public GameObject ob_rewardInfo;
	
	public GameObject Effect_Map_Open;
	public GameObject Effect_Map_Open2;

	StageGlobal_Main parent;
	public enum Stage_State
	{
		None = 0,
		Open,
		Lock,
		Invisible
	}

	int whole_star = -1;
	int aquired_star = -1;
	int theme_idx;
	int license_idx;
	int min_license = -1;

	readonly int tuto_index = 900000;

	Stage_State state = Stage_State.Lock;

	/// <summary>
	/// Result of check_condition for this licence; CheckOpenEffect also requires it for STEP_CLEAR
	/// conditions.
	/// </summary>
	bool can_enter;
	bool have_map;
	int map_num;
	
	string map_addr = "resource/ground/{0}.hsd";

	bool is_downloading = false;
	Queue<int> map_down_list = new Queue<int>();

	StageLicenceInfo m_license_info;

	/// <summary>
	/// Indexed directly by (int)difficulty, so difficulty must be 0 to 3.
	/// </summary>
	string[] desc_name = {"level_01", "level_02", "level_03", "level_04"};
	public UISprite sprite_stargauge;
	public UISprite sprite_desc;
	public TweenPosition tween_position;

	public void Set_HoleInfo (StageThemeInfo t_info, StageLicenceInfo l_info, StageGlobal_Main p)
	{
		this.parent = p;

		this.theme_idx = t_info.index;
		this.license_idx = l_info.index;
		this.m_license_info = l_info;
		// Both names are kept so Set_OpenEffect can switch from the theme lock icon to the licence
		// image.
		this.spriteName_Hole = l_info.license_img;
		this.spriteName_Mini = t_info.themeIcon_lock;

		SetHoleSprite(l_info.license_img);
		this.label_Name.text = string.Format("{0} {1}" ,Localization.Get(t_info.name_key), GlobalStageModeData.get_gameidx_number( l_info.index, GlobalStageModeData.StageGameDigit.LICENSE));
		this.gameObject.transform.localPosition = new Vector3((float)l_info.pos_x, (float)l_info.pos_y, 0f);
		
		can_enter = check_condition( l_info.condition );
		if( can_enter == true )
		{
			state = Stage_State.Open;

			// Any stage-clear event for this licence replaces the difficulty icon with the event
			// icon and starts its tween.
			List<EventInfoStageClear> findList = CommonDataCenter.FindStageEventByLicenseIndex(l_info.index);
			bool bFindList = false;
			if (findList.Count > 0)
			{
				bFindList = true;
			}

			if (bFindList)
			{
				sprite_desc.spriteName = "event_icon";
				tween_position.enabled = true;
			}
			else
			{
				sprite_desc.spriteName = this.desc_name[(int)l_info.difficulty];
				tween_position.enabled = false;
			}
			sprite_desc.MakePixelPerfect();
			sprite_desc.transform.localPosition = new Vector3( l_info.diff_x, l_info.diff_y, 0 );

			// Hidden and placed 35 units above the difficulty icon; Set_MissionRewardInfo decides
			// later whether to show it.
			this.button_rewardInfo.gameObject.SetActive( false );
			this.button_rewardInfo.transform.localPosition = new Vector3( l_info.diff_x, l_info.diff_y + 35.0f, 0 );
		}
		else
		{
			// show_type 0 hides a locked licence entirely; any other value shows it locked under
			// the cloud.
			this.state = l_info.show_type == 0 ? Stage_State.Invisible : Stage_State.Lock;
			this.button_rewardInfo.gameObject.SetActive( false );
		}

		Set_State();
		// An open licence that qualifies for the open effect keeps the theme lock icon for now, so
		// the effect can reveal the licence image.
		bool isShowOpenEffect = CheckOpenEffect(m_license_info.condition);
		if( state == Stage_State.Lock || (state == Stage_State.Open && isShowOpenEffect) )
		{
			SetHoleSprite(t_info.themeIcon_lock);
		}
		sprite_HoleImg.MakePixelPerfect();
	}

	public StageLicenceInfo Get_LicenseInfo()
	{
		return this.m_license_info;
	}

	string spriteName_Mini = string.Empty;
	string spriteName_Hole = string.Empty;

	public void Set_MissionRewardInfo(int rewardItemIdx, bool isCleared, bool isRewarded)
	{
		// The button shows only for a positive reward index not yet claimed; ob_rewardInfo is
		// shown only when the mission is cleared.
		if(rewardItemIdx > 0 && !isRewarded)
		{	
			this.button_rewardInfo.gameObject.SetActive( true );
			this.button_rewardInfo.normalSprite = NSUtils.GetSpriteName_TypeIconBig(rewardItemIdx);
			
			if(isCleared)
			{
				this.ob_rewardInfo.gameObject.SetActive(true);
			}
			else
			{
				this.ob_rewardInfo.gameObject.SetActive(false);
			}
		}
		else
		{
			this.button_rewardInfo.gameObject.SetActive( false );
		}
	}

	private void SetHoleSprite(string spriteName)
	{
		sprite_HoleImg.spriteName = spriteName;
		sprite_HoleImg.GetComponent<UIButton>().normalSprite = spriteName;
		sprite_HoleImg.MakePixelPerfect();
	}

	void Set_State()
	{
		// Lock keeps the image and enabled button but disables the BoxCollider; Invisible hides
		// the image and leaves only the cloud.
		switch( state )
		{
			case Stage_State.Open :
				this.ob_Open.gameObject.SetActive( true );
				this.ob_Lock.gameObject.SetActive( false );
				this.ob_Cloud.gameObject.SetActive( false );

				Count_Star();
				this.sprite_HoleImg.gameObject.SetActive(true);
				this.sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.white;
				this.sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
				this.sprite_HoleImg.GetComponent<BoxCollider>().enabled = true;
				break;
			case Stage_State.Lock :
				this.ob_Open.gameObject.SetActive( false );
				this.ob_Lock.gameObject.SetActive( true );
				this.ob_Cloud.gameObject.SetActive( true );
				this.sprite_HoleImg.gameObject.SetActive(true);
				this.sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
				this.sprite_HoleImg.GetComponent<BoxCollider>().enabled = false;
				break;
			case Stage_State.Invisible:
				ob_Open.gameObject.SetActive( false );
				ob_Lock.gameObject.SetActive( false );
				ob_Cloud.gameObject.SetActive( true );
				this.sprite_HoleImg.gameObject.SetActive(false);
				break;
		}
	}

	void Count_Star()
	{
		if( aquired_star >= 0 ) return;

		whole_star = aquired_star = 0;
		// Each mission counts one. For example, 3 cleared of 12 shows 25% and fills the gauge to
		// 0.25. With missing data it shows 0%, and the zeroed counts stop later recounts.
		Global_StageLicence aquire_license_info = CommonDataCenter.m_GlobalStageModeData.get_license_info( license_idx );
		StageLicenceInfo static_license_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetLicenceInfo( license_idx );
		if( aquire_license_info == null || static_license_info == null ) 
		{
			this.label_Progress.text = "0%";
			this.sprite_stargauge.fillAmount = 0f;
			return;
		}
		foreach(Global_StageStep step_data in aquire_license_info.steps.Values )
		{
			int mission_num = step_data.missions.Count;
			for( int i = 0 ; i < mission_num ; ++i )
			{
				if( step_data.missions[ i ].isClear == true )
				{
					aquired_star++;
				}
			}
		}

		foreach( StageStepInfo step_info in static_license_info.step.Values )
		{
			int mission_num = step_info.mission.Count;
			for( int i = 0 ; i < mission_num ; ++i )
			{
				whole_star++;
			}
		}

		// The cast truncates, so 2 of 3 shows 66%.
		label_Progress.text = string.Format("{0}%", (int)((float)aquired_star/ (float)whole_star*100f));
		sprite_stargauge.fillAmount = ( float )aquired_star/( float )whole_star;
		if( sprite_stargauge.fillAmount == 1.0f && start_EF != null && !start_EF.activeSelf )
		{
			start_EF.SetActive( true );
		}


	}

	bool check_condition( List<StageAdmissionCondition> cond )
	{
		// An empty list passes. UPDATE_EXPECTED forces false, and min_license takes the smallest
		// conditionValue1 seen.
		bool result = true;
		for( int i = 0 ; i < cond.Count ; ++i )
		{
			StageAdmissionCondition c = cond[ i ];
			if( min_license < 0 || min_license > c.conditionValue1 )
			{
				min_license = c.conditionValue1;
			}
			switch( c.condition )
			{
				case eStageCondition.HAVE_LICENCE :
					result &= CommonDataCenter.m_GlobalStageModeData.aquired_license >= c.conditionValue1;
					break;
				case eStageCondition.STEP_CLEAR :
					Global_StageStep step = CommonDataCenter.m_GlobalStageModeData.get_step_info( c.conditionValue1 );
					result &= step != null && step.isClear;
					break;
				case eStageCondition.UPDATE_EXPECTED :
					result = false;
					break;
			}
		}
		return result;
	}

	public void ShowOpenEffect()
	{
		// Conditions are rechecked when called, and nothing happens before Set_HoleInfo has stored
		// the licence.
		if(m_license_info == null) return;

		bool isShowOpenEffect = CheckOpenEffect(m_license_info.condition);
		if( isShowOpenEffect )
		{
			StartCoroutine( Set_OpenEffect() );
		}
	}

	private bool CheckOpenEffect( List<StageAdmissionCondition> cond )
	{
		// An empty list returns true. Any HAVE_LICENCE or UPDATE_EXPECTED condition makes it
		// false. Each STEP_CLEAR condition needs can_enter, its step cleared, and no player record
		// for this licence yet.
		bool result = true;
		for( int i = 0 ; i < cond.Count ; ++i )
		{
			StageAdmissionCondition c = cond[ i ];
			if( min_license < 0 || min_license > c.conditionValue1 )
			{
				min_license = c.conditionValue1;
			}
			switch( c.condition )
			{
				case eStageCondition.HAVE_LICENCE :
					result &= false;
					break;
				case eStageCondition.STEP_CLEAR :
					if(can_enter)
					{
						Global_StageLicence aquire_license_info = CommonDataCenter.m_GlobalStageModeData.get_license_info( license_idx );

						// A null progress record for the licence counts as still locked.
						bool isLocked = aquire_license_info==null;

						Global_StageStep step = CommonDataCenter.m_GlobalStageModeData.get_step_info( c.conditionValue1 );
						bool isUnlockedNewLicense = step != null && step.isClear;
						result &= (isUnlockedNewLicense && isLocked);
					}
					else
						result &= false;
					break;
				case eStageCondition.UPDATE_EXPECTED :
					result = false;
					break;
			}
		}
		return result;
	}

	public void OnBtn_RewardInfo()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		// Opens the achievement popup on this licence's infiniteMissionIndex and then hides the
		// stage panel's new-achievement icon; nothing happens if the achievement panel isn't
		// found.
		UIPanel panel = PanelManager.GetPanel("Panel_Achievement");
		if(panel != null)
		{
			Panel_AchievementList panel_achievement = panel.GetComponent<Panel_AchievementList>();
	
			panel_achievement.ShowPopup(m_license_info.infiniteMissionIndex);

			UIPanel panelStage = PanelManager.GetPanel("Panel_StageGlobal_Main");
			if( panelStage != null )
			{
				StageGlobal_Main sgm = panelStage.GetComponent<StageGlobal_Main>();
				sgm.HideNewAchievementIcon();
			}
		}
	}

	public void OnBtn_Stage()
	{
		SoundManager.PlayEffectSound( eEffectSound.SHOW_THEME_POPUP );
		
		if( is_downloading == true )
		{
			PopupManager.ViewPopup1( Localization.Get( "STAGE_BUTTON_RESOURCE_DOWNLOADING" ), null, PopupColorType.Blue );
		}
		else
		{
			// Only Open reacts, passing license_idx rather than theme_idx to Show_Theme; Lock and
			// Invisible taps only play the sound.
			switch( state )
			{
				case Stage_State.Open :
					parent.Show_Theme( license_idx );
					break;
				case Stage_State.Lock :
					break;
				case Stage_State.Invisible:
					break;
			}	
		}
	}
	
	public IEnumerator Set_OpenEffect()
	{
		//CHANGE BEFORE
		SetHoleSprite(spriteName_Mini);

		// Both effects are toggled off then on before the two-second wait, after which the licence
		// image replaces the lock icon and the parent flag is cleared.
		Effect_Map_Open.gameObject.SetActive( false );
		Effect_Map_Open2.gameObject.SetActive( false );
		Effect_Map_Open.gameObject.SetActive( true );
		Effect_Map_Open2.gameObject.SetActive( true );
		
		yield return new WaitForSeconds( 2.0f );

		//CHANGE AFTER
		SetHoleSprite(spriteName_Hole);
		
		StageGlobal_Main.is_new_theme_open = false;
	}
	
	public void Set_NowLicense()
	{
		// Only turns the marker on; nothing in this class turns it off.
		this.sprite_now.gameObject.SetActive( true );
	}
	
	public int Theme_Idx()
	{
		return theme_idx;
	}

	public bool Can_Enter()
	{
		return can_enter;
	}

	public Stage_State Get_State()
	{
		return state;
	}
}
