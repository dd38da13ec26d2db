namespace Shared
{
	/// <summary>
	/// A player on the friendly match win ranking: streak, games played and score.
	/// </summary>
	public class Global_FriendlyMatchRankData : Global_RankData
	{
		public int curWin;
		public int totalPlayNum;
		public int score;
	}
}
