namespace JALMETEC_PACKET
{
	/// <summary>
	/// Equips an owned club skin.
	/// </summary>
	public class CS_PutOnClubSkinItem : CSPacket
	{
		public long itemSeq;
	}
}
