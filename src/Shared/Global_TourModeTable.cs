namespace Shared
{
	/// <summary>
	/// The tours' rules by tour index.
	/// </summary>
	public class Global_TourModeTable : DataRowTable<Global_TourModeTable, Global_TourMode_Info>
	{
		protected override string FileName { get { return "Global_TourMode.txt"; } }

		/// <summary>
		/// Columns 1 to 9 are read in fixed order. int.Parse throws on an empty or non-numeric
		/// cell.
		/// </summary>
		protected override Global_TourMode_Info ReadRow(string[] split)
		{
			Global_TourMode_Info info = new Global_TourMode_Info();
			info.tour_index = int.Parse(split[1]);
			info.tour_name = split[2];
			info.map_pattern = int.Parse(split[3]);
			info.theme_code = int.Parse(split[4]);
			info.grade_range_min = int.Parse(split[5]);
			info.grade_range_max = int.Parse(split[6]);
			info.max_enter_num = int.Parse(split[7]);
			info.enter_cost = int.Parse(split[8]);
			info.reward_index = int.Parse(split[9]);
			return info;
		}

		/// <summary>Null for an unknown tour.</summary>
		public static Global_TourMode_Info GetInfo(int tourIndex)
		{
			// A linear search: the first row with the tour index wins, and the result is null when
			// none matches.
			return Instance.rows.Find(info => info.tour_index == tourIndex);
		}
	}
}
