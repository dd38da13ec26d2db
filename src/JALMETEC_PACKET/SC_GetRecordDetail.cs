using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// One PVP match's course, each player's strokes per hole and each player's totals.
	/// </summary>
	public class SC_GetRecordDetail : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int themeCode;
		public List<int> mapIDs = new List<int>();
		public List<Global_BattleHoleRecord> records = new List<Global_BattleHoleRecord>();
		public List<Global_BattleStatistics> statistics = new List<Global_BattleStatistics>();
	}
}
