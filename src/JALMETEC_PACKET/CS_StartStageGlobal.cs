using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Starts a stage step; the developer tool also names the bots to play against.
	/// </summary>
	public class CS_StartStageGlobal : CSPacket
	{
		public int gameId = 0;
		public List<LoadStageBotDataInfo> loadBotSeqs = null;
	}
}
