namespace JALMETEC_PACKET
{
	/// <summary>
	/// Base of every server reply: the sequence of the request it answers.
	/// </summary>
	public class SCPacket
	{
		public System.Int64 packet_sequence = 0;
	}
}
