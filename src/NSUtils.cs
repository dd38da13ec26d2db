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
}
