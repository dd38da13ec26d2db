namespace Shared
{
	/// <summary>
	/// The progress of one condition of a mission.
	/// </summary>
	public class StageMissionMinUnitProgress
	{
		public StageMission mission = new StageMission();
		public int progressCnt;
	}
}
