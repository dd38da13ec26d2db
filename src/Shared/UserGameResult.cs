namespace Shared
{
	/// <summary>
	/// One player's result of a PVP game.
	/// </summary>
	public class UserGameResult
	{
		public string m_UserNick = string.Empty;
		public int m_UserCode;
		public int m_TotalPlayingTimeSecs;
		public int m_PlayHoleCount;
		public int m_PrizeMoney;
		public int[] m_PlayStatistics = new int[2];
		public int[] m_Consecutive = new int[1];
	}
}
