namespace JALMETEC_PACKET
{
	/// <summary>
	/// Buys a club skin by its shop product.
	/// </summary>
	public class CS_BuyClubSkinItem : CSPacket
	{
		public int product_index;
	}
}
