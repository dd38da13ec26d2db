using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// The whole room, sent to a player who enters it.
	/// </summary>
	public class SC_RoomInfoRes
	{
		public ePVPErrorCode m_ErrorCode;
		public long m_SeqRoomID;
		public List<int> m_MapIDs = new List<int>();
		public int m_Theme;
		public List<RoomUserInfo> m_Players = new List<RoomUserInfo>();
		public int m_MasterSlot;
		public BattleGameType m_GameType;
	}
}
