using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's PVP match records.
	/// </summary>
	public class SC_GetRecords : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<Global_BattleRecord> records = new List<Global_BattleRecord>();
	}
}
