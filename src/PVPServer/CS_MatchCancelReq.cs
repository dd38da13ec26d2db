namespace PVPServer
{
	/// <summary>
	/// Leaves the ranked match queue.
	/// </summary>
	public class CS_MatchCancelReq : CS_PVPPacket
	{
	}
}
