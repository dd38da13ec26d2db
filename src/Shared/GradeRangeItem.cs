namespace Shared
{
	/// <summary>
	/// One grade step: the grade (code 10, 20, ...), its level within the grade, its name key and
	/// the prize money it starts at.
	/// </summary>
	public class GradeRangeItem
	{
		public int gradeCode;
		public int gradeLevel;
		public string gradeName;
		public int gradePrizeMoney;

		public GradeRangeItem(int code, int level, string name, int prizeMoney)
		{
			gradeCode = code;
			gradeLevel = level;
			gradeName = name;
			gradePrizeMoney = prizeMoney;
		}
	}
}
