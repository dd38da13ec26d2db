using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Whether the licence's all-clear reward was given.
	/// </summary>
	public class SC_GiveLicenceAllClearReward : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
	}
}
