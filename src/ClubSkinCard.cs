using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// One card of the club-skin carousel: the skin's name and skills, and what the player can do with
/// it (obtain for stars, buy, equip), worked out from the player's stars, gear score and skins.
/// </summary>
public class ClubSkinCard : MonoBehaviour
{
	public UILabel Label_Name;
	public UILabel Label_Skills;
	public UIButton Button_Card;
	public UIPanel Panel_Card;
	public GameObject GameObject_Blur;
	public GameObject GameObject_Possessed;
	public GameObject GameObject_GetEffect;

	Global_ClubSkinItemInfo skinInfo;

	/// <summary>
	/// Reads skinInfo, so it throws before SetInfo; 1 is the path RefreshState lets a player obtain
	/// with stars.
	/// </summary>
	public int GetPath { get { return skinInfo.obtain_path; } }
	public bool IsEnoughStageStar { get; private set; }
	public bool IsEnoughGearScore { get; private set; }
	public bool IsPossessedClubSkin { get; private set; }
	public bool IsEquippableClubSkin { get; private set; }
	public bool IsPossibleObtainClubSkin { get; private set; }
	public bool IsAvailableBuyClubSkin { get; private set; }
	public int BuyCashAmount { get; private set; }
	public int BuyGameMoneyAmount { get; private set; }

	public void SetInfo(Global_ClubSkinItemInfo info, bool refreshState)
	{
		skinInfo = info;

		Label_Name.text = Localization.Get(info.item_name);

		List<string> skills = new List<string>();
		Global_ClubSkinItemSkillInfo skillInfo = Global_ClubSkinItemSkillTable.GetInfo(info.item_index);
		if (skillInfo != null)
		{
			for (int i = 0; i < skillInfo.skill_name.Count; ++i)
			{
				skills.Add(Localization.Get(skillInfo.skill_name[i]));
			}
		}
		// With no skill entry for the skin, the label ends up empty.
		Label_Skills.text = string.Join("\n", skills.ToArray());

		if (refreshState)
		{
			RefreshState();
		}
	}

	public void SetOnButtonAction(EventDelegate ed)
	{
		Button_Card.onClick.Clear();
		Button_Card.onClick.Add(ed);
	}

	public int GetClubSkinIndex()
	{
		return skinInfo.item_index;
	}

	public void RefreshState()
	{
		// Before SetInfo there is nothing to work out, and every flag stays as it was.
		if (skinInfo == null)
		{
			return;
		}

		IsEnoughStageStar = CommonDataCenter.m_GlobalStageModeData.aquired_star >= skinInfo.need_star_count;
		IsEnoughGearScore = CommonDataCenter.m_Inventory.GetGearScore() >= skinInfo.equip_gear_score;

		IsPossessedClubSkin = false;
		List<long> list = CommonDataCenter.m_Inventory.GetPlayerClubSkins();
		for (int i = 0; i < list.Count; ++i)
		{
			if (CommonDataCenter.m_Inventory.GetClubSkin(list[i]).instance.item_index == skinInfo.item_index)
			{
				IsPossessedClubSkin = true;
				break;
			}
		}

		// Equipping needs ownership and enough gear score; stars play no part.
		IsEquippableClubSkin = IsPossessedClubSkin && IsEnoughGearScore;
		// Only a skin of path 1 can be obtained for stars, and never one already owned.
		IsPossibleObtainClubSkin = !IsPossessedClubSkin && GetPath == 1 && IsEnoughStageStar;

		// Reset each time, so a buy entry paid in neither CASH nor GOLD leaves both prices 0.
		BuyCashAmount = 0;
		BuyGameMoneyAmount = 0;
		BuyItemInfo buyInfo = Global_BuyItemTable.GetInfoByItemIndex(skinInfo.item_index);
		// Buyable whenever the skin is unowned and listed in the buy table, whatever the payment
		// type.
		IsAvailableBuyClubSkin = !IsPossessedClubSkin && buyInfo != null;
		if (buyInfo != null)
		{
			if ((eGlobal_ItemType)buyInfo.buy_asset_type == eGlobal_ItemType.CASH)
			{
				BuyCashAmount = buyInfo.buy_price;
			}
			else if ((eGlobal_ItemType)buyInfo.buy_asset_type == eGlobal_ItemType.GOLD)
			{
				BuyGameMoneyAmount = buyInfo.buy_price;
			}
		}

		GameObject_Possessed.SetActive(IsPossessedClubSkin);
	}

	public void SetBlur(bool isBlur)
	{
		GameObject_Blur.SetActive(isBlur);
	}

	public void SetPanelDepth(int depth)
	{
		Panel_Card.depth = depth;
	}

	public void ActiveClubSkinGetEffect(bool isActive)
	{
		GameObject_GetEffect.SetActive(isActive);
	}
}
