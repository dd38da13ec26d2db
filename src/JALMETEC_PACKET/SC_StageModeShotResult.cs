using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The stage after a shot (or at its end): the missions' progress, whether the step's missions are
	/// complete, and the experience won.
	/// </summary>
	public class SC_StageModeShotResult : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public StageMissionProgressList missionProgress = new StageMissionProgressList();
		public bool mission_complete;
		public int bonus_exp;
	}
}
