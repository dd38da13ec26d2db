/*
 * Shows a recommended skill: looks up the index in Global_SkillTable, uses only the first entry's
 * localized name and icon, and leaves a missing or empty entry untouched.
 */
using UnityEngine;
using Shared;

public class Slot_RecommendSkill : MonoBehaviour
{
	public UISprite Sprite_Skill;
	public UILabel Text_SkillName;
	
	public void SetSkill( int skill_index )
	{	
		var infoList = Global_SkillTable.GetInfo( skill_index );
		if( infoList == null || infoList.Count <= 0 )
		{
			return;
		}

		var info = infoList[ 0 ];
		Text_SkillName.text = Localization.Get( info.skill_name );		
		Sprite_Skill.spriteName = info.skill_icon;
		Sprite_Skill.MakePixelPerfect();
		// The scale is applied after MakePixelPerfect, so the icon ends at 60% of its native
		// sprite size.
		Sprite_Skill.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
	}
}
