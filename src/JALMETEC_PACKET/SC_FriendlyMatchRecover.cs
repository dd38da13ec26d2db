using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The streak won back: trophies left, the streak's reward now and next, and the next recovery's cost.
	/// </summary>
	public class SC_FriendlyMatchRecover : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int remainTrophy;
		public byte isFreeRecover;
		public int curWinGame;
		public int rewardItemIndex;
		public int rewardItemQty;
		public int nextRewardQty;
		public int recoverTrophyCount;
	}
}
