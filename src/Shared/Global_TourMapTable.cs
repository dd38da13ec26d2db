namespace Shared
{
	/// <summary>
	/// The tours' map patterns.
	/// </summary>
	public class Global_TourMapTable : DataRowTable<Global_TourMapTable, Global_TourMap_Info>
	{
		protected override string FileName { get { return "Global_TourMap.txt"; } }

		protected override Global_TourMap_Info ReadRow(string[] split)
		{
			Global_TourMap_Info info = new Global_TourMap_Info();
			info.map_pattern = int.Parse(split[1]);
			info.hole = int.Parse(split[2]);
			return info;
		}

		/// <summary>Null for an unknown pattern.</summary>
		public static Global_TourMap_Info GetInfo(int mapPattern)
		{
			// A linear search: the first row with the pattern wins, and the result is null when
			// none matches.
			return Instance.rows.Find(info => info.map_pattern == mapPattern);
		}
	}
}
