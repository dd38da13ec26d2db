/*
 * Fills a level detail popup with experience progress inside the current level and the prize money
 * still needed for the next grade. InitLevelDetail runs SetXp and SetGradePoint, which read the
 * user's data from CommonDataCenter. SetReleaseEquip fills release-equip slots with shop items
 * above upcoming unlock levels and switches the popup between its big and small heights.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class MainGlobal_LevelDetail : MonoBehaviour 
{
	private readonly int PopupHeightBig = 316;
	private readonly int PopupHeightSmall = 162;
	private readonly int LIMIT_COUNT_LEVEL = 2;
	
	public UISprite Sprite_Background;						// 전체 배경

	public UILabel Text_Exp;
	public UISlider Slider_Exp;

	public UILabel Text_Prize;
	
	public GameObject Obj_ReleaseEquip;
	public Slot_ReleaseEquip[] Slot_ReleaseEquips;
	public UIGrid Grid_ReleaseEquip;
	
	public void InitLevelDetail()
	{
		SetXp();
		SetGradePoint();
	}
	
	private void SetXp()
	{
		int prevLevelExp = Shared.UserInfo.GetPrevLevelExpByExp(CommonDataCenter.GetEXP());
		int nextLevelExp = Shared.UserInfo.GetNextLevelExpByExp(CommonDataCenter.GetEXP());
		// The float cast avoids integer division. For example, exp 150 with level bounds 100 and
		// 300 gives 50 / 200 = 0.25, and Min caps the bar at 1.
		float bar_exp = Mathf.Min((float)(CommonDataCenter.GetEXP() - prevLevelExp) / (nextLevelExp - prevLevelExp), 1f);
		Text_Exp.text = string.Format("[c][158282]{0}[2D3838] / {1}[-]", CommonDataCenter.GetEXP() - prevLevelExp, nextLevelExp - prevLevelExp);
		Slider_Exp.value = bar_exp;
	}
	
	private void SetGradePoint()
	{
		Shared.UserInfo m_userInfo = CommonDataCenter.m_userInfo;
		Shared.GolfTournament tournament = m_userInfo.golfTournament;
		int prize = tournament.prizeMoney;
		
		Text_Prize.text = "0";
		
		// The first grade range whose prize money exceeds the user's prize sets the remaining
		// amount, e.g. prize 700 against 1000 shows 300; if none exceeds it the text stays "0".
		List<Shared.GradeRangeItem> ranger = Shared.BattleGradeRange.GetList();
		for (int i = 0; i < ranger.Count; ++i)
		{
			if (prize < ranger[i].gradePrizeMoney)
			{
				Text_Prize.text = string.Format("{0}", ranger[i].gradePrizeMoney - prize);
				break;
			}
		}
	}
	
	private void SetReleaseEquip()
	{
		int userLevel = CommonDataCenter.GetLevel();
		List<int> shopItemIndexes = Shared.Global_BuyItemTable.GetBuyItemIndexesList();
		int levelStandard = Int32.MaxValue;
		int standard = CommonDataCenter.GetLevel();

		// Each pass finds the smallest base-club unlock level above the previous one, starting
		// from the user level. For example, user level 5 with club unlock levels 8, 12 and 20
		// gives 8, then 12. If a pass finds nothing, levelStandard is MaxValue and the next pass
		// starts again from the user level.
		for (int j = 0; j < LIMIT_COUNT_LEVEL; ++j)
		{
			if (levelStandard != Int32.MaxValue)
				standard = levelStandard;

			levelStandard = Int32.MaxValue;
			
			for (int i = 0; i < shopItemIndexes.Count; ++i)
			{
				int itemIdx = shopItemIndexes[i];
				if (NSUtils.GetItemTypeFromIndex(itemIdx) == eGlobal_ItemType.BASE_CLUB)
				{
					BuyItemInfo info = Global_BuyItemTable.GetBuyItemInfo(itemIdx);
					if (standard < info.limit_level && levelStandard > info.limit_level)
					{
						levelStandard = info.limit_level;
					}
				}
			}
		}
		
		int idx = 0;

		standard = CommonDataCenter.GetLevel();
		for (int i = 0; i < shopItemIndexes.Count; ++i)
		{
			int itemIdx = shopItemIndexes[i];
			BuyItemInfo info = Global_BuyItemTable.GetBuyItemInfo(itemIdx);

			// Items of any type whose limit_level is above both the user level and levelStandard
			// fill the slots in table order until the slots run out; with levelStandard at
			// MaxValue no item qualifies.
			if (standard < info.limit_level && levelStandard < info.limit_level)
			{
				if (idx < Slot_ReleaseEquips.Length)
				{
					Slot_ReleaseEquips[idx].SetEquipSlot(itemIdx);
					idx++;
				}
				else
					break;
			}
		}
		
		for (int i = 0; i < Slot_ReleaseEquips.Length; ++i)
		{
			if (i < idx)
				Slot_ReleaseEquips[i].Show();
			else
				Slot_ReleaseEquips[i].Hide();
		}
		
		Grid_ReleaseEquip.Reposition();

		// With no slot filled, the popup shrinks and hides the release section.
		if (idx == 0)
		{
			Sprite_Background.height = PopupHeightSmall;
			Obj_ReleaseEquip.SetActive (false);
		}
		else
		{
			Sprite_Background.height = PopupHeightBig;
			Obj_ReleaseEquip.SetActive (true);
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
