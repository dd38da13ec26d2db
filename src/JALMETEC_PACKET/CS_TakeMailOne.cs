namespace JALMETEC_PACKET
{
	/// <summary>
	/// Takes one mail: the server removes it and grants what it holds.
	/// </summary>
	public class CS_TakeMailOne : CSPacket
	{
		public System.Int64 seqMailID;
	}
}
