namespace JALMETEC_PACKET
{
	/// <summary>
	/// Base of every client request: it carries the client's PACKET_CONFIG values as they are when
	/// the packet is made.
	/// </summary>
	public class CSPacket
	{
		public System.Int64 accessToken = PACKET_CONFIG.m_clientAccessToken;
		public System.Int32 sharedNode = PACKET_CONFIG.m_clientSharedNode;
		public System.String version = PACKET_CONFIG.m_clientVersion;
		public System.Int64 packet_sequence = PACKET_CONFIG.m_clientPacketSequence;
		public System.Byte marketCode = PACKET_CONFIG.m_clientMarketCode;
	}
}
