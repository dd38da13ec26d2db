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

	public const float NICE_SHOT_TIMING = 1.0f;

	public static float GetDistance(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	/// <summary>The distance over the ground (x, z).</summary>
	public static float GetDistance2D(Vector3 a, Vector3 b)
	{
		return new Vector2(a.x - b.x, a.z - b.z).magnitude;
	}

	/// <summary>How much higher a is than b.</summary>
	public static float GetHeight2D(Vector3 a, Vector3 b)
	{
		return a.y - b.y;
	}

	/// <summary>v turned by 'angle' radians about the y axis, the way the shot angle turns.</summary>
	public static Vector3 RotateVectorYAxis(Vector3 v, float angle)
	{
		float c = Mathf.Cos(angle), s = Mathf.Sin(angle);
		return new Vector3(v.x * c - v.z * s, v.y, v.x * s + v.z * c);
	}

	/// <summary>
	/// The point 'distance' from center along the shot angle. The angle is atan2(dz, dx) + π/2, so the
	/// direction is (sin a, 0, -cos a): an angle of π/2 points along +x.
	/// </summary>
	public static Vector3 CalcLandingPosFromDistance(Vector3 center, float distance, float angle)
	{
		return center + new Vector3(Mathf.Sin(angle), 0f, -Mathf.Cos(angle)) * distance;
	}

	/// <summary>The seconds from the start of a swing clip to the club meeting the ball.</summary>
	public static float GetAnimationHitTiming(eAnimation anim, int character_code)
	{
		switch (anim)
		{
			case eAnimation.SHOT_PUTTING_1:
			case eAnimation.SHOT_PUTTING_2:
			case eAnimation.SHOT_PUTTING_3:
				return 0.6f;
			case eAnimation.SHOT_APPROACH:
			case eAnimation.SHOT_APPROACH_2:
				return 0.8f;
			default:
				return 1.0f;
		}
	}

	/// <summary>Within the nice-shot zone (|timing| ≤ 1; beyond it the ball is mis-hit).</summary>
	public static bool IsNiceShotTiming(float timing)
	{
		return Mathf.Abs(timing) <= NICE_SHOT_TIMING;
	}

	public static string ToStringHoleResultType(eHoleResultType type)
	{
		return Localization.Get("HOLE_RESULT_" + type.ToString().ToUpper());
	}

	/// <summary>The full name of a clothes grade, as the notices show it.</summary>
	public static string GetClothesGradeFullName(eClothesGrade grade)
	{
		return Localization.Get("CLOTHES_" + grade);
	}

	// The colours of the score rows: par, over par, birdie, under par, and the outline of a record.
	public static readonly Color color_Scoreboard1 = new Color(1f, 0.95f, 0f);
	public static readonly Color color_Scoreboard2 = new Color(0.3f, 0.6f, 1f);
	public static readonly Color color_Scoreboard4 = new Color(1f, 0.3f, 0.3f);
	public static readonly Color color_RecordStroke = new Color(0.2f, 0.1f, 0f);

	/// <summary>The colour of strokes against par (under par red, over par blue); a record under par gets an outline ('stroke').</summary>
	public static Color GetRecordColor(int versusPar, ref bool stroke, bool isSelf)
	{
		stroke = versusPar < 0;
		if (versusPar < 0)
			return color_Scoreboard4;
		if (versusPar > 0)
			return color_Scoreboard2;
		return isSelf ? color_Scoreboard1 : Color.white;
	}

	/// <summary>The club model of a detailed club kind.</summary>
	public static eClubModelType GetClubModelTypeByDetailType(eClubDetailType detail)
	{
		return (eClubModelType)InGameUI_ClubChanger.GetClubGroup(detail);
	}

	/// <summary>A course theme's picture: the big one for a banner, else the thumbnail.</summary>
	public static string GetThemeSpriteName(eFieldTheme theme, bool isBig)
	{
		return string.Format("theme_{0}{1}", (int)theme, isBig ? "_big" : string.Empty);
	}

	/// <summary>An item kind's name in the player's language.</summary>
	public static string ToStringItemType(eGlobal_ItemType type)
	{
		return Localization.Get("ITEM_TYPE_" + type);
	}

	/// <summary>1st, 2nd, 3rd, 4th, 11th ...; with upper the ending is in capitals.</summary>
	public static string AddOrdinal(int number, bool upper)
	{
		string ending = "th";
		if (number % 100 < 11 || number % 100 > 13)
		{
			switch (number % 10)
			{
				case 1: ending = "st"; break;
				case 2: ending = "nd"; break;
				case 3: ending = "rd"; break;
			}
		}
		return number + (upper ? ending.ToUpper() : ending);
	}
}
