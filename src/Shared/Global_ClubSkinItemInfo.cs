namespace Shared
{
	/// <summary>
	/// A club skin: its name, the obtain condition text key, the stars needed to obtain it, the gear
	/// score needed to equip it and the way it is got (obtain_path 1: obtained for stars).
	/// </summary>
	public class Global_ClubSkinItemInfo
	{
		public int item_index;
		public string item_name;
		public string condition_for_obtain;
		public int need_star_count;
		public int equip_gear_score;
		public int obtain_path;
	}
}
