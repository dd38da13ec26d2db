using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The retired game as the server closes it: the player's stage records and what the game used.
	/// </summary>
	public class SC_RetireStageGame : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int topStageClear;
		public int resentlyStageIndex;
		public bool resentlyStageResult;
		public int totalPlayCount;
		public long gameSeq;
		public eGameMode playMode;
		public int playTime;
		public List<UsedSkillInfo> usedSkills = new List<UsedSkillInfo>();
		public List<GenericItemInfo> usedItems = new List<GenericItemInfo>();
		public int usedCash;
		public int usedTeeAtThisMode;
		public int playCountAtThisMode;
	}
}
