namespace PVPServer
{
	/// <summary>
	/// A request to the PVP server; each is numbered from the connector's sequence.
	/// </summary>
	public class CS_PVPPacket
	{
		public long m_PacketSeq;
	}
}
