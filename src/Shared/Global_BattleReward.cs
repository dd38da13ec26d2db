namespace Shared
{
	/// <summary>
	/// A reward taken for a finished PVP match.
	/// </summary>
	public class Global_BattleReward
	{
		public long seqGameID;
		public int rewardItemIndex;
		public int rewardItemQty;
	}
}
