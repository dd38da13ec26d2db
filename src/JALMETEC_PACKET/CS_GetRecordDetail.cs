namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the scores of one PVP match.
	/// </summary>
	public class CS_GetRecordDetail : CSPacket
	{
		public long seqGameID;
	}
}
