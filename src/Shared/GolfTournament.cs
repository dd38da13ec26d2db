namespace Shared
{
	/// <summary>
	/// The player's tournament record: prize money won and play counts (plays, wins).
	/// </summary>
	public class GolfTournament
	{
		public int prizeMoney;
		public int[] playcount = new int[2];
		public int consecutive;
	}
}
