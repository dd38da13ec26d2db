using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// The state of the game a reconnect rejoined.
	/// </summary>
	public class SC_BattleReconnectRes
	{
		public ePVPErrorCode m_ErrorCode;
		public BattleGameType m_GameType;
		public int m_GameTime;
		public int m_Theme;
		public int m_HoleCount;
		/// <summary>
		/// The lists start empty; m_HoleScore and m_ShotCount have no default and stay null unless
		/// filled.
		/// </summary>
		public List<PVPUserInfoUI_Item> m_MemberList = new List<PVPUserInfoUI_Item>();
		public int m_FinishHoleCount;
		public int m_SumGainGold;
		public int m_SumGainExp;
		public int m_SumShotScore;
		public int m_SumShotCount;
		public List<int> m_MapIDs = new List<int>();
		public int[] m_HoleScore;
		public int[] m_ShotCount;
		public eRoomGameState m_GameState;
	}
}
