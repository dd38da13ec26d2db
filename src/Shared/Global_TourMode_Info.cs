namespace Shared
{
	/// <summary>
	/// A tour's rules: name, map pattern, theme, grade range, seats, entry cost and reward group.
	/// </summary>
	public class Global_TourMode_Info
	{
		public int tour_index;
		public string tour_name;
		public int map_pattern;
		public int theme_code;
		public int grade_range_min;
		public int grade_range_max;
		public int max_enter_num;
		public int enter_cost;
		public int reward_index;
	}
}
