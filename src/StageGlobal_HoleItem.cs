/*
 * Drives one theme button on the global stage map. Set_HoleInfo reads the theme from
 * Global_StageTable and opens it if any licence's admission conditions pass. For open themes it
 * also queues ground maps that are missing or outdated on disk, then applies the state to the
 * child objects through Set_State. Map_Download and Map_Download_End move the item into and out of
 * the Update states. OnBtn_Stage routes taps by state to the PVP scene, a download popup or the
 * parent's Show_Theme.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class StageGlobal_HoleItem : MonoBehaviour
{
	public GameObject ob_Open;
	public GameObject ob_Lock;
	public GameObject ob_Update;
	public GameObject ob_VSMode;
	public UISprite sprite_HoleImg;
	public UILabel label_Name;
	public UILabel label_Progress;
	public UISprite sprite_star;
	public UISprite sprite_star2;
	public UISprite sprite_New;
	public UISprite sprite_Tuto;
	public GameObject start_EF;
	
	public UISprite sprite_mini;
	public GameObject Btn_Update;
	public UILabel label_Complete;
	public UILabel label_Percent;
	public UISprite sprite_Fill;
	public UISlider sprite_Gauge;
	public GameObject Effect_Map_Open;
	public GameObject Effect_Map_Open2;

	StageGlobal_Main parent;

	enum Stage_State{
		None = 0,
		Open,
		Lock,
		Update,
		Update_Lock
	}

	/// <summary>
	/// -1 means the totals have not been counted yet; Count_Star tests aquired_star so it counts
	/// only once per item.
	/// </summary>
	int whole_star = -1;
	int aquired_star = -1;
	int theme_idx;
	/// <summary>
	/// Smallest conditionValue1 seen in any checked condition, compared with the player's
	/// aquired_license to decide whether the open effect plays.
	/// </summary>
	int min_license = -1;

	readonly int vs_index = 910000;
	readonly int tuto_index = 900000;

	Stage_State state = Stage_State.Lock;

	bool have_map;
	/// <summary>
	/// Number of distinct maps in the theme, set as a side effect of get_theme_map_list and used as
	/// the denominator for download progress.
	/// </summary>
	int map_num;
	
	string map_addr = "resource/ground/{0}.hsd";

	bool is_downloading = false;
	/// <summary>
	/// Map indices still needing a download; progress is 1 minus its Count over map_num.
	/// </summary>
	Queue<int> map_down_list = new Queue<int>();

	void Update()
	{
		// While downloading, the fill sprite wraps every two seconds (0.5 per second) and the
		// gauge shows queued maps left, e.g. 2 left of 8 gives 1 - 2/8 = 75%.
		if( is_downloading )
		{
			sprite_Fill.fillAmount += ( Time.deltaTime*0.5f );
			if( sprite_Fill.fillAmount >= 1.0f )
			{
				sprite_Fill.fillAmount = 0;
			}
			
			int left_map = map_down_list.Count;
			float percent = 1.0f - ( float )left_map/( float )map_num;
			
			label_Percent.text = ( int )( percent*100 ) + "%";
			sprite_Gauge.value = percent;
		}
	}
	
	public void Set_HoleInfo( StageThemeInfo info, StageGlobal_Main p )
	{
		parent = p;
		theme_idx = info.index;

		// Theme data is re-read from the table by index; if none exists the method returns before
		// any state or visuals are applied.
		StageThemeInfo theme_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo( theme_idx );
		if( theme_info == null ) return;

		sprite_HoleImg.spriteName = theme_info.img;
		sprite_HoleImg.GetComponent<UIButton>().normalSprite = theme_info.img;
		label_Name.text = Localization.Get( info.name_key );
		gameObject.transform.localPosition = new Vector3( ( float )info.posX, ( float )info.posY, 0.0f );

		// 라이센스 해금 조건 검사
		bool is_open = false;
		// OR across licences, AND within one licence. |= still evaluates check_condition for every
		// licence, so min_license ends as the minimum over all of them.
		foreach( StageLicenceInfo each in info.licence.Values )
		{
			is_open |= check_condition( each.condition );
		}

		if( is_open == true )
		{
			// Only open themes check their maps, so for locked ones have_map stays false and
			// map_down_list stays empty.
			have_map = check_map( theme_info );
			state = Stage_State.Open;
			// The effect plays only while the parent flags a new theme opening and this theme's
			// lowest required licence equals the player's current licence.
			if( StageGlobal_Main.is_new_theme_open == true && min_license == CommonDataCenter.m_GlobalStageModeData.aquired_license )
			{
				StartCoroutine( Set_OpenEffect() );
			}
		}
		else
		{
			if(theme_idx == vs_index)
				state = Stage_State.Open;
			else
				state = Stage_State.Lock;
		}

		Set_State();

		// The lock icon replaces the theme image after Set_State, and pixel-perfect sizing then
		// follows whichever sprite is set.
		if( state == Stage_State.Lock )
		{
			sprite_HoleImg.spriteName = theme_info.themeIcon_lock;
			sprite_HoleImg.GetComponent<UIButton>().normalSprite = theme_info.themeIcon_lock;
		}
		sprite_HoleImg.MakePixelPerfect();
		
		if(theme_idx == vs_index)
		{
			return;
		}

		// The step index is the theme's STEP digit plus 1010. With no such step in the table the
		// theme is forced back to Lock, while the sprite chosen above is kept.
		int step_idx = GlobalStageModeData.transfer_gameidx( theme_idx, GlobalStageModeData.StageGameDigit.STEP ) + 1010;
		var step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo( step_idx );
		if( step_info == null )
		{
			state = global::StageGlobal_HoleItem.Stage_State.Lock;
			Set_State();
		}
	}

	void Set_State()
	{
		// Count_Star runs only in the Open case, so stars are counted only for open themes.
		switch( state )
		{
			case Stage_State.Open :
				ob_Open.gameObject.SetActive( true );
				ob_Lock.gameObject.SetActive( false );
				ob_Update.gameObject.SetActive( false );
				ob_VSMode.gameObject.SetActive(theme_idx == vs_index);
				Count_Star();
				sprite_Tuto.gameObject.SetActive( theme_idx == tuto_index );
				sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.white;
				sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
				break;
			case Stage_State.Update :
				ob_Open.gameObject.SetActive( false );
				ob_Lock.gameObject.SetActive( false );
				ob_Update.gameObject.SetActive( true );
				// The download button shows only while maps are missing; the completion label
				// shows only when none are.
				Btn_Update.gameObject.SetActive( !have_map );
				label_Complete.text = Localization.Get( "STAGE_BUTTON_RESOURCE_DOWN_FINISH" );
				label_Complete.gameObject.SetActive( have_map );
				if( have_map )
				{
					sprite_Gauge.value = 100.0f;
					label_Percent.text = "100%";
				}
				else
				{
					float percent = 1.0f - ( float )map_down_list.Count/( float )map_num;
					sprite_Gauge.value = percent;
					label_Percent.text = ( int )( percent*100 ) + "%";
				}
				ob_VSMode.gameObject.SetActive(false);
				sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.gray;
				break;
			case Stage_State.Lock :
			case Stage_State.Update_Lock :
				ob_Open.gameObject.SetActive( false );
				// Lock and Update_Lock share this branch. Only Lock shows the lock overlay and
				// keeps the button enabled; Update_Lock disables it.
				ob_Lock.gameObject.SetActive( state == Stage_State.Lock );
				ob_Update.gameObject.SetActive( false );
				ob_VSMode.gameObject.SetActive(false);
				sprite_HoleImg.GetComponent<UIButton>().isEnabled = state == Stage_State.Lock;
				break;
		}
	}
	
	void Count_Star()
	{
		// Any later call returns here once the totals below have been set.
		if( aquired_star >= 0 ) return;

		whole_star = aquired_star = 0;
		Global_StageTheme theme_info = CommonDataCenter.m_GlobalStageModeData.get_theme_info( theme_idx );
		StageThemeInfo static_theme_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo( theme_idx );
		if( theme_info == null || static_theme_info == null ) return;

		// Acquired stars add the star value of each cleared mission in the player's progress data.
		foreach( Global_StageLicence licence_data in theme_info.licences.Values )
		{
			foreach( Global_StageStep step_data in licence_data.steps.Values )
			{
				int mission_num = step_data.missions.Count;
				for( int i = 0 ; i < mission_num ; ++i )
				{
					if( step_data.missions[ i ].isClear == true )
					{
						aquired_star += step_data.missions[ i ].star;
					}
				}
			}
		}

		// The total adds each mission's level from the static table, so the two totals come from
		// different sources.
		foreach( StageLicenceInfo licence_info in static_theme_info.licence.Values )
		{
			foreach( StageStepInfo step_info in licence_info.step.Values )
			{
				int mission_num = step_info.mission.Count;
				for( int i = 0 ; i < mission_num ; ++i )
				{
					whole_star += step_info.mission[ i ].level;
				}
			}
		}

		// The star sprites and label appear only after a star is earned. For example, 12 of 48
		// stars fills the second star sprite to 0.25.
		sprite_star.gameObject.SetActive( aquired_star > 0 );
		sprite_star2.gameObject.SetActive( aquired_star > 0 );
		label_Progress.gameObject.SetActive( aquired_star > 0 );
		label_Progress.text = "[ffff00]" + aquired_star + "[ffffff] / " + whole_star;
		sprite_star2.fillAmount = ( float )aquired_star/( float )whole_star;
		// Shown only at full completion and only if not already active.
		if( sprite_star2.fillAmount == 1.0f && start_EF != null && !start_EF.activeSelf )
		{
			start_EF.SetActive( true );
		}
	}

	bool check_condition( List<StageAdmissionCondition> cond )
	{
		// Every condition must pass, so an empty list returns true. Each conditionValue1 is folded
		// into min_license whatever the condition type.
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
				// Forces false outright; later HAVE_LICENCE or STEP_CLEAR checks use &= and cannot
				// restore true.
				case eStageCondition.UPDATE_EXPECTED :
					result = false;
					break;
			}
		}
		return result;
	}

	bool check_map( StageThemeInfo theme_info )
	{
		// A map is queued if its file can't be loaded or its version doesn't match. Maps absent
		// from Global_MapTable are skipped, and the result is true only when none are queued.
		List<int> theme_map_list = get_theme_map_list( theme_info.licence );
		for( int i = 0 ; i < theme_map_list.Count ; ++i )
		{
			int map_idx = theme_map_list[ i ];
			GlobalMapInfo minfo = Global_MapTable.GetGlobalMapInfo( map_idx );
			if( minfo == null ) continue;

			byte[] map_file;
			if ( !DataManager.LoadFile(string.Format( map_addr, minfo.modelName ), out map_file, false) ) 
			{
				map_down_list.Enqueue( map_idx );
			}
			else
			{
				if(!ResourceManager.IsVersionMatched(map_file, minfo.modelName, Shared.eResourceGroup.Ground, false))
				{
					map_down_list.Enqueue( map_idx );
				}
			}
		}
		return map_down_list.Count == 0;
	}
	
	List<int> get_theme_map_list( Dictionary<int, StageLicenceInfo> licences )
	{
		// Collects distinct map indices across all licences and steps in first-seen order.
		List<int> result = new List<int>();
		foreach( StageLicenceInfo licence in licences.Values )
		{
			foreach( StageStepInfo step in licence.step.Values )
			{
				for( int i = 0 ; i < step.baseInfo.map.Count ; ++i )
				{
					int map_i = step.baseInfo.map[ i ];
					if( !result.Contains( map_i ) )
					{
						result.Add( map_i );
					}
				}
			}
		}
		this.map_num = result.Count;
		return result;
	}

	public void Map_Download()
	{
		// The vs theme and locked themes go to Update_Lock so Map_Download_End can tell them
		// apart; every other theme goes to Update.
		if( theme_idx == vs_index || state == Stage_State.Lock )
		{
			state = Stage_State.Update_Lock;
		}
		else
		{
			state = Stage_State.Update;
		}
		Set_State();
	}

	public void Map_Download_End()
	{
		// The vs theme and any state other than Update_Lock return to Open; only a non-vs
		// Update_Lock item goes back to Lock.
		if( state != Stage_State.Update_Lock || theme_idx == vs_index )
		{
			state = Stage_State.Open;
		}
		else if( state == Stage_State.Update_Lock )
		{
			state = Stage_State.Lock;
		}
		Set_State();
	}
	
	public void OnBtn_Stage()
	{
		SoundManager.PlayEffectSound( eEffectSound.SHOW_THEME_POPUP );
		// The vs theme ignores state and pushes the PVP scene.
		if(theme_idx == vs_index)
		{
			SceneChanger.instance.LoadLevelAndPushStack( "Scene_PVPMainGlobal");
			return;	
		}
		if( is_downloading == true )
		{
			PopupManager.ViewPopup1( Localization.Get( "STAGE_BUTTON_RESOURCE_DOWNLOADING" ), null, PopupColorType.Blue );
		}
		else
		{
			// Open and Lock both hand the theme to the parent; Update_Lock taps only play the
			// sound.
			switch( state )
			{
				case Stage_State.Open :
					parent.Show_Theme( theme_idx );
					break;
				case Stage_State.Update :
					if( have_map == true )
					{
						PopupManager.ViewPopup1( Localization.Get( "STAGE_BUTTON_RESOURCE_ALREADY_DOWN" ), null, PopupColorType.Blue );
					}
					else
					{
						// The popup's number is 2.3 times the queued map count, e.g. 4 maps gives
						// 9.2; confirming calls Process_Map_Download.
						PopupManager.ViewPopup2( string.Format( Localization.Get( "STAGE_BUTTON_RESOURCE_DOWN_INFO" ), ( 2.300f*( float )map_down_list.Count ) ), Process_Map_Download , null, PopupColorType.Yellow );
					}
					break;
				case Stage_State.Lock :
					parent.Show_Theme( theme_idx );
					break;
			}	
		}
	}

	public void Process_Map_Download()
	{
	}
	
	public IEnumerator Set_OpenEffect()
	{
		// After two seconds the parent's is_new_theme_open flag is cleared; the effects are left
		// active.
		Effect_Map_Open.gameObject.SetActive( true );
		Effect_Map_Open2.gameObject.SetActive( true );
		
		yield return new WaitForSeconds( 2.0f );
		
		StageGlobal_Main.is_new_theme_open = false;
	}
	
	public int Theme_Idx()
	{
		return theme_idx;
	}
}
