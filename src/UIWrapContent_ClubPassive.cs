using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The passive options of a base club, one label each: the option and what it gives at the club's
/// level (its change value per level).
/// </summary>
public class UIWrapContent_ClubPassive : UIWrapContent
{
	List<Global_BaseClubEnchantChangeValueInfo> optionList = new List<Global_BaseClubEnchantChangeValueInfo>();
	int clubLevel = 0;

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	public void UpdateList(Global_BaseClubItemInstance instance, int increasingClubLevel)
	{
		optionList = Global_BaseClubEnchantChangeValueTable.GetInfo(instance.item_index) ?? new List<Global_BaseClubEnchantChangeValueInfo>();
		clubLevel = instance.club_level + increasingClubLevel;

		minIndex = -(optionList.Count - 1);
		maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);

		if (index >= optionList.Count)
		{
			go.SetActive(false);
			return;
		}

		go.SetActive(true);
		Global_BaseClubEnchantChangeValueInfo option = optionList[index];
		go.GetComponent<UILabel>().text = string.Format("{0} +{1}", Localization.Get(((eEnchantBonusType)option.change_option_cd).ToString()), option.change_value * clubLevel);
	}
}
