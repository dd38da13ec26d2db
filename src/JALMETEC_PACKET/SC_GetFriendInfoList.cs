using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Reply to the friend list request.
	/// </summary>
	public class SC_GetFriendInfoList : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
	}
}
