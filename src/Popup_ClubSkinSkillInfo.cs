using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Lists a club skin's skills: from the table for a skin not owned, with their levels for an
/// owned one.
/// </summary>
public class Popup_ClubSkinSkillInfo : MonoBehaviour
{
	public UILabel Label_Skills;

	/// <summary>
	/// Names only, without levels.
	/// </summary>
	public void ShowPopup(Global_ClubSkinItemSkillInfo skillInfo)
	{
		List<string> lines = new List<string>();
		for (int i = 0; i < skillInfo.skill_name.Count; ++i)
		{
			lines.Add(Localization.Get(skillInfo.skill_name[i]));
		}
		Label_Skills.text = string.Join("\n", lines.ToArray());
		gameObject.SetActive(true);
	}

	public void ShowPopup(Global_ClubSkinItemInstance instance, Action<Global_ClubSkinItemInstance, eErrorCode> onCompletedUpgrade)
	{
		Global_ClubSkinItemSkillInfo skillInfo = Global_ClubSkinItemSkillTable.GetInfo(instance.item_index);
		List<string> lines = new List<string>();
		for (int i = 0; i < skillInfo.skill_name.Count; ++i)
		{
			// A skill past the end of the skin's level list shows as level 1: three skills with
			// two levels give "Lv.1" on the third.
			int level = i < instance.skill_level.Count ? instance.skill_level[i] : 1;
			lines.Add(string.Format("{0} Lv.{1}", Localization.Get(skillInfo.skill_name[i]), level));
		}
		Label_Skills.text = string.Join("\n", lines.ToArray());
		gameObject.SetActive(true);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
