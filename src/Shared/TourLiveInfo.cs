namespace Shared
{
	/// <summary>
	/// A running tour as the server lists it: close time (UTC), open and paid flags, seats taken and the player's rank.
	/// </summary>
	public class TourLiveInfo
	{
		public int tour_index;
		public System.DateTime close_time;
		public byte is_open;
		public byte is_pay;
		public int current_participant;
		public int my_rank;
	}
}
