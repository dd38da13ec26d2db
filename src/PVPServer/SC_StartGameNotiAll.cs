using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// The game starts: as the match notice, with each player's assets by user code.
	/// </summary>
	public class SC_StartGameNotiAll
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
		public Dictionary<string, List<int>> m_Assets = new Dictionary<string, List<int>>();
	}
}
