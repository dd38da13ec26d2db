namespace PVPNetwork
{
	/// <summary>
	/// Hands out the sequence numbers of a link's requests.
	/// </summary>
	public interface PacketSeqAllocator
	{
		long GetPacketSeq();
	}
}
