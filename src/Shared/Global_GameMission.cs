namespace Shared
{
	/// <summary>
	/// A daily or weekly game mission as the mission table holds it.
	/// </summary>
	public class Global_GameMission
	{
		public int mission_key;
		public string mission_name;
		public string mission_desc;
		public int goal_count;
		public string icon_name;
		public int item_index;
		public int give_qty;
	}
}
