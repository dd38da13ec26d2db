namespace Shared
{
	/// <summary>
	/// The player's tournament record: prize money won and play counts (plays, wins).
	/// </summary>
	public class GolfTournament
	{
		public int prizeMoney;
		public int[] playcount = new int[2];
		/// <summary>The current winning streak first.</summary>
		public int[] consecutive = new int[2];
		/// <summary>The running season's number; 0 between seasons.</summary>
		public int seasonNum;

		public bool SeasonOn()
		{
			return seasonNum > 0;
		}
	}
}
