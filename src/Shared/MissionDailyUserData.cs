namespace Shared
{
	/// <summary>
	/// The player's progress on a daily or weekly mission, as the server sends it.
	/// </summary>
	public class MissionDailyUserData
	{
		public int seqMissionID;
		public int progressCount;
		public int isCleared;
		public int isRewarded;
	}
}
