namespace Shared
{
	/// <summary>
	/// The player's progress on a progress mission, as the server sends it.
	/// </summary>
	public class MissionProgressUserData
	{
		public int seqMissionID;
		public int progressCount;
		public int isCleared;
		public int isRewarded;
		public int missionType;
		public int missionStep;
		public int missionStepMax;
	}
}
