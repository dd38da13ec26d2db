using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The PVP grades by prize money, in ascending order.
	/// </summary>
	public static class BattleGradeRange
	{
		/// <summary>
		/// Keep the rows ascending by gradePrizeMoney: GetGradeByPrizeMoney keeps the last row
		/// whose threshold is reached.
		/// </summary>
		static readonly List<GradeRangeItem> s_list = new List<GradeRangeItem>
		{
			new GradeRangeItem(10, 1, "GRADE_NAME_ROOKIE", 0),
			new GradeRangeItem(10, 2, "GRADE_NAME_ROOKIE", 1000),
			new GradeRangeItem(10, 3, "GRADE_NAME_ROOKIE", 3000),
			new GradeRangeItem(20, 1, "GRADE_NAME_AMATEUR", 10000),
			new GradeRangeItem(20, 2, "GRADE_NAME_AMATEUR", 30000),
			new GradeRangeItem(20, 3, "GRADE_NAME_AMATEUR", 60000),
			new GradeRangeItem(30, 1, "GRADE_NAME_PRO", 100000),
			new GradeRangeItem(40, 1, "GRADE_NAME_TOUR_PRO", 300000),
		};

		public static List<GradeRangeItem> GetList()
		{
			// Hands out the stored list itself, so a change by a caller changes every later grade
			// lookup.
			return s_list;
		}

		/// <summary>The highest grade whose prize money is reached.</summary>
		public static GradeRangeItem GetGradeByPrizeMoney(int prizeMoney)
		{
			// Starting from the first row means prize money below every threshold, even a negative
			// one, still gets the lowest grade.
			GradeRangeItem grade = s_list[0];
			for (int i = 0; i < s_list.Count; ++i)
			{
				// There is no break, so the last row reached wins; for example, 5000 reaches 3000
				// but not 10000, giving ROOKIE 3.
				if (prizeMoney >= s_list[i].gradePrizeMoney)
					grade = s_list[i];
			}
			return grade;
		}
	}
}
