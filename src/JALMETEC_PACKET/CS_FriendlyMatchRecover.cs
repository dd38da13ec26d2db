namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks to win back a lost friendly match streak, for trophies or by the free recovery.
	/// </summary>
	public class CS_FriendlyMatchRecover : CSPacket
	{
		public byte isFreeRecover;
	}
}
