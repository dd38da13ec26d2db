/*
 * Draws one skill entry, used both for the cloned list items and for the changer's selected slot.
 * Set_Info caches a skill, and Update_Sprite draws either its icon, name and level or an empty
 * slot with the remaining skill count. Check_Condi dims the icon when the changer's condition
 * check fails. A press hands the cached skill to the changer's Select_Skill.
 */
using UnityEngine;
using System.Collections.Generic;


public class InGameUI_SkillChangerItem : MonoBehaviour
{
	public UIButton Skill_Bg;
	public UISprite Sprite_Skill;
	public UILabel Label_Name;
	public UILabel Label_Num;
	public UILabel Label_Level;

	/// <summary>
	/// A null value means the empty slot; Reset_Skill returns it to null.
	/// </summary>
	Shared.Global_SkillInfo m_skill_info;	// 가지고 있는 스킬

	readonly string[] bg_sprite_name = new string[]
	{
		"club_bt01",
		"club_bt02_03",
		"club_bt02_01",
		"club_bt02_04",
		"club_bt02_02",
		"club_bt02_05",
	};

	readonly string[] club_sprite_name = new string[]
	{
		"club_bt_wood",
		"club_bt_iron",
		"club_bt_wedge",
		"club_bt_putter",
	};


	public void Set_Info( Shared.Global_SkillInfo skill_info, int active_skill = 0 )
	{
		m_skill_info = skill_info;

		Update_Sprite( m_skill_info.skill_index );
	}

	public void Update_Sprite( int active_skill, bool is_update = false)
	{
		// An update call only re-evaluates the dimming and leaves the sprite and the labels as
		// they are.
		if( is_update )
		{
			Check_Condi();

			return;
		}

		if( active_skill > 0 )
		{
			// When nothing is cached the skill is looked up by index on the club skin; no match
			// shows the empty slot instead.
			if( m_skill_info == null )
			{
				Shared.Global_ClubSkinItemInstance s_item = CommonDataCenter.GetCharacterDetail().club_skin_instance;

				for (int i = 0; i < s_item.skill_index.Count; i++)
				{
					if (s_item.skill_index[i] != active_skill)
					{
						continue;
					}

					List<Shared.Global_SkillInfo> skill_info = Shared.Global_SkillTable.GetInfo(s_item.skill_index[i]);

					if (skill_info == null)
					{
						continue;
					}

					if (skill_info.Count < s_item.skill_level[i])
					{
						continue;
					}

					m_skill_info = skill_info[s_item.skill_level[i] - 1];
				}
			}

			if( m_skill_info == null )
			{
				// A call with 0 takes the empty branch, so this recursion ends after one step.
				Update_Sprite( 0 );
				return;
			}

			Sprite_Skill.spriteName = m_skill_info.skill_icon;

			Sprite_Skill.MakePixelPerfect();
			// MakePixelPerfect sizes the sprite to its native pixels first, and the scale then
			// halves it.
			Sprite_Skill.transform.localScale = Vector3.one * 0.5f;

			Label_Name.gameObject.SetActive(true);
			Label_Name.text = Localization.Get(m_skill_info.skill_name);
			Label_Num.gameObject.SetActive(false);
			Label_Level.text = string.Format("Lv.{0}", m_skill_info.skill_lv);

			Check_Condi();
		}
		else  
		{
			Sprite_Skill.spriteName = "bt_icon05";
			Sprite_Skill.MakePixelPerfect();
			Sprite_Skill.color = Color.white;
			Label_Num.gameObject.SetActive(true);
			// The empty slot shows how many skills are left instead of a name.
			Label_Num.text = GameManager.instance.ShotInfo.shot_init.remain_skill_count.ToString();
			
			Label_Name.gameObject.SetActive(false);
		}
	}

	void Check_Condi()
	{
		if (m_skill_info == null) {
			return;
		}

		if( InGameUI_SkillChanger.instance.Check_Condition(m_skill_info) )
		{
			Sprite_Skill.color = Color.white;
		}
		else
		{
			// Multiplying Color.white by 0.5 halves alpha as well as RGB, so a blocked skill shows
			// faded.
			Sprite_Skill.color = Color.white * 0.5f;
		}
	}

	public void Reset_Skill()
	{
		m_skill_info = null;

		Update_Sprite( 0 );
	}

	public void OnBtn_Select()
	{
		InGameUI_SkillChanger.instance.Select_Skill( m_skill_info );
	}
}
