using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// Where a shot of this player went; endgame 1 when it ended his game.
	/// </summary>
	public class CS_UserShotResultReq : CS_PVPPacket
	{
		public PVector3 m_StartPos = new PVector3();
		public PVector3 m_EndPos = new PVector3();
		public eShotResultType m_BeforeGroundType;
		public eShotResultType m_GroundType;
		public eShotType m_ShotType;
		public int m_UsedBuffIndex;
		public int m_UsedSkillIndex;
		public byte m_UsedSkillLevel;
		public int m_ClubIndex;
		public int m_ClubDetailType;
		public int m_BallIndex;
		public int m_ConsumeGold;
		public byte m_EndGame;
		public List<int> m_ShotScores = new List<int>();
		public bool m_UseCheat;
	}
}
