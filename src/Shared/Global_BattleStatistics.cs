namespace Shared
{
	/// <summary>
	/// A player's totals in a PVP match: place, strokes and points.
	/// </summary>
	public class Global_BattleStatistics
	{
		public string nickName;
		public int gameRank;
		public int totalShotCnt;
		public int totalScore;
	}
}
