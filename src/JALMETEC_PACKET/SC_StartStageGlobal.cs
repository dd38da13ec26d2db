using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// A started stage: the bots of each map (keyed by map order), the players' order, the skills, wind
	/// and events of the game, and the player's tokens, gold and stars after the start cost.
	/// </summary>
	public class SC_StartStageGlobal : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public Dictionary<string, List<PVPServer.RoomUserInfo>> botDatas = new Dictionary<string, List<PVPServer.RoomUserInfo>>();
		public List<int> playerOrder = new List<int>();
		public int usableSkillCount = 0;
		public GameEnvironment gameEnvironment = new GameEnvironment();
		public int token = 0;
		public int money = 0;
		public int star = 0;
		public long gameSeq = 0;
		public eGameModeGlobal playMode = eGameModeGlobal.STAGE;
	}
}
