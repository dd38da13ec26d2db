using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// A ranked match was made: its players (bots fill the empty seats), maps, theme, wind and order; assets are [cash, gold, tee pegs] after the fee.
	/// </summary>
	public class SC_StartMatchNoti
	{
		public ePVPErrorCode m_ErrorCode;
		public long m_SeqRoomID;
		public long m_SeqGameID;
		public BattleGameType m_GameType;
		public eGameMode m_PlayMode;
		public int m_HoleCount;
		public int m_GameTime;
		public int m_Theme;
		public List<int> m_MapIDs = new List<int>();
		public List<RoomUserInfo> m_Players = new List<RoomUserInfo>();
		public GameEnvironment m_Wind = new GameEnvironment();
		public List<int> m_PlayerOrder = new List<int>();
		public List<int> m_Assets = new List<int>();
	}
}
