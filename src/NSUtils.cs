using UnityEngine;
using Shared;

/// <summary>
/// The game's small helpers.
/// </summary>
public static class NSUtils
{
	/// <summary>Logs the text in the colour and size of the console's rich text.</summary>
	public static void Log(string text, eHTMLColor color, int size)
	{
		Debug.Log(string.Format("<color={0}><size={1}>{2}</size></color>", color, size, text));
	}

	public static void LOOOG(string text)
	{
		Debug.Log(text);
	}


	/// <summary>The small icon of an item's kind, e.g. "icon_s_gold".</summary>
	public static string GetSpriteName_TypeIconSmall(int itemIndex)
	{
		return "icon_s_" + GetItemTypeFromIndex(itemIndex).ToString().ToLower();
	}

	/// <summary>The grade of a prize money as { grade index (grade code / 10 - 1), level within the grade }.</summary>
	public static int[] GetGrade(int prizeMoney)
	{
		GradeRangeItem grade = BattleGradeRange.GetGradeByPrizeMoney(prizeMoney);
		return new int[] { grade.gradeCode / 10 - 1, grade.gradeLevel };
	}

	/// <summary>An item's kind from the item table; MAX for an unknown item.</summary>
	public static eGlobal_ItemType GetItemTypeFromIndex(int itemIndex)
	{
		ItemInfo info = Global_ItemTable.GetItemInfo(itemIndex);
		return info != null ? (eGlobal_ItemType)info.item_type_cd : eGlobal_ItemType.MAX;
	}

	/// <summary>The big type icon of an item: the icon of its kind.</summary>
	public static string GetSpriteName_TypeIconBig(int itemIndex)
	{
		return "icon_big_" + GetItemTypeFromIndex(itemIndex).ToString().ToLower();
	}

	/// <summary>The enchant stones the player has left, all stacks together.</summary>
	public static int GetRemainEnchantStoneCount()
	{
		int count = 0;
		foreach (ItemInstance stone in CommonDataCenter.m_Inventory.GetEnchantStones())
			count += stone.remain_count;
		return count;
	}

	/// <summary>The grade a card pack (a clothes draw) gives: the first of its grades, 0 when it has none.</summary>
	public static int GetCardPackGrade(int itemIndex)
	{
		Global_ClothesDrawItemInfo info = Global_ClothesDrawItemTable.GetItemInfo(itemIndex);
		return info != null && info.list_grade.Count > 0 ? info.list_grade[0] : 0;
	}

	/// <summary>The name of a grade code, or the code itself when no grade has it.</summary>
	public static string ToStringGradeCD(int gradeCode)
	{
		GradeRangeItem grade = BattleGradeRange.GetList().Find(x => x.gradeCode == gradeCode);
		return grade != null ? Localization.Get(grade.gradeName) : gradeCode.ToString();
	}

	public static string GetChallengeLevelString(int level)
	{
		return Localization.Get("CHALLENGE_LEVEL_" + level);
	}

	/// <summary>A time left as "1d 02:03:04", or "02:03:04" under a day; a span already past shows as zero.</summary>
	public static string ToStringTimeSpan(System.TimeSpan span)
	{
		if (span < System.TimeSpan.Zero)
			span = System.TimeSpan.Zero;
		string time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
		return span.Days > 0 ? string.Format("{0}d {1}", span.Days, time) : time;
	}
}
