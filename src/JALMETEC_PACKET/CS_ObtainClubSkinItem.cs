namespace JALMETEC_PACKET
{
	/// <summary>
	/// Obtains a club skin whose conditions are met.
	/// </summary>
	public class CS_ObtainClubSkinItem : CSPacket
	{
		public int item_index;
	}
}
