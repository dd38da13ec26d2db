/*
 * Runs the in-game skill picker for the equipped club skin. Init builds one cloned item per
 * resolvable skill, OnBtn_Open toggles the list, and Update animates the grid panel's clip region
 * open or shut. Select_Skill checks the skill's ground or club condition, undoes any applied skill
 * and sends a use request. Response_Use_Skill records the used index and remaining count on
 * success, then toggles the list. Apply_Skill adds the skill's ability bonus, updates the selected
 * slot, starts the skill production and moves the camera, and Reset_Skill removes the bonus;
 * is_used and selected_skill are the state these calls share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InGameUI_SkillChanger : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it stays null until Start has run; items and the
	/// production banner reach the changer through it.
	/// </summary>
	public static InGameUI_SkillChanger instance;
	/// <summary>
	/// The one slot that shows the applied skill, or the empty state with the remaining count,
	/// apart from the list items cloned from item.
	/// </summary>
	public InGameUI_SkillChangerItem selected_skill_item;
	public UIGrid parent;
	public InGameUI_SkillChangerItem item;
	/// <summary>
	/// Its clip region is what Update resizes to reveal or hide the grid.
	/// </summary>
	public UIPanel grid_panel;
	public GameObject SkillBtn_EF;
	public UIButton Btn_SkillList;

	/// <summary>
	/// True while Update is easing the clip region toward target_size; it is cleared once the width
	/// snaps.
	/// </summary>
	bool is_moving = false;
	public bool is_going_out = false;
	/// <summary>
	/// Opening sets this to child count times cell width plus 10, closing sets it to 0.
	/// </summary>
	float target_size;
	/// <summary>
	/// Keeps Init from cloning items twice; only Reset_Init clears it.
	/// </summary>
	bool is_init = false;
	/// <summary>
	/// Set last in Apply_Skill and cleared by Reset_Skill, so it marks a bonus that is currently
	/// added to CommonDataCenter.
	/// </summary>
	public bool is_used = false;

	Shared.Global_SkillInfo selected_skill;

	List<InGameUI_SkillChangerItem> skill_list;

	public Shared.Global_SkillInfo m_selected_skill
	{
		get { return selected_skill; }
	}


	void Start()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		if( is_moving )
		{
			var baseClip = grid_panel.baseClipRegion;
			// The offset and the width lerp at different rates (3 and 10 times deltaTime), so the
			// width settles first; e.g. from 0 toward 300 at deltaTime 0.016 the width becomes 48
			// and the offset -7.2.
			grid_panel.baseClipRegion = new Vector4(
				-Mathf.Lerp(baseClip.z / 2f, target_size / 2f, Time.deltaTime * 3),
				baseClip.y
				, Mathf.Lerp(baseClip.z, target_size, Time.deltaTime * 10),
				parent.cellHeight);
			
			// The test uses the width from before this frame's lerp, so it snaps one frame after
			// the gap drops under 1 unit.
			if( System.Math.Abs(baseClip.z - target_size) < 1f )
			{
				// An open list keeps one cell of height, while a closed one gets zero height so
				// nothing shows.
				if( is_going_out )
				{
					grid_panel.baseClipRegion = new Vector4(-target_size / 2f,
					                                        baseClip.y,
					                                        target_size,
					                                        parent.cellHeight);
				}
				else
				{
					grid_panel.baseClipRegion = new Vector4(-target_size / 2f,
					                                        baseClip.y,
					                                        target_size,
					                                        0f);
				}

				is_moving = false;
			}
		}
	}

	public void Init( int skill_idx = 0 )
	{
		// A repeat call only rechecks each item's dimming and ignores skill_idx; the items are
		// rebuilt only after Reset_Init.
		if( is_init == true )
		{
			for (int i = 0; i < skill_list.Count; i++) {
				skill_list[i].Update_Sprite( 0, true );	
			}
			
			return;
		}

		skill_list = new List<InGameUI_SkillChangerItem>();

		Shared.Global_ClubSkinItemInstance s_item = CommonDataCenter.GetCharacterDetail().club_skin_instance;

		// skill_index and skill_level are parallel lists, and the level is 1-based into the
		// table's per-level list; level 3 takes entry 2, and a level above the count skips that
		// skill.
		for (int i = 0; i < s_item.skill_index.Count; i++) {
			List<Shared.Global_SkillInfo> skill_info = Shared.Global_SkillTable.GetInfo(s_item.skill_index[i]);

			if (skill_info == null) {
				continue;
			}
			
			if (skill_info.Count < s_item.skill_level[i]) {	
				continue;
			}
				
			Shared.Global_SkillInfo skill = skill_info[s_item.skill_level[i] - 1];
		
			// Each clone goes under the grid at unit scale and zero position so that Reposition
			// can lay it out.
			InGameUI_SkillChangerItem skill_item = Instantiate(item) as InGameUI_SkillChangerItem;
			skill_item.transform.parent = parent.transform;
			skill_item.transform.localScale = Vector3.one;
			skill_item.transform.localPosition = Vector3.zero;
				
	
			skill_item.Set_Info(skill);
	
			skill_list.Add(skill_item);

		}

		// Passing 0 leaves the selected slot in its empty state, showing the remaining count.
		selected_skill_item.Update_Sprite( skill_idx );

		parent.repositionNow = true;
		parent.Reposition();

		// Reaching here with the list open makes OnBtn_Open close it, because the open state
		// bypasses its disable checks.
		if (is_going_out)
		{
			OnBtn_Open();
		}

		SkillBtn_EF.gameObject.SetActive(GameManager.instance.ShotInfo.shot_init.remain_skill_count > 0);

		is_init = true;
	}


	public void Select_Skill( Shared.Global_SkillInfo skill )
	{
		// A failed condition sends nothing and keeps the earlier selection.
		if (Check_Condition(skill) == false) {
			return;
		}

		// The earlier bonus is removed before the new request, so two skills never hold bonuses
		// together.
		if( is_used )
		{
			Reset_Skill();
		}

		selected_skill = skill;

		SendPK_CS_USE_SKILL(selected_skill.skill_index);
	}

	public bool Check_Condition( Shared.Global_SkillInfo skill_info )
	{
		// Any condition value not listed below carries no restriction.
		switch ( (Shared.eSkillRestrictionType) skill_info.condition )
		{
		case Shared.eSkillRestrictionType.ON_ROUGH_BUNKER:
			return (GameManager.shot_land_type == Shared.eShotLandType.ROUGH) || (GameManager.shot_land_type == Shared.eShotLandType.BUNKER);

		case Shared.eSkillRestrictionType.NOT_ON_GREEN:
			return (GameManager.shot_land_type != Shared.eShotLandType.GREEN);

		case Shared.eSkillRestrictionType.CAN_USE_PUTTER:
			return InGameUI_ClubChanger.instance.can_use_putter();
		}
		
		return true;
	}

	void SendPK_CS_USE_SKILL( int idx )
	{
		JALMETEC_PACKET.CS_UseSkillGlobal msg = new JALMETEC_PACKET.CS_UseSkillGlobal();

		msg.skillIndex = idx;
		// The request carries the skill index together with the current ground tag and the
		// selected club detail type.
		msg.currentGround = Ball.RayCastGroundTagEnum_Static();
		msg.clubType = (Shared.eClubDetailType) GameManager.selected_club_kind_detail;

		string jsonData = LitJson.JsonMapper.ToPacketJson(msg, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/GAME/UseSkill.aspx", jsonData,
		                                              new PacketManager.ResponseFunc(Response_Use_Skill), true, false);
	}

	IEnumerator Response_Use_Skill(WWW www)
	{
		yield return www;

		// A transport error ends the coroutine without a popup or an error report.
		if( www.error == null )
		{
			JALMETEC_PACKET.SC_UseSkillGlobal spacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_UseSkillGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			// memcached가 오류 난 경우
			if ( spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR )
			{
				// 팝업 메시지 처리
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			
			// 오류 처리
			switch ( spacket.error_info.error_code )
			{
			// Only this code gets a popup of its own; the other listed codes do nothing here, and
			// every non-success result falls to SendErrorReport below.
			case Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME:
				PacketManager.Instance.ShowNotExistsProgressGame();
				break;
				
			case Shared.eErrorCode.ERR_CAN_NOT_FOUND_CURRENT_SHOT_INFO:
				break;
				
			case Shared.eErrorCode.ERR_CAN_NOT_USE_SKILL_AFTER_DO_SHOT:
				break;
				
			case Shared.eErrorCode.ERR_EXCEED_AVAILABLE_SKILL_COUNT:
				break;
				
			case Shared.eErrorCode.ERR_ALREADY_EXISTS_APPLY_SKILL:
				break;

			case Shared.eErrorCode.ERR_EQUIP_CLUB_SKIN_NOT_FOUND:
				break;

			case Shared.eErrorCode.ERR_CLUB_SKIN_DO_NOT_INCLUDED_REQUEST_SKILL:
				break;
			}
			
			if ( spacket.error_info.error_code == Shared.eErrorCode.SUCCESS )
			{
				// selected_skill was set by Select_Skill before the request was sent, and the
				// server's usableSkillCount replaces the local count.
				GameManager.instance.ShotInfo.shot_init.used_skill_idx = selected_skill.skill_index;
				GameManager.instance.ShotInfo.shot_init.remain_skill_count = spacket.usableSkillCount;

				GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

				OnBtn_Open();
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	
		yield break;
	}


	
	public void Apply_Skill( int skill_idx )
	{
		// Index 0 means no skill, and a skill that is already applied blocks another until
		// Reset_Skill runs.
		if( is_used || skill_idx == 0 )
		{
			return;
		}

		// Any pending environment event blocks the skill.
		if(CommonDataCenter.game_environment.events != null)
		{
			if(CommonDataCenter.game_environment.events.Count > 0){
				return;
			}
		}

		// With no selection, the index is resolved against the club skin the same way Init does
		// it; if several entries match, the last valid one wins.
		if (selected_skill == null)
		{
			Shared.Global_ClubSkinItemInstance s_item = CommonDataCenter.GetCharacterDetail().club_skin_instance;
			
			for (int i = 0; i < s_item.skill_index.Count; i++) {
				if (s_item.skill_index[i] != skill_idx) {
					continue;
				}
				
				List<Shared.Global_SkillInfo> skill_info = Shared.Global_SkillTable.GetInfo(s_item.skill_index[i]);
				
				if (skill_info == null) {
					continue;
				}
				
				if (skill_info.Count < s_item.skill_level[i]) {	
					continue;
				}
				
				selected_skill = skill_info[s_item.skill_level[i] - 1];
			}
		}

		if( selected_skill == null )
		{
			return;
		}
 
		// A selection made for a different index aborts, leaving is_used false.
		if( selected_skill.skill_index != skill_idx )
		{
			return;
		}

		// Only these nine skill types add an ability bonus; any other index still updates the
		// slot, the production and the camera below.
		switch ( (Shared.eActiveSkill) selected_skill.skill_index )
		{
			case Shared.eActiveSkill.SAFETY:
			case Shared.eActiveSkill.WIND:
			case Shared.eActiveSkill.RCURVE:
			case Shared.eActiveSkill.LCURVE:
			case Shared.eActiveSkill.POWER:
			case Shared.eActiveSkill.SHOTZONEINC:
			case Shared.eActiveSkill.SLOWGAUGE:
			case Shared.eActiveSkill.GUIDEINC:
			case Shared.eActiveSkill.AREADEC:
			CommonDataCenter.AddAbility(
				new AbilityHelper.AbilityBonus((Shared.eEnchantBonusType)selected_skill.option_cd, selected_skill.option_value));
			if(selected_skill.skill_index == 516){
				GameManager.instance.isPuttingGuide = false;
			}
			break;
		}
		
		selected_skill_item.Update_Sprite( selected_skill.skill_index );
		
		SkillBtn_EF.gameObject.SetActive(GameManager.instance.ShotInfo.shot_init.remain_skill_count > 0);

		// Index 0 makes StartProduction read this changer's selected skill.
		InGameUIGlobal.instance.SkillProductionStart(0, 0);	// 발동 스킬 연출
		
		// Club group 4 resets the drag delta and takes the putt-ready transition, and every other
		// group takes the normal shot transition.
		if( GameManager.select_club_group == 4 )
		{
			CameraDrag.delta = Vector2.zero;
			CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToPut);
		}
		else
		{
			CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
		}

		is_used = true;
	}

	//초기화
	public void Reset_Init()
	{
		// Inactive children are included, and DestroyImmediate empties the grid at once so the
		// next Init lays out only new clones.
		InGameUI_SkillChangerItem[] skill_list = parent.GetComponentsInChildren<InGameUI_SkillChangerItem>(true);

		for (int i = 0; i < skill_list.Length; i++) {
			DestroyImmediate(skill_list[i].gameObject);
		}

		is_init = false;
	}

	public void Reset_Skill()
	{
		// This does nothing unless Apply_Skill completed, so a bonus is never removed without
		// being added first.
		if( is_used == false )
		{
			return;
		}

		if (selected_skill == null) {
			return;
		}

		CommonDataCenter.RemoveAbility(new AbilityHelper.AbilityBonus((Shared.eEnchantBonusType) selected_skill.option_cd,
		                                                              selected_skill.option_value));

		// Effects are destroyed only when the shot record still holds a used skill.
		if (GameManager.instance.ShotInfo.shot_init.used_skill_idx > 0) {
			GameManager.instance.ShotInfo.shot_init.used_skill_idx = 0;

			EffectGenerator.DestroyAllEffect();
		}
		selected_skill = null;
		selected_skill_item.Reset_Skill();

		SkillBtn_EF.gameObject.SetActive(GameManager.instance.ShotInfo.shot_init.remain_skill_count > 0);

		is_used = false;

		//발동 스킬 연출 처리
		InGameUIGlobal.instance.SkillProduction.gameObject.SetActive(false);
	}

	public void OnBtn_Open()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		//튜토에서 막기
		if( Tutorial_Manager.Instance.is_tutorial )
		{
			PopupManager.ViewPopup1( Localization.Get("POPUP1_196"), null, PopupColorType.Blue );

			return;
		}

		// Opening is refused when no skill is applied and the remaining count is below 1, but
		// closing is always allowed; e.g. with a count of 0 the list won't open, yet an open list
		// still closes.
		bool is_disable = false;

		if (is_used == false) {
			is_disable |= (GameManager.instance.ShotInfo.shot_init.remain_skill_count < 1);
		}

		if (is_going_out) {
			is_disable = false;
		}

		if( is_disable )
		{
			return;
		}

		is_moving = true;
		is_going_out = !is_going_out;

		if (is_going_out) {
			// Three children at a cell width of 100 give a target of 310.
			target_size = parent.GetChildList().Count * parent.cellWidth + 10f;
			Btn_SkillList.normalSprite = "ob_16";
		} else {
			target_size = 0f;
			Btn_SkillList.normalSprite = "ob_17";
		}

		// The grid is moved back to the panel origin so the animated clip lines up with it.
		parent.transform.localPosition = Vector3.zero;
	}
}
